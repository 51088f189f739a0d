using System;
using System.Runtime.InteropServices;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Tells the Microsoft Store edition (a packaged app) from the desktop one.
    /// </summary>
    public static class StoreHelper
    {
        private const int APPMODEL_ERROR_NO_PACKAGE = 15700;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, System.Text.StringBuilder packageFullName);

        /// <summary>
        /// True only when the process has a package identity. Without the call (Windows before 8,
        /// Mono) the program is not a store app.
        /// </summary>
        public static bool IsRunningAsUwp()
        {
            try
            {
                int length = 0;
                int result = GetCurrentPackageFullName(ref length, null);
                return result != APPMODEL_ERROR_NO_PACKAGE;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
