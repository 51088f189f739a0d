using System;
using System.Runtime.InteropServices;

namespace TALRORO.Common.Util
{
    /// <summary>user32 calls (Windows only: under Mono they throw EntryPointNotFound/DllNotFound).</summary>
    public static class NativeCalls
    {
        // SC_SIZE + WMSZ_*: the WM_SYSCOMMAND codes that start sizing from one edge or corner.
        public static readonly IntPtr ScDragsizeW = (IntPtr)0xF001;
        public static readonly IntPtr ScDragsizeE = (IntPtr)0xF002;
        public static readonly IntPtr ScDragsizeN = (IntPtr)0xF003;
        public static readonly IntPtr ScDragsizeNw = (IntPtr)0xF004;
        public static readonly IntPtr ScDragsizeNe = (IntPtr)0xF005;
        public static readonly IntPtr ScDragsizeS = (IntPtr)0xF006;
        public static readonly IntPtr ScDragsizeSw = (IntPtr)0xF007;
        public static readonly IntPtr ScDragsizeSe = (IntPtr)0xF008;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern bool ReleaseCaptureNative();

        /// <summary>Releases the mouse capture of the calling thread (the window handle is not needed by Windows).</summary>
        public static bool ReleaseCapture(IntPtr hWnd)
        {
            return ReleaseCaptureNative();
        }
    }
}
