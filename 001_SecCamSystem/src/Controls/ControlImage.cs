/*
 * Shows images on a PictureBox-derived control that a Windows Forms timer repaints about thirty
 * times a second. Each paint draws the background stretched to the control, then the image placed
 * by SizeMode through ImageUtil, then Text centred in white. The isPainting flag links the timer
 * to OnPaint: a tick sets it from 0 to 1 before calling Invalidate, and OnPaint clears it in
 * finally, so ticks that come while a repaint is pending add no more invalidations. Setting Image
 * disposes the image held before, so the control takes ownership of each image given to it.
 */
using TALRORO.Common.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public class ControlImage : PictureBox
    {
        /// <summary>
        /// 0 means no repaint is pending; 1 means a tick has asked for one that OnPaint has not yet
        /// finished.
        /// </summary>
        private int isPainting = 0;
        System.Windows.Forms.Timer timer;
        private Image image;
        private System.ComponentModel.IContainer components;
        public ControlImage()
        {
            InitializeComponent();
            intialTimer();
        }

        public ControlImage(IContainer container)
        {
            // Registering with the container lets it dispose this control along with its other
            // components.
            container.Add(this);
            InitializeComponent();
            intialTimer();
        }

        public new Image Image
        {
            get { return image; }

            set
            {
                // The old image is disposed here, so callers must not keep using it after they
                // assign a new one.
                if (image != null)
                    image.Dispose();
                image = value;
            }
        }

        public override Image BackgroundImage { get; set; }

        public override string Text { get; set; }

        private void intialTimer()
        {
            this.timer = new System.Windows.Forms.Timer();
            // 33 ms gives roughly 30 ticks per second (1000 / 33 ≈ 30).
            this.timer.Interval = 33;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            timer.Start();
        }
        protected override void OnPaint(PaintEventArgs pe)
        {    
            try
            {
                Graphics mG = pe.Graphics;

                // SourceCopy writes pixels without blending. The text further down switches back
                // to SourceOver so that its antialiased edges blend.
                mG.CompositingMode = CompositingMode.SourceCopy;
                mG.CompositingQuality = CompositingQuality.HighSpeed;
                mG.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                mG.SmoothingMode = SmoothingMode.None;
                mG.InterpolationMode = InterpolationMode.NearestNeighbor;

                if (BackgroundImage != null)
                {
                    mG.DrawImage(BackgroundImage, new Rectangle(0, 0, Width, Height),
                                 new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height), GraphicsUnit.Pixel);
                }

                // Images whose PixelFormat is DontCare are skipped here and in timer_Tick.
                if (Image != null && Image.PixelFormat != System.Drawing.Imaging.PixelFormat.DontCare)
                {
                    switch (SizeMode)
                    {
                        case PictureBoxSizeMode.Normal:
                            ImageUtil.DrawImageNone(mG, Image, 0, 0);
                            break;
                        case PictureBoxSizeMode.StretchImage:
                            ImageUtil.DrawimageFill(this, mG, Image, 0, 0);
                            break;
                        case PictureBoxSizeMode.CenterImage:
                            ImageUtil.DrawImageUniformFill(this, mG, Image, 0, 0);
                            break;
                        case PictureBoxSizeMode.Zoom:
                            ImageUtil.DrawimageUniform(this, mG, Image, 0, 0);
                            break;
                    }
                }

                mG.CompositingMode = CompositingMode.SourceOver;
                mG.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                SizeF size = mG.MeasureString(Text, drawfont);
                // Centres the text: with Width 640 and a measured width of 100, x is (640 - 100) /
                // 2 = 270.
                PointF point = new PointF((Width - size.Width) / 2, (Height - size.Height) / 2);
                mG.DrawString(Text, drawfont, drawBrush, point);


            }
            catch (Exception)
            {
                
            }
            finally
            {
                // The flag is cleared even when drawing throws, so the next tick can ask for
                // another repaint.
                Interlocked.Exchange(ref isPainting, 0);
            }
        }

        private static System.Drawing.Font drawfont = new System.Drawing.Font("Tahoma", 15, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        private static Brush drawBrush = new SolidBrush(Color.White);

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Image == null || Image.PixelFormat == System.Drawing.Imaging.PixelFormat.DontCare)
                    return;
                int _isPainting = Interlocked.CompareExchange(ref isPainting, 1, 0);

                // A repaint is already pending, so this tick does nothing.
                if (_isPainting == 1)
                {
                    return;
                }

                Invalidate();
            }
            catch{}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Stopping the timer keeps it from invalidating the control after disposal.
            if (disposing && timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
