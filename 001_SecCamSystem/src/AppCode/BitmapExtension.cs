using System;
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Vision;
using AForge.Imaging.Filters;

namespace SecCamSystem.AppCode
{
    internal class ImgRefCount
    {
        public int RefCount;
    }

    /// <summary>
    /// Extension helpers for copying and releasing video frame bitmaps, mainly those returned by
    /// motion detectors.
    /// </summary>
    public static class BitmapExtension
    {
        static object bitmapLocker = new object();
        static int imgCount = 0;

        /// <summary>
        /// Extands Bitmap ,currently used only for images return by Motion Detectors
        /// We can track unuseful objects 
        /// Maybe in the future 
        /// </summary>
        /// <param name="originalBitmap"></param>
        /// <returns></returns>
        public static Bitmap ExtClone(this Bitmap originalBitmap)
        {
            Bitmap clone = (Bitmap)originalBitmap.Clone();
            // A fresh object in Tag marks this copy as made by ExtClone, so it can be told apart
            // from other bitmaps.
            clone.Tag = new object();
            return clone;
        }

        /// <summary>
        /// Tried by me use without success
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Bitmap MemoryClone(this Bitmap original)
        {
            Bitmap ret = null;
            try
            {
                ret = new Bitmap(original.Width, original.Height);
            }
            catch (Exception)
            {
                //It seams to be out of memory error , 
                //the orginal image is maybe bad or too big 
                //ex. (Bitmap are too big to be supported by bitmap constructor.OR Invalid src image state ,..)
                if (original.Width > 0 && original.Height > 0)
                {
                    // Only a non-empty source reports out of memory; with a zero width or height
                    // the exception is swallowed and ret stays null.
                    throw new OutOfMemoryException();
                }
            }

            using (Graphics g = Graphics.FromImage(ret))
            {
                Rectangle section = new Rectangle(0, 0, ret.Width, ret.Height);
                // Source and destination use the same pixel rectangle, so the frame is copied one
                // to one with no scaling.
                g.DrawImage(original, section, section, GraphicsUnit.Pixel);
            }

            return ret;
        }

        public static void ExtDispose(this Bitmap originalBitmap)
        {
            // A null bitmap is ignored, so callers may release frames that were never assigned.
            if (originalBitmap != null)
            {
                originalBitmap.Dispose();
            }
        }
    }
}
