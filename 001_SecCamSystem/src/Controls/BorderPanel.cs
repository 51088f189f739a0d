/*
 * Draws a panel border whose thickness is set separately for each side. It does this by stroking
 * one line per side with a shared pen, where the pen width equals that side's thickness. Each side
 * helper picks the line position from an OS version check, because the stroke may be centred on
 * the line or run to one side of it. A side with zero thickness is skipped.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public class BorderPanel : Panel
    {
        /// <summary>
        /// One value per side, in pixels; it is read as both the pen width and the inset of that
        /// side's line.
        /// </summary>
        private Padding borderThickness = Padding.Empty;

        public Padding BorderThickness
        {
            get { return this.borderThickness; }
            set { this.borderThickness = value; }
        }
        
        private Color borderColor = Color.FromArgb(169, 172, 177);

        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }
        public Color LeftColor { get; set; }

        public Color RightColor { get; set; }

        public Color TopColor { get; set; }

        public Color BottomColor { get; set; }

        /// <summary>
        /// Sets the pen width before the check, so a zero width still changes the shared pen, but
        /// nothing is drawn and the colour is left as it was.
        /// </summary>
        protected void drawLine(Graphics g, Pen pen, float penwidth, Color penColor, PointF startpoint, PointF endpoint)
        {
            pen.Width = penwidth;
            if (penwidth > 0)
            {
                pen.Color = penColor;
                g.DrawLine(pen, startpoint, endpoint);
            }
        }

        /// <summary>
        /// Returns true only when the major version is at least 6 and the minor version is at least
        /// 2; any exception while reading the version gives false.
        /// </summary>
        private bool isPenAlignByCenter()
        {
            try
            {
                if (Program.SystemVersion.Major >= 6 && Program.SystemVersion.Minor >= 2)
                    return true;
                return false;
            }
            catch { return false; }
        }

        private void drawLeftLine(Graphics g, Pen pen, Color color)
        {
            var left = this.borderThickness.Left;
            if (isPenAlignByCenter())
            {
                // Centred stroke example: with Left = 4 the line sits at x = 2, so the 4-pixel pen
                // covers x 0 to 4.
                this.drawLine(g, pen, left, color, new PointF(left / 2F, 0), new PointF(left / 2F, this.Height));
            }
            else
            {
                this.drawLine(g, pen, left, color, new PointF(0, 0), new PointF(0, this.Height));
            }
        }

        private void drawTopLine(Graphics g, Pen pen, Color color)
        {
            var top = this.borderThickness.Top;
            if (isPenAlignByCenter())
            {
                this.drawLine(g, pen, top, color, new PointF(0, top / 2F), new PointF(this.Width, top / 2F));
            }
            else
            {
                this.drawLine(g, pen, top, color, new PointF(0, 0), new PointF(this.Width, 0));
            }
        }

        private void drawRightLine(Graphics g, Pen pen, Color color)
        {
            var right = this.borderThickness.Right;
            if (isPenAlignByCenter())
            {
                // With Width = 100 and Right = 4 the centred line sits at x = 98, while the other
                // branch places it at x = 96.
                this.drawLine(g, pen, right, color, new PointF(this.Width - (right / 2F), 0), new PointF(this.Width - right / 2F, this.Height));
            }
            else
            {
                this.drawLine(g, pen, right, color, new PointF(this.Width - right, 0), new PointF(this.Width - right, this.Height));
            }
        }

        private void drawBottomLine(Graphics g, Pen pen, Color color)
        {
            var bottom = this.borderThickness.Bottom;
            if (isPenAlignByCenter())
            {
                // Same halving as the other sides: with Height = 60 and Bottom = 2 the centred
                // line sits at y = 59.
                this.drawLine(g, pen, bottom, color, new PointF(0, this.Height - (bottom / 2F)), new PointF(this.Width, this.Height - (bottom / 2F)));
            }
            else
            {
                this.drawLine(g, pen, bottom, color, new PointF(0, this.Height - bottom), new PointF(this.Width, this.Height - bottom));
            }
        }
    }
}
