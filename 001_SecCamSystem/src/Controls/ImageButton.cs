/*
 * Paints a button from images that follow the pointer. Mouse events move a three-value state
 * through SetState, which repaints only on a real change. OnPaint asks CurrentBackImage and
 * CurrentImage for that state's pictures, then layers the background, the foreground and the text.
 * Changing Enabled resets the state to Normal; while disabled, the button paints the disabled
 * foreground and grey text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// A button drawn from images: a background and a foreground image for each state (normal,
    /// mouse over, pressed; a foreground for disabled), an optional centred text (TextContent)
    /// and a tooltip (TextBoxHint). A state without an image of its own shows the normal one.
    /// </summary>
    public class ImageButton : UserControl
    {
        private enum ButtonState { Normal, MouseOver, Press }

        private ButtonState state = ButtonState.Normal;
        private Image imageNormal, imageMouseOver, imagePress, imageDisable;
        private Image backImageNormal, backImageMouseOver, backImagePress;
        private string textContent = "";
        private string textBoxHint = "";
        private readonly ToolTip toolTip = new ToolTip();

        public ImageButton()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public Image ImageNormal { get { return imageNormal; } set { imageNormal = value; Invalidate(); } }
        public Image ImageMouseOver { get { return imageMouseOver; } set { imageMouseOver = value; Invalidate(); } }
        public Image ImagePress { get { return imagePress; } set { imagePress = value; Invalidate(); } }
        public Image ImageDisable { get { return imageDisable; } set { imageDisable = value; Invalidate(); } }
        public Image BackImageNormal { get { return backImageNormal; } set { backImageNormal = value; Invalidate(); } }
        public Image BackImageMouseOver { get { return backImageMouseOver; } set { backImageMouseOver = value; Invalidate(); } }
        public Image BackImagePress { get { return backImagePress; } set { backImagePress = value; Invalidate(); } }

        /// <summary>Text drawn in the middle of the button in its Font and ForeColor.</summary>
        public string TextContent
        {
            get { return textContent; }
            set { textContent = value ?? ""; Invalidate(); }
        }

        /// <summary>Tooltip shown while the mouse rests on the button.</summary>
        public string TextBoxHint
        {
            get { return textBoxHint; }
            set
            {
                textBoxHint = value ?? "";
                // An empty hint passes null, so no tooltip appears.
                toolTip.SetToolTip(this, textBoxHint.Length > 0 ? textBoxHint : null);
            }
        }

        private void SetState(ButtonState newState)
        {
            // A repeated event with the same state causes no repaint.
            if (state != newState)
            {
                state = newState;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetState(ButtonState.MouseOver);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetState(ButtonState.Normal);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Only the left button shows the pressed look; other buttons leave the state
                // unchanged.
                SetState(ButtonState.Press);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing outside the button returns to Normal; releasing inside returns to
            // MouseOver.
            SetState(this.ClientRectangle.Contains(e.Location) ? ButtonState.MouseOver : ButtonState.Normal);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Without this reset, a button disabled while pressed or hovered would come back
            // showing that state.
            state = ButtonState.Normal;
            Invalidate();
        }

        private Image CurrentBackImage()
        {
            switch (state)
            {
                // Pressed falls back to mouse-over, then to normal. A null result draws no
                // background.
                case ButtonState.Press: return backImagePress ?? backImageMouseOver ?? backImageNormal;
                case ButtonState.MouseOver: return backImageMouseOver ?? backImageNormal;
                default: return backImageNormal;
            }
        }

        private Image CurrentImage()
        {
            if (!this.Enabled)
            {
                // While disabled, the state is ignored for the foreground.
                return imageDisable ?? imageNormal;
            }
            switch (state)
            {
                case ButtonState.Press: return imagePress ?? imageMouseOver ?? imageNormal;
                case ButtonState.MouseOver: return imageMouseOver ?? imageNormal;
                default: return imageNormal;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = this.ClientRectangle;
            Image back = CurrentBackImage();
            if (back != null)
            {
                // The background stretches to fill the whole area; only the foreground keeps its
                // proportions.
                g.DrawImage(back, area);
            }
            Image image = CurrentImage();
            // The size check prevents a division by zero in the scale.
            if (image != null && image.Width > 0 && image.Height > 0)
            {
                // Fitted into the button, keeping its proportions, and centred.
                float scale = Math.Min(area.Width / (float)image.Width, area.Height / (float)image.Height);
                // A 200×100 image in a 96×40 button gives scale min(0.48, 0.4) = 0.4, so it is
                // drawn 80×40 at (8, 0). Smaller images are scaled up the same way.
                int w = (int)(image.Width * scale), h = (int)(image.Height * scale);
                g.DrawImage(image, new Rectangle((area.Width - w) / 2, (area.Height - h) / 2, w, h));
            }
            if (textContent.Length > 0)
            {
                // Text is drawn last, over both images, and may wrap onto several lines.
                TextRenderer.DrawText(g, textContent, this.Font, area, this.Enabled ? this.ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is created by this control and is disposed with it.
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
