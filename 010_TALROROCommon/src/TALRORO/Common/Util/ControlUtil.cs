using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.Enums;

namespace TALRORO.Common.Util
{
    public static class ControlUtil
    {
        /// <summary>Width of the band along the edges where a resizable window can be dragged.</summary>
        private const int Border = 6;

        /// <summary>Which edge or corner of the control the point (client coordinates) is on; NONE inside.</summary>
        public static MousePos GetWebMousePos(Control control, Point p)
        {
            bool left = p.X <= Border;
            bool right = p.X >= control.Width - Border;
            bool top = p.Y <= Border;
            bool bottom = p.Y >= control.Height - Border;
            if (top && left) return MousePos.TOP_LEFT;
            if (top && right) return MousePos.TOP_RIGHT;
            if (bottom && left) return MousePos.BOTTOM_LEFT;
            if (bottom && right) return MousePos.BOTTOM_RIGHT;
            if (top) return MousePos.TOP_MIDDLE;
            if (bottom) return MousePos.BOTTOM_MIDDLE;
            if (left) return MousePos.LEFT_MIDDLE;
            if (right) return MousePos.RIGHT_MIDDLE;
            return MousePos.NONE;
        }
    }
}
