/*
 * Draws a spinning loading indicator. Start shows the control and runs a DispatcherTimer, and each
 * tick advances a rotation angle and repaints. OnPaint draws a cached bitmap turned by that angle
 * about the control's centre. Stop hides the control and halts the timer.
 */
using System;
using System.Windows.Forms;

using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TALRORO.Common.Util;
using TALRORO.Common;
using SecCamSystem.Properties;
using System.Drawing;
using System.ComponentModel;

namespace SecCamSystem.Controls
{
    public class ControlLoadingCircle : MyUserControl
    {
        /// <summary>
        /// Rotation in degrees. Each tick adds to it and OnPaint applies it.
        /// </summary>
        float angle = 0f;
        /// <summary>
        /// Filled on the first read of the bitmap property. Once set, later changes to Image are
        /// not picked up.
        /// </summary>
        Bitmap _bitmap = null;
        public Image Image{get; set;}
        bool isLoading = false;
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
            }
        }

        System.Windows.Threading.DispatcherTimer timer =
new System.Windows.Threading.DispatcherTimer();

        public ControlLoadingCircle()
            : base()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // An 80 ms interval with 30-degree steps gives 12 ticks per full turn, so the image
            // turns once every 960 ms.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 80);
            timer.Tick += new EventHandler(timer_Tick);

            // Stays hidden until Start is called.
            this.Visible = false;
        }

        /// <summary>
        /// Uses Image when it is set, and otherwise falls back to the embedded loadingCircle
        /// resource.
        /// </summary>
        private Bitmap bitmap
        {
            get
            {
                if (_bitmap != null)
                {
                    return _bitmap;
                }
           
                if (Image != null)
                {
                    _bitmap = new Bitmap(Image);
                }
                else
                {
                    _bitmap = new Bitmap(Properties.Resources.loadingCircle);
                }

                return _bitmap;
            }
        }

        public void Start()
        {
            this.Visible = true;
            timer.Start();
            isLoading = true;
        }

        public void Stop()
        {
            this.Visible = false;
            timer.Stop();
            isLoading = false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            angle += 30.0F;
            // Invalidate makes the control repaint, so OnPaint runs again with the new angle.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Reading bitmap here fills _bitmap, which the lines below use directly.
            if (bitmap != null)
            {
                // This only triggers when the bitmap is both taller and wider than the control.
                if (bitmap.Height > this.Height && bitmap.Width > this.Width)
                {
                    ImageUtil.Resize(_bitmap, this.Width, this.Height);
                }
                
                float x = (this.Width / 2.0f);
                float y = (this.Height / 2.0f);

                Graphics g = e.Graphics;

                // Moving the origin to the centre, rotating and moving back makes the image turn
                // about the control's centre rather than its top-left corner.
                g.TranslateTransform(x, y);

                g.RotateTransform(angle);

                g.TranslateTransform(-1.0F * x + 0.32F, -1.0F * y + 0.32F);

                ImageUtil.DrawimageUniform(this, g, _bitmap, 0, 0);

                // Clears the rotation so later drawing with this Graphics is not turned.
                g.ResetTransform();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlLoadingCircle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ControlLoadingCircle";
            this.Size = new System.Drawing.Size(50, 50);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;  
    
    protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
