/*
 * Runs as the setup installer. It registers an event log source and log. Before install or
 * uninstall it stops the VSSMonitor process and the process named after the assembly. After
 * install it removes a fixed list of DLLs from the install folder, and after uninstall it deletes
 * that folder. The folder is worked out once in the constructor from the executing assembly's
 * location.
 */
using TALRORO.Common.Util;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SecCamSystem
{
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private IContainer components;
        private string processname = "LorvoTor";
        private string path = "";
        private EventLogInstaller log = new EventLogInstaller();
        public Installer1()
        {
            InitializeComponent();
            // Replaces the field's initial value, so the process stopped during setup is the one
            // named by Program.AssemName.
            processname = Program.AssemName;
            log.Source = "SelneTor Virtual Security System Source";
            log.Log = "SelneTor Virtual Security System Log";
            // Adding the log installer to Installers makes the event source and log part of this
            // install and uninstall.
            this.Installers.Add(log);
            path = Assembly.GetExecutingAssembly().Location;
            // Keeps only the directory part of the path, so C:\App\x.exe becomes C:\App.
            path = path.Substring(0, path.LastIndexOf('\\'));
        }
        protected override void OnBeforeInstall(IDictionary savedState)
        {
            // The processes are stopped before the base install step runs.
            ProcessUtil.KillProcess("VSSMonitor");
            ProcessUtil.KillProcess(processname);
            base.OnBeforeInstall(savedState);
        }
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            ProcessUtil.KillProcess("VSSMonitor");
            ProcessUtil.KillProcess(processname);
            base.OnBeforeUninstall(savedState);
        }
        protected override void OnAfterInstall(IDictionary savedState)
        {
            // The base install finishes before the DLLs are deleted.
            base.OnAfterInstall(savedState);
            List<string> rmDllNames = new List<string> {
                "avcodec-53.dll", "avdevice-53.dll", "avfilter-2.dll", "avformat-53.dll", "avutil-51.dll", "swresample-0.dll", "swscale-2.dll"
            };
            foreach (string dllName in rmDllNames)
                FileSystemUtil.DeleteFile(Path.Combine(path, dllName));
        }
        protected override void OnAfterUninstall(IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);
            // Deletes the folder recursively, and any failure is swallowed so the uninstall still
            // completes.
            try { Directory.Delete(path, true); } catch { }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
