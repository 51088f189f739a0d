using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    /// <summary>Resizing and drawing of images into controls and rectangles; x and y shift the drawing.</summary>
    public static class ImageUtil
    {
        /// <summary>A new bitmap of exactly width x height holding the image scaled; the source is left untouched.</summary>
        public static Bitmap Resize(Bitmap source, int width, int height)
        {
            Bitmap result = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(source, new Rectangle(0, 0, result.Width, result.Height));
            }
            return result;
        }

        public static Image ImageResize(Bitmap source, int width, int height)
        {
            return Resize(source, width, height);
        }

        /// <summary>The image at its own size, at (x, y).</summary>
        public static void DrawImageNone(Graphics g, Image image, int x, int y)
        {
            g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
        }

        /// <summary>The image stretched over the whole control.</summary>
        public static void DrawimageFill(Control control, Graphics g, Image image, int x, int y)
        {
            g.DrawImage(image, new Rectangle(x, y, control.Width, control.Height));
        }

        /// <summary>The image scaled, keeping its aspect, to fit inside the control, centred.</summary>
        public static void DrawimageUniform(Control control, Graphics g, Image image, int x, int y)
        {
            Size size = Fit(image.Size, control.Size, false);
            g.DrawImage(image, new Rectangle(x + (control.Width - size.Width) / 2, y + (control.Height - size.Height) / 2, size.Width, size.Height));
        }

        /// <summary>The image scaled, keeping its aspect, to fit inside the rectangle's size, drawn at
        /// the rectangle's top-left corner (callers place the rectangle themselves).</summary>
        public static void DrawimageUniform(Rectangle rect, Graphics g, Image image, int x, int y)
        {
            Size size = Fit(image.Size, rect.Size, false);
            g.DrawImage(image, new Rectangle(rect.X + x, rect.Y + y, size.Width, size.Height));
        }

        /// <summary>The image scaled, keeping its aspect, to cover the whole control, centred and cut at the edges.</summary>
        public static void DrawImageUniformFill(Control control, Graphics g, Image image, int x, int y)
        {
            Size size = Fit(image.Size, control.Size, true);
            GraphicsState state = g.Save();
            g.SetClip(new Rectangle(0, 0, control.Width, control.Height));
            g.DrawImage(image, new Rectangle(x + (control.Width - size.Width) / 2, y + (control.Height - size.Height) / 2, size.Width, size.Height));
            g.Restore(state);
        }

        private static Size Fit(Size image, Size box, bool cover)
        {
            if (image.Width <= 0 || image.Height <= 0)
                return box;
            double sx = (double)box.Width / image.Width;
            double sy = (double)box.Height / image.Height;
            double s = cover ? Math.Max(sx, sy) : Math.Min(sx, sy);
            return new Size((int)Math.Round(image.Width * s), (int)Math.Round(image.Height * s));
        }
    }
}
