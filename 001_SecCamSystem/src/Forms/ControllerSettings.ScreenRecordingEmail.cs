/*
 * Gathers a support report off the UI thread and then, on the UI thread, offers to add a screen
 * recording before it is sent. The pool work item builds the subject and body from the OS and VSS
 * versions, total CPU and process memory load, and each camera's state. It also attaches the
 * newest unsent crash dump when dumps are enabled. If the user accepts recording, a desktop
 * capture feeds frames through a camera into the video writer, and a second pool thread runs
 * Screenrecording and then starts the send timer. Otherwise sendemailprogress sends the report at
 * once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Microsoft.VisualBasic.Devices;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using ComputerInfo = Microsoft.VisualBasic.Devices.ComputerInfo;
using Timer = System.Windows.Forms.Timer;

using System.ServiceModel;
using System.Drawing.Imaging;


using ServiceSharedInterface;


using System.Web.Services;

using System.ServiceModel.Channels;
using System.Diagnostics.Eventing.Reader;
using TALRORO.WindowsPhoneDataEntities;

using System.Security.Cryptography.X509Certificates;
using Video.DirectShow;
using System.Security.Policy;
using Point = System.Drawing.Point;
using Accord.Vision.Motion;
using System.Windows.Threading;
using static System.Windows.Forms.LinkLabel;

namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        /// <summary>
        /// Thread-pool entry point that names an unnamed pool thread and then runs Screenrecording.
        /// </summary>
        private void jm(object o)
        {
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "Recording Screen Thread ";
            Screenrecording();
        }
        private void sendemail()
        {
            // Candidate dumps are gathered here, and at most one of them is moved into mFiles.
            List<UploadFileInfo> dmpFiles = new List<UploadFileInfo>();
            ThreadPool.QueueUserWorkItem((o) =>
            {
                // Set first, on the pool thread, so that sending is turned off while the report is
                // being built.
                enablesend = false;
                supportemail = DictUtil.GetValue("supportemail");
                if (string.IsNullOrEmpty(supportemail))
                {
                    // Used when the supportemail setting is missing or empty.
                    supportemail = "support@vss-support.example";
                }
                subject = "Virtual Security System Event Log  --" + WellaNoSystem.Instance.Customer.Username;
                ComputerInfo myComputerInfo = new ComputerInfo();

                Process procgl = Process.GetCurrentProcess();
                PerformanceCounter pcpu = new PerformanceCounter("Process", "% Processor Time", procgl.ProcessName);
                
                ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");

                // The WMI processor rows include one per core plus a "_Total" row, and only the
                // "_Total" usage is kept below.
                ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_PerfFormattedData_PerfOS_Processor");
                var cpuinfo =
                    from mo in mos.Get().Cast<ManagementObject>()
                    select new
                    {
                        Name = mo["Name"],
                        Usage = mo["PercentProcessorTime"],
                    };
                var queryResults =
                    from x in cpuinfo.ToList()
                    where x.Name.ToString() == "_Total"
                    select x.Usage;
                // Memory is the process's virtual size as a whole-number share of the machine's
                // total virtual memory, with integer division. For example, 2 GB out of 8 GB gives
                // 200 / 8 = 25%. If the "_Total" row is missing, the CPU value prints empty.
                string info = "System version: " + Environment.OSVersion.Version?.ToString() + Environment.NewLine
                              + "VSS version: " + Program.GetVersion() + Environment.NewLine
                              + "CPU: " + queryResults.SingleOrDefault() + "%" + Environment.NewLine
                              + "Memory: " + ((ulong)(procgl.VirtualMemorySize64 * 100) / myComputerInfo.TotalVirtualMemory) + "%" + Environment.NewLine
                              + "isStore=" + Program.RunningInStore + Environment.NewLine
                              + "serviceMode=" + Program.RunningInService;
                string camstatus = "";
                // Gives one line per camera window in the main form's panel. It casts every
                // control there to CameraWindow.
                foreach (CameraWindow item in mainForm._pnlCameras.Controls)
                {
                    camstatus += item.Camobject.name + ". is recording: " + item.IsRecording + ". Last upload time: " + item.lastUploadTime + ". URL: " + item.Camobject.settings.videosourcestring + Environment.NewLine;
                }
                // errormes comes first, so the captured error text leads the body.
                body = errormes + Environment.NewLine + info + Environment.NewLine + camstatus + Environment.NewLine + "This is the event log of " + WellaNoSystem.Instance.Customer.Username;
                if (enablesenddmp == true)
                {
                    DirectoryInfo fdir = new DirectoryInfo(Program.AppDir);
                    foreach (FileInfo file in fdir.GetFiles())
                    {
                        // Skips any file whose name contains "Sent". The extension check ignores
                        // case, so ".DMP" also matches.
                        if (!file.Name.Contains("Sent") && string.Equals(Path.GetExtension(file.FullName), ".dmp", StringComparison.OrdinalIgnoreCase))
                        {
                            UploadFileInfo md = new UploadFileInfo();
                            md.CreateTime = file.CreationTime;
                            md.FileName = file.Name;
                            md.FilePath = file.DirectoryName;
                            md.Filesize = file.Length;
                            md.FileContentCompressed = false;
                            // The file is opened with FileShare.ReadWrite so that a dump still
                            // held open by another writer can be read.
                            md.FileStreamReader = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            totalSize += file.Length;
                            dmpFiles.Add(md);
                        }
                    }
                }
                if (dmpFiles.Count > 0)
                {
                    // Sorts newest first. With dumps created at 10:00, 11:00 and 09:00, the 11:00
                    // one lands at index 0 and is the only one attached.
                    dmpFiles.Sort((UploadFileInfo f1, UploadFileInfo f2) => { return f2.CreateTime.CompareTo(f1.CreateTime); });
                    mFiles.Add(dmpFiles[0]);
                    dmpFiles.Clear();
                }
                // Runs on the UI thread because it shows a dialog, hides this form and creates
                // controls.
                mUISync.Execute(() =>
                {
                    HideMessage();
                    string message = "To report the detailed problem, VSS can record a short video of your screen. " +
                      "Do you want to record and send the video to SelneTor support? " +
                      "If Yes, it will start recording your screen.";
                    if (MessageBoxGalriTra.Show(this, message, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Records only the first screen in Screen.AllScreens, at the size
                        // Screeninfo reports for that device.
                        Screen s = Screen.AllScreens[0];
                        int screenwidth = Screeninfo.getscreenwidth(s.DeviceName);
                        int screenheight = Screeninfo.getscreenheight(s.DeviceName);
                        Rectangle empty = Rectangle.Empty;
                        DesktopStream desktopStream = new DesktopStream(0, empty, screenwidth, screenheight, false);
                        desktopStream.FrameInterval = 10;
                        // The clip is named by the current time to the second, so two recordings
                        // started in the same second share a path.
                        string localrecordpath = dir + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".mp4";

                        MainForm.CreatFileFolder(localrecordpath);
                        Writer = openWriter(localrecordpath, screenwidth, screenheight);
                        // If the writer cannot be opened, the callback ends here, and neither a
                        // recording nor a send is started from this path.
                        if (Writer == null)
                        { return; }
                        // empty the action queue just in case there are old buffer left in the queue
                        if (_videoWriterBuffer.Count > 0)
                            ConcurrentQueueUtil.ClearQueue(_videoWriterBuffer);
                        objectsCamera obj = MainForm.NewCameraObject();
                        cam = new Camera(desktopStream, null);
                        cam.CameraControl = new CameraWindow(obj, false);
                        // Each captured desktop frame goes to NewImgFrameProcessed, which feeds
                        // the writer.
                        cam.NewFrame += NewImgFrameProcessed;
                        cam.Start();
                        IsStopWrite = false;
                        firstFrameTime = DateTime.MinValue;

                        // This form is hidden so that it does not appear in the recording. The
                        // ScreenRecording dialog stays visible and is given this form as its
                        // argument.
                        this.Hide();
                        ScreenRecording tempdialog = new ScreenRecording(this);
                        tempdialog.Show();
                        // The timer that sends the report starts once the recording thread has closed the
                        // clip and listed it.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(o2 => { if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "Recording Screen Thread "; Screenrecording(); mUISync.Execute(() => timer.Start()); }));


                    }
                    else
                    {
                        // Declining the recording sends the report straight away with only the
                        // gathered text and any dump.
                        sendemailprogress();
                    }
                });
            });

        }
    }
}
