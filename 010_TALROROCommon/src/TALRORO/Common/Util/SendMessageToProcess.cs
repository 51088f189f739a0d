using System;

namespace TALRORO.Common.Util
{
    /// <summary>Sends a bare window message to the program window with a given title (user32; Windows only).</summary>
    public static class SendMessageToProcess
    {
        /// <summary>Sends message to the window with this title; false when no such window.</summary>
        public static bool sendmessage(string windowTitle, uint message)
        {
            IntPtr hWnd = Win32APIUtil.getWindIntPtrByTitles(new[] { windowTitle });
            if (hWnd == IntPtr.Zero)
            {
                LogUtil.LogInfo("sendmessage: can not find " + windowTitle);
                return false;
            }
            NativeCalls.SendMessage(hWnd, message, IntPtr.Zero, IntPtr.Zero);
            return true;
        }
    }
}
