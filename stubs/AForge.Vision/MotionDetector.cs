// Stand-in for AForge.Vision.Motion (not served on NuGet): motion detection by the difference of
// two frames, limited to motion zones, reporting the share of the frame that changed.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Vision.Motion
{
    public interface IMotionDetector
    {
        /// <summary>
        /// Compares the frame with the frames seen before and returns one byte per pixel, row by row,
        /// 1 where the picture changed and 0 elsewhere.
        /// </summary>
        byte[] ProcessFrame(Bitmap videoFrame);
    }

    public interface IMotionProcessing
    {
        /// <summary>Works on a frame with its change mask (as IMotionDetector returns it, zones applied).</summary>
        void ProcessFrame(Bitmap videoFrame, byte[] motionMask);
    }

    /// <summary>Marks the pixels whose brightness differs from the previous frame's.</summary>
    public class TwoFramesDifferenceDetector : IMotionDetector
    {
        // A pixel changed when its brightness (0-255) moved by more than this.
        private const int DifferenceThreshold = 15;

        private byte[] previous;
        private int width;
        private int height;

        public byte[] ProcessFrame(Bitmap videoFrame)
        {
            int w = videoFrame.Width;
            int h = videoFrame.Height;
            byte[] gray = Brightness(videoFrame);
            byte[] changed = new byte[w * h];
            // The first frame, or a frame of a new size, has nothing to be compared with.
            if (previous != null && w == width && h == height)
            {
                for (int i = 0; i < changed.Length; i++)
                {
                    if (Math.Abs(gray[i] - previous[i]) > DifferenceThreshold)
                    {
                        changed[i] = 1;
                    }
                }
                changed = SuppressNoise(changed, w, h);
            }
            previous = gray;
            width = w;
            height = h;
            return changed;
        }

        private static unsafe byte[] Brightness(Bitmap frame)
        {
            int w = frame.Width;
            int h = frame.Height;
            byte[] gray = new byte[w * h];
            BitmapData data = frame.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int y = 0; y < h; y++)
                {
                    byte* p = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < w; x++, p += 3)
                    {
                        // BT.709 luma from B, G, R.
                        gray[y * w + x] = (byte)((p[0] * 18 + p[1] * 183 + p[2] * 54) >> 8);
                    }
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
            return gray;
        }

        /// <summary>Keeps a changed pixel only when its four neighbours changed too (drops speckle noise).</summary>
        private static byte[] SuppressNoise(byte[] changed, int w, int h)
        {
            byte[] kept = new byte[changed.Length];
            for (int y = 1; y < h - 1; y++)
            {
                for (int x = 1; x < w - 1; x++)
                {
                    int i = y * w + x;
                    if (changed[i] == 1 && changed[i - 1] == 1 && changed[i + 1] == 1 && changed[i - w] == 1 && changed[i + w] == 1)
                    {
                        kept[i] = 1;
                    }
                }
            }
            return kept;
        }
    }

    public class MotionDetector
    {
        private readonly object sync = new object();
        private readonly IMotionDetector detector;
        private readonly IMotionProcessing processing;

        /// <param name="processing">optional; null for none</param>
        public MotionDetector(IMotionDetector detector, IMotionProcessing processing)
        {
            if (detector == null)
            {
                throw new ArgumentNullException("detector");
            }
            this.detector = detector;
            this.processing = processing;
        }

        /// <summary>Rectangles (in pixels) where motion counts; null or empty for the whole frame.</summary>
        public Rectangle[] MotionZones { get; set; }

        /// <summary>Returns the share of the frame (0 to 1) that changed inside the motion zones.</summary>
        public float ProcessFrame(Bitmap videoFrame)
        {
            lock (sync)
            {
                int w = videoFrame.Width;
                int h = videoFrame.Height;
                byte[] mask = detector.ProcessFrame(videoFrame);
                Rectangle[] zones = MotionZones;
                if (zones != null && zones.Length > 0)
                {
                    byte[] inZone = new byte[mask.Length];
                    Rectangle frame = new Rectangle(0, 0, w, h);
                    foreach (Rectangle zone in zones)
                    {
                        Rectangle r = Rectangle.Intersect(zone, frame);
                        for (int y = r.Top; y < r.Bottom; y++)
                        {
                            for (int x = r.Left; x < r.Right; x++)
                            {
                                inZone[y * w + x] = 1;
                            }
                        }
                    }
                    for (int i = 0; i < mask.Length; i++)
                    {
                        mask[i] &= inZone[i];
                    }
                }
                int count = 0;
                foreach (byte changed in mask)
                {
                    count += changed;
                }
                if (processing != null)
                {
                    processing.ProcessFrame(videoFrame, mask);
                }
                return count / (float)(w * h);
            }
        }
    }
}
