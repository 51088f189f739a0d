// Stand-in for the program's AForge.Video.FFMPEG writer (an FFmpeg build, not served on NuGet).
// It writes the frames and audio it is given, with their times, into a file of its own simple
// format (RecordingFormat.cs) that VideoFileReader plays back. It writes local files only: a
// network address (rtmp://...) is not opened, and the RTSP members send nowhere, as there is no
// RTSP server here; both say so through Trace.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace AForge.Video.FFMPEG
{
    public class VideoFileWriter : IDisposable
    {
        private readonly object sync = new object();
        private BinaryWriter file;
        private int width;
        private int height;
        private bool hasVideo;
        private bool hasAudio;
        private int audioBytesPerSecond;
        private long audioBytes;
        private Stopwatch clock;
        private EncoderParameters jpegQuality;
        private bool rtspOpen;

        private static readonly ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);

        public bool IsOpen
        {
            get { return file != null; }
        }

        public void Open(string fileName, int width, int height, bool hasVideo, float quality, VideoCodec videoCodec, int bitRate,
            AudioCodec audioCodec, int audioFrameSize, int audioBitRate, int sampleRate, int channels)
        {
            Open(fileName, width, height, hasVideo, quality, videoCodec, bitRate, audioCodec, audioFrameSize, audioBitRate, sampleRate, channels, false);
        }

        /// <summary>
        /// Creates the file. <paramref name="quality"/> is a CRF-like value (lower is better) that sets the
        /// JPEG quality (100 - quality). Audio is kept when an audio codec, sample rate and channels are
        /// given; it is taken as 16-bit PCM. The codecs, bit rates, audio frame size and hardware flag
        /// have no part in this format.
        /// </summary>
        public void Open(string fileName, int width, int height, bool hasVideo, float quality, VideoCodec videoCodec, int bitRate,
            AudioCodec audioCodec, int audioFrameSize, int audioBitRate, int sampleRate, int channels, bool hardwareAccel)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("The video size must be positive.");
            }
            lock (sync)
            {
                Close();
                Uri address;
                if (Uri.TryCreate(fileName, UriKind.Absolute, out address) && !address.IsFile)
                {
                    Trace.TraceWarning("VideoFileWriter stand-in: {0} is a network address and this writer writes files only; not opened.", address.Scheme + "://" + address.Host);
                    return;
                }
                this.width = width;
                this.height = height;
                this.hasVideo = hasVideo;
                hasAudio = audioCodec != AudioCodec.None && sampleRate > 0 && channels > 0;
                audioBytesPerSecond = hasAudio ? sampleRate * channels * RecordingFormat.AudioBitsPerSample / 8 : 0;
                audioBytes = 0;
                jpegQuality = new EncoderParameters(1);
                jpegQuality.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(10, Math.Min(100, 100 - quality)));

                file = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read));
                file.Write(Encoding.ASCII.GetBytes(RecordingFormat.Magic));
                file.Write(RecordingFormat.Version);
                file.Write(width);
                file.Write(height);
                file.Write(hasAudio ? sampleRate : 0);
                file.Write(hasAudio ? channels : 0);
                file.Write(hasAudio ? RecordingFormat.AudioBitsPerSample : 0);
                clock = Stopwatch.StartNew();
            }
        }

        /// <summary>Writes a frame at the time elapsed since Open.</summary>
        public void WriteVideoFrame(Bitmap frame)
        {
            WriteVideoFrame(frame, clock == null ? TimeSpan.Zero : clock.Elapsed);
        }

        /// <summary>Writes a frame at <paramref name="timestamp"/> from the start of the video.</summary>
        public void WriteVideoFrame(Bitmap frame, TimeSpan timestamp)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }
            lock (sync)
            {
                CheckOpen();
                if (!hasVideo)
                {
                    return;
                }
                using (MemoryStream picture = new MemoryStream())
                {
                    if (frame.Width == width && frame.Height == height)
                    {
                        frame.Save(picture, jpegCodec, jpegQuality);
                    }
                    else
                    {
                        // Frames of another size are scaled to the size given to Open.
                        using (Bitmap scaled = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                        {
                            using (Graphics g = Graphics.FromImage(scaled))
                            {
                                g.DrawImage(frame, 0, 0, width, height);
                            }
                            scaled.Save(picture, jpegCodec, jpegQuality);
                        }
                    }
                    WriteRecord(RecordingFormat.VideoRecord, timestamp, picture.GetBuffer(), (int)picture.Length);
                }
            }
        }

        /// <summary>
        /// Writes a frame at <paramref name="timestamp"/> from the start of the video;
        /// <paramref name="captureTime"/> is the frame's wall-clock time, which this format does not keep.
        /// </summary>
        public void WriteVSSVideoFrame(Bitmap frame, TimeSpan timestamp, DateTime captureTime)
        {
            WriteVideoFrame(frame, timestamp);
        }

        /// <summary>
        /// Appends <paramref name="length"/> bytes of 16-bit PCM audio, timed by the audio written before
        /// it. Nothing is written for an empty chunk or a video opened without audio.
        /// </summary>
        public unsafe void WriteAudio(byte* data, int length)
        {
            lock (sync)
            {
                CheckOpen();
                if (!hasAudio || data == null || length <= 0)
                {
                    return;
                }
                byte[] samples = new byte[length];
                Marshal.Copy((IntPtr)data, samples, 0, length);
                TimeSpan time = TimeSpan.FromTicks(audioBytes * TimeSpan.TicksPerSecond / audioBytesPerSecond);
                WriteRecord(RecordingFormat.AudioRecord, time, samples, length);
                audioBytes += length;
            }
        }

        /// <summary>
        /// Would publish an RTSP stream; there is no RTSP server here, so the frames and audio given to
        /// RtspSendVideoFrame and RtspWriteAudio afterwards are dropped.
        /// </summary>
        public void OpenRtsp(int width, int height, bool hasVideo, float frameRate, VideoCodec videoCodec, int bitRate,
            AudioCodec audioCodec, int audioFrameSize, int audioBitRate, int sampleRate, int channels)
        {
            lock (sync)
            {
                Trace.TraceWarning("VideoFileWriter stand-in: there is no RTSP server here; the {0}x{1} RTSP stream is sent nowhere.", width, height);
                rtspOpen = true;
            }
        }

        /// <summary>Drops the frame (see OpenRtsp).</summary>
        public void RtspSendVideoFrame(Bitmap frame, TimeSpan duration, string name)
        {
            CheckRtspOpen();
        }

        /// <summary>Drops the audio (see OpenRtsp).</summary>
        public unsafe void RtspWriteAudio(byte* data, int length, string name)
        {
            CheckRtspOpen();
        }

        public void Close()
        {
            lock (sync)
            {
                rtspOpen = false;
                if (file != null)
                {
                    file.Close();
                    file = null;
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        private void WriteRecord(byte kind, TimeSpan time, byte[] data, int length)
        {
            file.Write(kind);
            file.Write(time.Ticks);
            file.Write(length);
            file.Write(data, 0, length);
        }

        private void CheckOpen()
        {
            if (file == null)
            {
                throw new InvalidOperationException("The video file is not open.");
            }
        }

        private void CheckRtspOpen()
        {
            if (!rtspOpen)
            {
                throw new InvalidOperationException("The RTSP stream is not open.");
            }
        }
    }
}
