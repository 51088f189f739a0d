using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Writes a minidump of the program into Program.AppDir, where the event-log report picks up
    /// the .dmp files.
    /// </summary>
    public static class Setdump
    {
        public enum Option : uint
        {
            MiniDumpNormal = 0x00000000,
        }

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, Microsoft.Win32.SafeHandles.SafeFileHandle hFile, uint dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>Returns whether the dump was written; a failure is logged.</summary>
        public static bool TryDump(string fileName, Option dumpType)
        {
            string path = Path.Combine(Program.AppDir, fileName);
            bool written = false;
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
                using (Process process = Process.GetCurrentProcess())
                {
                    written = MiniDumpWriteDump(process.Handle, (uint)process.Id, fs.SafeFileHandle, (uint)dumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                    if (!written)
                    {
                        LogUtil.LogError("Writing the dump " + path + " failed: error " + Marshal.GetLastWin32Error());
                    }
                }
                // An empty file would be sent as a dump.
                if (!written)
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                // dbghelp is Windows only.
                LogUtil.LogError("Writing the dump " + path + " failed: " + ex.Message);
                if (File.Exists(path) && new FileInfo(path).Length == 0)
                {
                    File.Delete(path);
                }
            }
            return written;
        }
    }
}
