using System;
using System.Diagnostics;
using System.IO;

namespace TALRORO.Common.Util
{
    public static class ProcessUtil
    {
        /// <summary>Kills every process with this name (not this process) and waits for each to end.</summary>
        public static void KillProcess(string processName)
        {
            int self = Process.GetCurrentProcess().Id;
            foreach (Process p in Process.GetProcessesByName(processName))
            {
                try
                {
                    if (p.Id == self)
                        continue;
                    p.Kill();
                    p.WaitForExit(5000);
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>Starts &lt;name&gt;.exe from this program's folder; a helper that is not there is logged.</summary>
        public static void StartProcessFromStartupPath(string processName)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, processName + ".exe");
            ProcessStartInfo psi = new ProcessStartInfo(file);
            psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            psi.UseShellExecute = false;
            try
            {
                Process.Start(psi);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
