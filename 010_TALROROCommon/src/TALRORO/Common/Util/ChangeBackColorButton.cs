/*
 * A WinForms button that recomputes its BackColor on each mouse, press and enable change. The
 * handlers record hover and left-press in two flags and call UpdateColor, which picks a single
 * colour by priority.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    /// <summary>A button whose back colour follows its state: normal, mouse over, pressed, disabled
    /// (an empty colour keeps the normal one).</summary>
    public class ChangeBackColorButton : Button
    {
        private Color normalColor = SystemColors.Control;
        private bool over;
        private bool pressed;

        public Color NormalColor
        {
            get { return normalColor; }
            // Only NormalColor repaints at once; the other colours take effect at the next state
            // change.
            set { normalColor = value; UpdateColor(); }
        }

        public Color OverColor { get; set; }
        public Color PressColor { get; set; }
        public Color DisableColor { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            over = true;
            UpdateColor();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            over = false;
            // Leaving also drops the press, so dragging out while holding the button shows the
            // normal colour, not the pressed one.
            pressed = false;
            UpdateColor();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Only the left button counts as a press; other buttons still refresh the colour.
            if (mevent.Button == MouseButtons.Left)
                pressed = true;
            UpdateColor();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pressed = false;
            UpdateColor();
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            UpdateColor();
            base.OnEnabledChanged(e);
        }

        private void UpdateColor()
        {
            // Priority is disabled, then pressed, then hover, then normal; e.g. pressing while
            // hovering shows PressColor.
            Color c = normalColor;
            if (!Enabled)
                c = DisableColor;
            else if (pressed)
                c = PressColor;
            else if (over)
                c = OverColor;
            BackColor = c.IsEmpty ? normalColor : c;
        }
    }
}
