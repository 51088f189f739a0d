/*
 * A self-painted label whose arrow shows only while the pointer is over it or it has focus. Mouse
 * enter and leave set hover; the focus handlers and every property setter only invalidate. OnPaint
 * reads hover and Focused on each paint and reserves a strip on the arrow side. It then draws the
 * text with TextRenderer, using flags from Flags, and fills the triangle from Arrow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// A tab-like label: it paints Content aligned by TextAlign and, while the pointer is over it
    /// or it has the focus, a small arrow on the ArrowDock side (none for DockStyle.None) pointing
    /// at the page it opens. Clicking it focuses it, so Enter fires as for a button.
    /// </summary>
    public class ControlTabLabel : Control
    {
        /// <summary>
        /// Arrow depth in pixels. OnPaint keeps ArrowSize + 2 pixels free on the arrow side.
        /// </summary>
        private const int ArrowSize = 6;

        private string content = "";
        private DockStyle arrowDock = DockStyle.Right;
        private ContentAlignment textAlign = ContentAlignment.MiddleLeft;
        private bool hover;

        public ControlTabLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Cursor = Cursors.Hand;
        }

        /// <summary>The text shown.</summary>
        [DefaultValue("")]
        public string Content
        {
            get { return content; }
            set
            {
                // Null is stored as empty, so painting never gets null. Text mirrors the value.
                content = value ?? "";
                Text = content;
                Invalidate();
            }
        }

        /// <summary>The side the arrow is drawn on.</summary>
        [DefaultValue(DockStyle.Right)]
        public DockStyle ArrowDock
        {
            get { return arrowDock; }
            set
            {
                arrowDock = value;
                Invalidate();
            }
        }

        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                textAlign = value;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on a click keeps the arrow after the pointer leaves, because OnPaint
            // also draws it while Focused.
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle textArea = ClientRectangle;
            // None and Fill give no edge for the arrow, so no arrow is drawn. The switch below
            // reserves no space for them either.
            bool showArrow = (hover || Focused) && arrowDock != DockStyle.None && arrowDock != DockStyle.Fill;
            // The space is reserved whether or not the arrow shows, so the text does not shift
            // when the pointer enters. A width of 100 with Right leaves 92 for the text.
            switch (arrowDock)
            {
                case DockStyle.Left:
                    textArea = new Rectangle(textArea.X + ArrowSize + 2, textArea.Y, textArea.Width - ArrowSize - 2, textArea.Height);
                    break;
                case DockStyle.Right:
                    textArea.Width -= ArrowSize + 2;
                    break;
                case DockStyle.Top:
                    textArea = new Rectangle(textArea.X, textArea.Y + ArrowSize + 2, textArea.Width, textArea.Height - ArrowSize - 2);
                    break;
                case DockStyle.Bottom:
                    textArea.Height -= ArrowSize + 2;
                    break;
            }
            // A disabled label draws both its text and its arrow in GrayText.
            Color fore = Enabled ? ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, content, Font, textArea, fore, Flags(textAlign));
            if (showArrow)
            {
                using (Brush brush = new SolidBrush(fore))
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillPolygon(brush, Arrow());
                }
            }
        }

        /// <summary>A triangle on the ArrowDock edge, pointing out of the control.</summary>
        private Point[] Arrow()
        {
            // For a 100×20 label with Right: cy is 10 and r is 99, giving (99,10), (93,4) and
            // (93,16). That is a triangle 6 wide and 12 tall touching the right edge.
            int cx = Width / 2, cy = Height / 2, r = Width - 1, b = Height - 1;
            switch (arrowDock)
            {
                case DockStyle.Left:
                    return new[] { new Point(0, cy), new Point(ArrowSize, cy - ArrowSize), new Point(ArrowSize, cy + ArrowSize) };
                case DockStyle.Top:
                    return new[] { new Point(cx, 0), new Point(cx - ArrowSize, ArrowSize), new Point(cx + ArrowSize, ArrowSize) };
                case DockStyle.Bottom:
                    return new[] { new Point(cx, b), new Point(cx - ArrowSize, b - ArrowSize), new Point(cx + ArrowSize, b - ArrowSize) };
                // Covers Right and any other value. Arrow is called only when showArrow is true,
                // which excludes None and Fill.
                default:
                    return new[] { new Point(r, cy), new Point(r - ArrowSize, cy - ArrowSize), new Point(r - ArrowSize, cy + ArrowSize) };
            }
        }

        private static TextFormatFlags Flags(ContentAlignment align)
        {
            // Text stays on one line; text too long for the area ends in an ellipsis.
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            switch (align)
            {
                case ContentAlignment.TopLeft: return flags | TextFormatFlags.Top | TextFormatFlags.Left;
                case ContentAlignment.TopCenter: return flags | TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return flags | TextFormatFlags.Top | TextFormatFlags.Right;
                case ContentAlignment.MiddleCenter: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.MiddleRight: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft: return flags | TextFormatFlags.Bottom | TextFormatFlags.Left;
                case ContentAlignment.BottomCenter: return flags | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return flags | TextFormatFlags.Bottom | TextFormatFlags.Right;
                // Covers MiddleLeft and any value not listed above.
                default: return flags | TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
            }
        }
    }
}
