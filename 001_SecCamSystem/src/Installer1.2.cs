/*
 * Windows Installer custom action that registers an event log source and log, and stops two
 * running processes before install or uninstall. After install it deletes a fixed set of media
 * library DLLs from the install directory, and after uninstall it removes that whole directory.
 * The directory is computed once in the constructor and is shared by both after-steps.
 */
using TALRORO.Common.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SecCamSystem
{
    [RunInstaller(true)]
    public class Installer1 : System.Configuration.Install.Installer
    {
        private IContainer components;
        /// <summary>
        /// Added to Installers in the constructor, so the event log source and log are created and
        /// removed with the product.
        /// </summary>
        EventLogInstaller log = new EventLogInstaller();
        private string path = "";
        /// <summary>
        /// The constructor overwrites this value with Program.AssemName.
        /// </summary>
        private string processname = "LorvoTor";

        public Installer1()
        {
            InitializeComponent();
            processname = Program.AssemName;
            log.Source = "SelneTor Virtual Security System Source";
            log.Log = "SelneTor Virtual Security System Log";
            this.Installers.Add(log);
            path = Assembly.GetExecutingAssembly().Location;
            // Keeps only the assembly's directory by cutting everything from the last backslash,
            // so a location ending in "\Bin\Setup.dll" becomes one ending in "\Bin".
            path = path.Substring(0, path.LastIndexOf('\\'));
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            // Both processes are killed before the base install runs, so they do not hold
            // installed files open.
            ProcessUtil.KillProcess("VSSMonitor");
            ProcessUtil.KillProcess(processname);
            base.OnBeforeInstall(savedState);
        }

        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            ProcessUtil.KillProcess("VSSMonitor");
            ProcessUtil.KillProcess(processname);
            base.OnBeforeUninstall(savedState);
        }
        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);

            List<string> keepInstallFileList = new List<string>();
            keepInstallFileList.Add("avcodec-53.dll");
            keepInstallFileList.Add("avdevice-53.dll");
            keepInstallFileList.Add("avfilter-2.dll");
            keepInstallFileList.Add("avformat-53.dll");
            keepInstallFileList.Add("avutil-51.dll");
            keepInstallFileList.Add("swresample-0.dll");
            keepInstallFileList.Add("swscale-2.dll");

            // Each listed library file is deleted from the install directory after the base
            // install has finished.
            foreach (string fileName in keepInstallFileList)
            {
                FileSystemUtil.DeleteFile(Path.Combine(path, fileName));
            }

            return;
        }

        protected override void OnAfterUninstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);

            try {
                // Recursive delete of the whole install directory; any failure is swallowed so the
                // uninstall still completes.
                System.IO.Directory.Delete(path, true);
            } catch {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
