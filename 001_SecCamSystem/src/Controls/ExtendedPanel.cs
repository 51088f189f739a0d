/*
 * Makes a panel that fills its client area with its BackColor at partial alpha over whatever lies
 * beneath it. Opacity is a percentage from 0 to 100 that OnPaint turns into the alpha channel.
 */
namespace SecCamSystem.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class ExtendedPanel : System.Windows.Forms.Panel
    {
        private const int WS_EX_TRANSPARENT = 0x20;

        public ExtendedPanel() 
        { 
            // With Opaque set, the control skips its own background erase, so a solid background
            // does not cover the translucent fill in OnPaint.
            this.SetStyle(ControlStyles.Opaque, true); 
        }

        private int opacity = 50;
        [System.ComponentModel.DefaultValue( 50)]
        public int Opacity
        {
            get
            {
                return this.opacity;
            }

            
            set
            {
                if ( value < 0 || value > 100)
                    throw new System.ArgumentException( "value must be between 0 and 100");
                this.opacity = value;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT;
                return cp ;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Percent maps to alpha by integer math: 50 gives 50*255/100 = 127, 100 gives 255, and
            // 0 gives full transparency.
            using( SolidBrush brush = new SolidBrush( Color.FromArgb(opacity * 255 / 100, this.BackColor)))
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            base.OnPaint (e);
        }
    }

}
