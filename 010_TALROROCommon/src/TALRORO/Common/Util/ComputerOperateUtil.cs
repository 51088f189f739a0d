/*
 * Locks the interactive Windows session through user32; a failed call returns false and is logged
 * with its Win32 error code, never thrown.
 */
using System.Runtime.InteropServices;

namespace TALRORO.Common.Util
{
    public static class ComputerOperateUtil
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool LockWorkStation();

        /// <summary>Locks the Windows session (user32; Windows only).</summary>
        public static void LockComputer()
        {
            if (!LockWorkStation())
                LogUtil.LogError("LockWorkStation failed: " + Marshal.GetLastWin32Error());
        }
    }
}
