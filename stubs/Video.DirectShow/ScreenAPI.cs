// Stand-in for the Video.DirectShow capture library (not served on NuGet): its cursor calls for
// screen capture, done with WinForms' Cursor instead of user32 so that they also work under Mono.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Video.DirectShow.VideoStream.ScreenCapture
{
    public static class ScreenAPI
    {
        public const int CURSOR_SHOWING = 0x00000001;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }

        /// <summary>Fills the current cursor's handle and its position on the desktop.</summary>
        public static bool GetCursorInfo(out CURSORINFO pci)
        {
            Cursor cursor = Cursor.Current ?? Cursors.Default;
            Point position = Cursor.Position;
            pci = new CURSORINFO();
            pci.cbSize = Marshal.SizeOf(typeof(CURSORINFO));
            pci.flags = CURSOR_SHOWING;
            pci.hCursor = cursor.Handle;
            pci.ptScreenPos.x = position.X;
            pci.ptScreenPos.y = position.Y;
            return true;
        }

        /// <summary>Draws the cursor <paramref name="hIcon"/> with its top-left corner at (x, y) of the device context.</summary>
        public static bool DrawIcon(IntPtr hdc, int x, int y, IntPtr hIcon)
        {
            // Mono can draw a Cursor it created itself but not one rebuilt from a bare handle.
            Cursor current = Cursor.Current ?? Cursors.Default;
            Cursor cursor = current.Handle == hIcon ? current : new Cursor(hIcon);
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                cursor.Draw(g, new Rectangle(new Point(x, y), SystemInformation.CursorSize));
            }
            return true;
        }
    }
}
