/*
 * A Panel that paints a see-through tint of its BackColor. The WS_EX_TRANSPARENT window style and
 * the Opaque control style stop the usual background erase, so whatever lies under the panel shows
 * through. OnPaint then fills the client area with BackColor at an alpha taken from the Opacity
 * percentage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SecCamSystem.Controls
{
    public class ExtendedPanel : Panel
    {
        private const int WS_EX_TRANSPARENT = 0x00000020;
        private int opacity = 50;
        public ExtendedPanel()
        {
            this.SetStyle(ControlStyles.Opaque, true);

        }
        [DefaultValue(50)]
        /// <summary>
        /// 控件的不透明度
        /// </summary>
        public int Opacity
        {
            get { return opacity; }
            set
            {
                // The accepted range is 0 to 100 inclusive. The setter does not request a repaint,
                // so a new value shows up on the next paint.
                if ((value < 0) || (value > 100))
                {
                    throw new ArgumentException("value must be between 0 and 100");
                }
                opacity = value;
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cpar = base.CreateParams;
                cpar.ExStyle = cpar.ExStyle | WS_EX_TRANSPARENT;
                return cpar;
            }
        }

        /// <summary>
        /// 重Onpaint方法
        /// 画一个根据透明度确定的背景颜色的矩形
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The percentage is mapped to an alpha value with integer division. For example, 50
            // gives 50*255/100 = 127, and 100 gives 255.
            using (SolidBrush bgBrush = new SolidBrush(Color.FromArgb((opacity * 255) / 100, this.BackColor)))
            {
                e.Graphics.FillRectangle(bgBrush, this.ClientRectangle);
            }
            base.OnPaint(e);
        }
    }
}
