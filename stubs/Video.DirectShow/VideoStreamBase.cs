// Stand-in for the Video.DirectShow capture library (not served on NuGet): the base of its video
// streams. It runs the stream on a thread of its own and holds what the streams share: raising a
// frame, raising an error, reading JPEG frames over HTTP and drawing the test pattern that stands
// in for a camera picture.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using AForge.Video;
using TALRORO.Common.Util;
using Video.DirectShow;
using Video.DirectShow.Internals;

namespace AForge.Video.DirectShow
{
    public abstract class VideoStreamBase : ISafeFrameVideoSource
    {
        private readonly object sync = new object();
        private Thread thread;
        private ManualResetEvent stopEvent;
        private volatile bool viewerConnected;

        public event EventHandler<NewSafeFrameEventArgs> NewFrame;

        public event VideoSourceErrorEventHandler VideoSourceError;

        public bool tcpConnect { get; protected set; }

        public void Start()
        {
            lock (sync)
            {
                // A thread that was asked to stop is left to end on its own and a new one starts.
                if (thread != null && thread.IsAlive && !stopEvent.WaitOne(0))
                {
                    return;
                }
                stopEvent = new ManualResetEvent(false);
                ManualResetEvent stop = stopEvent;
                thread = new Thread(() => RunAndReport(stop));
                thread.Name = GetType().Name;
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>Signals the thread to stop without waiting, so a frame handler may call it.</summary>
        public void Stop()
        {
            lock (sync)
            {
                if (stopEvent != null)
                {
                    stopEvent.Set();
                }
            }
        }

        /// <summary>Waits until the thread has ended (returns at once when called from that thread).</summary>
        public void WaitForStop()
        {
            Thread t;
            lock (sync)
            {
                t = thread;
            }
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join();
            }
        }

        public void ChangeViewStatus(bool isconnect)
        {
            viewerConnected = isconnect;
        }

        private void RunAndReport(WaitHandle stop)
        {
            try
            {
                Run(stop);
            }
            catch (Exception ex)
            {
                // As with a failing device, an exception (also one from a frame handler) ends the
                // stream and is reported as a VideoSourceError.
                OnVideoSourceError(ex.Message);
            }
        }

        /// <summary>The stream's work; returns when <paramref name="stop"/> is set or the stream ends.</summary>
        protected abstract void Run(WaitHandle stop);

        /// <summary>Hands a frame to the subscribers; the bitmap goes to them and is not used afterwards.</summary>
        protected void OnNewFrame(Bitmap frame)
        {
            EventHandler<NewSafeFrameEventArgs> handler = NewFrame;
            if (handler == null)
            {
                frame.Dispose();
                return;
            }
            handler(this, new NewSafeFrameEventArgs(new SafeBitmap(frame)));
        }

        protected void OnVideoSourceError(string description)
        {
            VideoSourceErrorEventHandler handler = VideoSourceError;
            if (handler != null)
            {
                handler(this, new VideoSourceErrorEventArgs(description));
            }
        }

        /// <summary>
        /// Raises frames of a test pattern (moving block, clock, label) at the given rate until stopped.
        /// </summary>
        protected void PlayTestPattern(WaitHandle stop, string label, Size size, double frameRate)
        {
            if (frameRate <= 0)
            {
                frameRate = 25;
            }
            Stopwatch clock = Stopwatch.StartNew();
            long index = 0;
            while (true)
            {
                OnNewFrame(DrawTestPattern(label, size, index, frameRate));
                index++;
                long due = (long)(index * 1000 / frameRate) - clock.ElapsedMilliseconds;
                if (stop.WaitOne((int)Math.Max(due, 0)))
                {
                    return;
                }
            }
        }

        private Bitmap DrawTestPattern(string label, Size size, long index, double frameRate)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Color[] bars = { Color.Silver, Color.Gold, Color.Teal, Color.Green, Color.Purple, Color.Firebrick, Color.Navy };
                int barWidth = (size.Width + bars.Length - 1) / bars.Length;
                for (int i = 0; i < bars.Length; i++)
                {
                    using (Brush b = new SolidBrush(bars[i]))
                    {
                        g.FillRectangle(b, i * barWidth, 0, barWidth, size.Height);
                    }
                }
                // The block crosses the frame from left to right and back once every 4 seconds.
                int block = Math.Max(size.Height / 5, 8);
                double phase = (index / frameRate / 2.0) % 2.0;
                double along = phase <= 1 ? phase : 2 - phase;
                int x = (int)(along * (size.Width - block));
                g.FillRectangle(Brushes.White, x, (size.Height - block) / 2, block, block);

                float fontSize = Math.Max(size.Height / 24f, 6f);
                using (Font font = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    string text = label + "  " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + (viewerConnected ? "  viewer" : "");
                    g.FillRectangle(Brushes.Black, 0, size.Height - fontSize * 1.6f, size.Width, fontSize * 1.6f);
                    g.DrawString(text, font, Brushes.White, 4, size.Height - fontSize * 1.4f);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Reads pictures from an HTTP address until stopped: a snapshot address is asked again every
        /// <paramref name="interval"/> ms, an MJPEG answer is read as it comes. A failed request raises
        /// VideoSourceError and is tried again a second later.
        /// </summary>
        protected void PollHttpPictures(WaitHandle stop, string url, int interval)
        {
            while (!stop.WaitOne(0))
            {
                int wait = interval;
                try
                {
                    ReadJpegOverHttp(stop, url);
                }
                catch (Exception ex)
                {
                    OnVideoSourceError(ex.Message);
                    wait = 1000;
                }
                if (stop.WaitOne(wait))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Requests <paramref name="url"/> over HTTP and raises the picture in the answer, or each
        /// picture of a multipart (MJPEG) answer. Returns when the answer ends or on stop.
        /// </summary>
        private void ReadJpegOverHttp(WaitHandle stop, string url)
        {
            Uri uri = new Uri(url);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Timeout = 10000;
            request.ReadWriteTimeout = 10000;
            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                string[] user = Uri.UnescapeDataString(uri.UserInfo).Split(new[] { ':' }, 2);
                request.Credentials = new NetworkCredential(user[0], user.Length > 1 ? user[1] : "");
                request.PreAuthenticate = true;
            }
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                if (!response.ContentType.StartsWith("multipart", StringComparison.OrdinalIgnoreCase))
                {
                    MemoryStream body = new MemoryStream();
                    stream.CopyTo(body);
                    body.Position = 0;
                    using (Image image = Image.FromStream(body))
                    {
                        OnNewFrame(new Bitmap(image));
                    }
                    return;
                }
                // MJPEG: pictures are cut out of the byte stream between the JPEG start (FF D8) and end
                // (FF D9) markers.
                MemoryStream picture = null;
                int previous = -1;
                byte[] buffer = new byte[64 * 1024];
                int read;
                while (!stop.WaitOne(0) && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        int current = buffer[i];
                        if (picture == null)
                        {
                            if (previous == 0xFF && current == 0xD8)
                            {
                                picture = new MemoryStream();
                                picture.WriteByte(0xFF);
                                picture.WriteByte(0xD8);
                            }
                        }
                        else
                        {
                            picture.WriteByte((byte)current);
                            if (previous == 0xFF && current == 0xD9)
                            {
                                picture.Position = 0;
                                using (Image image = Image.FromStream(picture))
                                {
                                    OnNewFrame(new Bitmap(image));
                                }
                                picture = null;
                                current = -1;
                            }
                        }
                        previous = current;
                    }
                }
            }
        }
    }
}
