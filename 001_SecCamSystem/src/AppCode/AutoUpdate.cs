using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TALRORO.APILibrary;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem
{
    /// <summary>
    /// Updating the program: the cloud service names the newest version and its zip package, and
    /// the updater beside the program (AutoUpdate.exe, part 008) downloads it, replaces the
    /// program's files and starts the program again.
    /// </summary>
    public static class AutoUpdate
    {
        public const string UpdaterFileName = "AutoUpdate.exe";

        /// <summary>The version this program runs and the newest one the service offers.</summary>
        public class VersionInfo
        {
            /// <summary>The newest version on the service; null when it could not be asked.</summary>
            public string SerVerNumber;
            /// <summary>The file version of the running program, as the updater reads it.</summary>
            public string CurrVerNumber;
            /// <summary>Where the newest version's zip is; empty when none is offered.</summary>
            public string SerVerDFUrl;
        }

        /// <summary>The program's own file (LorvoTor.exe).</summary>
        private static string ProgramFile
        {
            get { return typeof(AutoUpdate).Assembly.Location; }
        }

        /// <summary>Asks the service (waiting for the answer) for the newest version.</summary>
        public static VersionInfo GetServerVersion()
        {
            VersionInfo info = new VersionInfo();
            info.CurrVerNumber = FileVersionInfo.GetVersionInfo(ProgramFile).FileVersion;
            FuncResult<KeyValuePair<string, string>> r = APIUtil.Instance.SyncAPIGetLatestVersion();
            if (r.Result)
            {
                info.SerVerNumber = r.ObjValue.Key;
                info.SerVerDFUrl = r.ObjValue.Value;
            }
            else
            {
                LogUtil.LogInfo("Update check failed: " + r.Description);
            }
            return info;
        }

        /// <summary>
        /// Starts the updater with its four arguments (program folder, program name, new version,
        /// zip address) and quits the program so that its files can be replaced.
        /// </summary>
        public static void StartUpdate(VersionInfo version, MainForm mainForm)
        {
            string appDir = Path.GetDirectoryName(ProgramFile);
            string arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"",
                appDir, Path.GetFileNameWithoutExtension(ProgramFile), version.SerVerNumber, version.SerVerDFUrl);
            LogUtil.LogInfo("Start updating: " + UpdaterFileName + " " + arguments);
            Process.Start(new ProcessStartInfo(Path.Combine(appDir, UpdaterFileName), arguments) { WorkingDirectory = appDir });
            if (mainForm != null)
            {
                mainForm.QuitApp();
            }
        }
    }
}
