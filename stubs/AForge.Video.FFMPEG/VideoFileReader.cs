// Stand-in for the program's AForge.Video.FFMPEG reader (an FFmpeg build, not served on NuGet).
// It reads back the files VideoFileWriter makes (RecordingFormat.cs): frame by frame, audio chunk
// by audio chunk, with size, frame count, frame rate and duration. Video and audio keep their own
// read positions, so one thread may read frames while another reads audio.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace AForge.Video.FFMPEG
{
    public class VideoFileReader : IDisposable
    {
        private struct Record
        {
            public long Position;
            public long Ticks;
            public int Length;
        }

        private readonly object sync = new object();
        private FileStream file;
        private List<Record> video;
        private List<Record> audio;
        private int nextVideo;
        private int nextAudio;
        private bool readAudio;
        private int recordedWidth;
        private int recordedHeight;

        public bool IsOpen
        {
            get { return file != null; }
        }

        /// <summary>Width of the frames ReadVideoFrame returns.</summary>
        public int Width { get; private set; }

        public int Height { get; private set; }

        public long FrameCount { get; private set; }

        /// <summary>Frames per second, from the frames' times.</summary>
        public double FrameRate { get; private set; }

        /// <summary>Length of the recording in milliseconds.</summary>
        public long Duration { get; private set; }

        /// <summary>Audio format (0 when the recording has no audio).</summary>
        public int SampleRate { get; private set; }

        public int Channels { get; private set; }

        public int BitsPerSample { get; private set; }

        public void Open(string fileName, int width, int height)
        {
            Open(fileName, true, width, height, false);
        }

        public void Open(string fileName, int width, int height, bool hardwareDecode)
        {
            Open(fileName, true, width, height, hardwareDecode);
        }

        /// <summary>
        /// Opens a recording. Frames are returned at <paramref name="width"/> x <paramref name="height"/>,
        /// or at the recorded size when either is 0. Audio is read only when <paramref name="readAudio"/>
        /// is set. The hardware flag has no part in this format.
        /// </summary>
        public void Open(string fileName, bool readAudio, int width, int height, bool hardwareDecode)
        {
            lock (sync)
            {
                Close();
                FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                try
                {
                    BinaryReader reader = new BinaryReader(stream);
                    byte[] magic = reader.ReadBytes(4);
                    if (Encoding.ASCII.GetString(magic) != RecordingFormat.Magic || reader.ReadInt32() != RecordingFormat.Version)
                    {
                        throw new InvalidDataException(fileName + " is not a recording of this writer.");
                    }
                    recordedWidth = reader.ReadInt32();
                    recordedHeight = reader.ReadInt32();
                    SampleRate = reader.ReadInt32();
                    Channels = reader.ReadInt32();
                    BitsPerSample = reader.ReadInt32();
                    ReadIndex(reader);
                }
                catch
                {
                    stream.Dispose();
                    throw;
                }
                file = stream;
                this.readAudio = readAudio;
                Width = width > 0 && height > 0 ? width : recordedWidth;
                Height = width > 0 && height > 0 ? height : recordedHeight;
                FrameCount = video.Count;
                nextVideo = 0;
                nextAudio = 0;
            }
        }

        /// <summary>Goes to the first frame.</summary>
        public void Play()
        {
            Play(0);
        }

        /// <summary>Goes to frame <paramref name="position"/>, and the audio to that frame's time.</summary>
        public void Play(int position)
        {
            lock (sync)
            {
                CheckOpen();
                nextVideo = Math.Max(0, Math.Min(position, video.Count));
                long ticks = nextVideo < video.Count ? video[nextVideo].Ticks : long.MaxValue;
                nextAudio = audio.FindIndex(a => a.Ticks >= ticks);
                if (nextAudio < 0)
                {
                    nextAudio = audio.Count;
                }
            }
        }

        /// <summary>The next frame, or null after the last one.</summary>
        public Bitmap ReadVideoFrame()
        {
            byte[] picture;
            lock (sync)
            {
                CheckOpen();
                if (nextVideo >= video.Count)
                {
                    return null;
                }
                picture = ReadData(video[nextVideo++]);
            }
            Bitmap frame = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            using (MemoryStream stream = new MemoryStream(picture))
            using (Image image = Image.FromStream(stream))
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.DrawImage(image, 0, 0, Width, Height);
            }
            return frame;
        }

        /// <summary>The next chunk of 16-bit PCM audio, or null after the last one (or when audio is not read).</summary>
        public byte[] ReadAudioFrame()
        {
            lock (sync)
            {
                CheckOpen();
                if (!readAudio || nextAudio >= audio.Count)
                {
                    return null;
                }
                return ReadData(audio[nextAudio++]);
            }
        }

        /// <summary>True once every frame has been read.</summary>
        public bool IsEnded()
        {
            lock (sync)
            {
                return file == null || nextVideo >= video.Count;
            }
        }

        public void Close()
        {
            lock (sync)
            {
                if (file != null)
                {
                    file.Dispose();
                    file = null;
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>Lists the records up to the last whole one, and works out count, rate and duration.</summary>
        private void ReadIndex(BinaryReader reader)
        {
            video = new List<Record>();
            audio = new List<Record>();
            Stream stream = reader.BaseStream;
            long audioEnd = 0;
            const int recordHead = 1 + 8 + 4;
            while (stream.Length - stream.Position >= recordHead)
            {
                byte kind = reader.ReadByte();
                Record record = new Record { Ticks = reader.ReadInt64(), Length = reader.ReadInt32(), Position = stream.Position };
                if (record.Length < 0 || stream.Length - stream.Position < record.Length)
                {
                    break;
                }
                stream.Seek(record.Length, SeekOrigin.Current);
                if (kind == RecordingFormat.VideoRecord)
                {
                    video.Add(record);
                }
                else if (kind == RecordingFormat.AudioRecord)
                {
                    audio.Add(record);
                    int bytesPerSecond = SampleRate * Channels * BitsPerSample / 8;
                    if (bytesPerSecond > 0)
                    {
                        audioEnd = Math.Max(audioEnd, record.Ticks + record.Length * TimeSpan.TicksPerSecond / bytesPerSecond);
                    }
                }
            }
            // The last frame is taken to last as long as the average gap between frames (1 s for a
            // single frame), so n frames evenly t apart give n * t.
            long videoEnd = 0;
            FrameRate = 0;
            if (video.Count == 1)
            {
                videoEnd = video[0].Ticks + TimeSpan.TicksPerSecond;
            }
            else if (video.Count > 1)
            {
                long span = video[video.Count - 1].Ticks - video[0].Ticks;
                long gap = Math.Max(span / (video.Count - 1), 1);
                videoEnd = video[video.Count - 1].Ticks + gap;
            }
            if (video.Count > 0)
            {
                FrameRate = video.Count * (double)TimeSpan.TicksPerSecond / (videoEnd - video[0].Ticks);
            }
            Duration = Math.Max(videoEnd, audioEnd) / TimeSpan.TicksPerMillisecond;
        }

        private byte[] ReadData(Record record)
        {
            byte[] data = new byte[record.Length];
            file.Position = record.Position;
            int done = 0;
            while (done < data.Length)
            {
                int read = file.Read(data, done, data.Length - done);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                done += read;
            }
            return data;
        }

        private void CheckOpen()
        {
            if (file == null)
            {
                throw new InvalidOperationException("The video file is not open.");
            }
        }
    }
}
