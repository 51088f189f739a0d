/*
 * Runs the built VSSMonitor under mono in a fresh temp folder that holds its shared library and a
 * shell script named LorvoTor.exe. The test waits up to 45 s for the script's mark file and checks
 * that it appeared only after more than 25 s.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.VSSMonitorTests
{
    public class VSSMonitorTests
    {
        // VSSMonitor.exe runs from a folder of its own whose LorvoTor.exe is a script that leaves a
        // mark; with no LorvoTor process it restarts that file after three 10 s checks.
        [Fact]
        public void RestartsAMissingLorvoTorFromItsOwnFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vssmonitor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = typeof(VSSMonitor.FormMain).Assembly.Location;
            File.Copy(exe, Path.Combine(dir, "VSSMonitor.exe"));
            File.Copy(typeof(TALRORO.Common.Util.LogUtil).Assembly.Location, Path.Combine(dir, "TALRORO.Common.dll"));
            string mark = Path.Combine(dir, "started.txt");
            // When run, the script writes the mark file. The chmod below makes it executable so it
            // can be started like a program.
            File.WriteAllText(Path.Combine(dir, "LorvoTor.exe"), "#!/bin/sh\necho started > '" + mark + "'\n");
            Process.Start("chmod", "+x '" + Path.Combine(dir, "LorvoTor.exe") + "'").WaitForExit();

            // The working directory is the temp folder, so the monitor runs from the copy next to
            // the script.
            Process monitor = Process.Start(new ProcessStartInfo("mono", "VSSMonitor.exe") { WorkingDirectory = dir, UseShellExecute = false });
            try
            {
                var watch = Stopwatch.StartNew();
                // The wait also ends early if the monitor exits, so a crash fails fast instead of
                // waiting out the 45 s.
                while (!File.Exists(mark) && watch.Elapsed.TotalSeconds < 45 && !monitor.HasExited)
                    System.Threading.Thread.Sleep(500);
                Assert.True(File.Exists(mark), "LorvoTor.exe was not restarted");
                // Three 10 s checks come to 30 s. The 25 s lower bound leaves room for timing
                // slack while still catching an immediate restart.
                Assert.True(watch.Elapsed.TotalSeconds > 25, "restarted before three checks");
            }
            finally
            {
                // The monitor is killed before the folder it runs from is deleted.
                if (!monitor.HasExited) monitor.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
