// Stand-in for the Video.DirectShow capture library (not served on NuGet): the screen video
// source. It copies the real screen (Graphics.CopyFromScreen, which also works under Xvfb).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace AForge.Video.DirectShow
{
    public class DesktopStream : VideoStreamBase
    {
        private readonly int screenIndex;
        private readonly Rectangle area;
        private readonly int width;
        private readonly int height;
        private readonly bool drawCursor;

        /// <param name="screenIndex">index into Screen.AllScreens</param>
        /// <param name="area">part of that screen to copy, in the screen's own coordinates; empty for the whole screen</param>
        /// <param name="width">frame width (0 with height 0: the copied area's size)</param>
        /// <param name="height">frame height</param>
        /// <param name="drawCursor">whether the mouse cursor is drawn into the frames</param>
        public DesktopStream(int screenIndex, Rectangle area, int width, int height, bool drawCursor)
        {
            this.screenIndex = screenIndex;
            this.area = area;
            this.width = width;
            this.height = height;
            this.drawCursor = drawCursor;
            FrameInterval = 100;
        }

        /// <summary>Milliseconds from the start of one frame to the start of the next.</summary>
        public int FrameInterval { get; set; }

        protected override void Run(WaitHandle stop)
        {
            Screen[] screens = Screen.AllScreens;
            if (screenIndex < 0 || screenIndex >= screens.Length)
            {
                OnVideoSourceError("There is no screen " + screenIndex);
                return;
            }
            Rectangle bounds = screens[screenIndex].Bounds;
            Rectangle region = area.IsEmpty ? bounds : new Rectangle(bounds.X + area.X, bounds.Y + area.Y, area.Width, area.Height);
            Size size = width > 0 && height > 0 ? new Size(width, height) : region.Size;
            Stopwatch clock = new Stopwatch();
            int wait;
            do
            {
                clock.Restart();
                wait = FrameInterval;
                try
                {
                    OnNewFrame(CopyScreen(region, size));
                }
                catch (Exception ex)
                {
                    OnVideoSourceError(ex.Message);
                    wait = 1000;
                }
                wait = (int)Math.Max(wait - clock.ElapsedMilliseconds, 0);
            }
            while (!stop.WaitOne(wait));
        }

        private Bitmap CopyScreen(Rectangle region, Size size)
        {
            Bitmap shot = new Bitmap(region.Width, region.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(region.Location, Point.Empty, region.Size);
                if (drawCursor)
                {
                    Point at = Cursor.Position;
                    (Cursor.Current ?? Cursors.Default).Draw(g, new Rectangle(new Point(at.X - region.X, at.Y - region.Y), SystemInformation.CursorSize));
                }
            }
            if (size == region.Size)
            {
                return shot;
            }
            Bitmap frame = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.DrawImage(shot, new Rectangle(Point.Empty, size));
            }
            shot.Dispose();
            return frame;
        }
    }
}
