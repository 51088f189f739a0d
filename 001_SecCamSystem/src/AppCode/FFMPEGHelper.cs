using System;
using System.Runtime.InteropServices;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Sends the warnings and errors of the FFmpeg libraries (avutil) to the program's log.
    /// Without the native library (the writer and reader in use do not need it) nothing is hooked.
    /// </summary>
    public static class FFMPEGHelper
    {
        private const string AvUtil = "avutil-56";
        private const int AV_LOG_ERROR = 16;
        private const int AV_LOG_WARNING = 24;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void LogCallback(IntPtr avcl, int level, IntPtr fmt, IntPtr vl);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        private static extern void av_log_set_level(int level);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        private static extern void av_log_set_callback(LogCallback callback);

        [DllImport(AvUtil, CallingConvention = CallingConvention.Cdecl)]
        private static extern int av_log_format_line2(IntPtr avcl, int level, IntPtr fmt, IntPtr vl, IntPtr line, int lineSize, ref int printPrefix);

        // Kept referenced: the native side holds only a pointer to it.
        private static LogCallback callback;

        /// <summary>Returns whether FFmpeg's messages now go to the log.</summary>
        public static bool StartFFMPEGLog()
        {
            try
            {
                callback = OnLog;
                av_log_set_level(AV_LOG_WARNING);
                av_log_set_callback(callback);
                LogUtil.LogInfo("FFmpeg messages go to the log.");
                return true;
            }
            catch (Exception ex)
            {
                callback = null;
                LogUtil.LogInfo("FFmpeg log not started: " + ex.Message);
                return false;
            }
        }

        private static void OnLog(IntPtr avcl, int level, IntPtr fmt, IntPtr vl)
        {
            if (level > AV_LOG_WARNING)
            {
                return;
            }
            const int size = 1024;
            IntPtr line = Marshal.AllocHGlobal(size);
            try
            {
                int printPrefix = 1;
                av_log_format_line2(avcl, level, fmt, vl, line, size, ref printPrefix);
                string text = "FFmpeg: " + Marshal.PtrToStringAnsi(line).TrimEnd();
                if (level <= AV_LOG_ERROR)
                {
                    LogUtil.LogError(text);
                }
                else
                {
                    LogUtil.LogInfo(text);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(line);
            }
        }
    }
}
