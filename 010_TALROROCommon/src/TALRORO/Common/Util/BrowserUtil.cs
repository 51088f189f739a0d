using System;
using System.Diagnostics;

namespace TALRORO.Common.Util
{
    public static class BrowserUtil
    {
        /// <summary>Opens the address in the default browser ("www.x" gets "http://").</summary>
        public static void Navigate(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            if (url.IndexOf("://", StringComparison.Ordinal) < 0)
                url = "http://" + url;
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>Opens the folder in the system's file browser (Explorer on Windows).</summary>
        public static void OpenFolderByIE(string folder)
        {
            try
            {
                Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
