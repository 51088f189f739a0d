using System;
using System.Drawing;
using AForge.Video.FFMPEG;

namespace SecCamSystem.AppCode
{
    public static class VideoUtil2
    {
        /// <summary>
        /// Re-encodes a recording as H.264 (AAC audio), keeping its size, frame timing and sound.
        /// </summary>
        public static void ConvertVideo(string sourcePath, string destinationPath)
        {
            using (var reader = new VideoFileReader())
            using (var writer = new VideoFileWriter())
            {
                reader.Open(sourcePath, 0, 0);
                // A file with no sample rate or no channels gets no audio stream, and the audio
                // loop below is skipped.
                bool hasAudio = reader.SampleRate > 0 && reader.Channels > 0;
                writer.Open(destinationPath, reader.Width, reader.Height, true, 23, VideoCodec.H264, 0,
                    hasAudio ? AudioCodec.AAC : AudioCodec.None, 0, 0, reader.SampleRate, reader.Channels);
                // Frame times come from the frame count. At 30 fps, frame 45 is written at 1.5 s.
                // A file that reports no rate is timed at 25 fps.
                double frameRate = reader.FrameRate > 0 ? reader.FrameRate : 25;
                reader.Play();
                int index = 0;
                Bitmap frame;
                while ((frame = reader.ReadVideoFrame()) != null)
                {
                    using (frame)
                    {
                        writer.WriteVideoFrame(frame, TimeSpan.FromSeconds(index++ / frameRate));
                    }
                }
                byte[] chunk;
                // All video frames are written first, then all audio chunks.
                while (hasAudio && (chunk = reader.ReadAudioFrame()) != null)
                {
                    unsafe
                    {
                        fixed (byte* p = chunk)
                        {
                            writer.WriteAudio(p, chunk.Length);
                        }
                    }
                }
                writer.Close();
                reader.Close();
            }
        }
    }
}
