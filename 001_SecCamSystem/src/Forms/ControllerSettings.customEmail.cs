/*
 * Builds a diagnostic report for support and, if the user agrees, records the screen first. System
 * figures come from WMI, a performance counter and the current process, and each camera window on
 * the main form adds a status line. When enablesenddmp is set, the newest unsent crash dump is
 * queued in mFiles. On the UI thread the user then either starts a capture, written by a pooled
 * Screenrecording call and an Encode task, or goes straight to sendemailprogress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Management;
using System.Drawing;
using SecCamSystem.AppCode;
using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using SecCamSystem.Controls;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.Common.Service;
using TALRORO.Common.Util;
using TALRORO.Common;

namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        void Sendemail()
            {
                enablesend = false;
                supportemail = DictUtil.GetValue("supportemail");
                // If the dictionary has no supportemail entry, the fixed fallback address is used.
                if (string.IsNullOrEmpty(supportemail))
                {
                    supportemail = "support@vss-support.example";
                }
                subject = "Virtual Security System Event Log  --" + DriveHQSystem.Instance.Customer.Username;
                var ci = new Microsoft.VisualBasic.Devices.ComputerInfo();
                var currentprocess = Process.GetCurrentProcess();
                var pcounter = new PerformanceCounter("Process", "% Processor Time", currentprocess.ProcessName);

                var info = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");

                ManagementObjectSearcher query4 = new ManagementObjectSearcher("select * from Win32_PerfFormattedData_PerfOS_Processor");
                // The WMI query returns one row per processor plus an aggregate row named
                // "_Total", and only that row's PercentProcessorTime is kept.
                var finalCpuCounters =
                    query4.Get()
                        .Cast<ManagementObject>()
                        .Select(mo => new
                        {
                            Name = mo["Name"],
                            Usage = mo["PercentProcessorTime"]


                        }
                        )
                        .ToList()
                        .Where(x => x.Name.ToString() == "_Total")
                        .Select(x => x.Usage);

                // SingleOrDefault gives null when no "_Total" row exists, which prints as an empty
                // CPU value, and it throws if there is more than one. Memory is the process's
                // virtual size times 100, divided by total virtual memory so integer division
                // keeps a percentage: 2 GB of 8 GB gives 200/8 = 25.
                var systeminfo = "System version: " + Environment.OSVersion.Version?.ToString() + Environment.NewLine +
                        "VSS version: " + Program.GetVersion() + Environment.NewLine +
                        "CPU: " + finalCpuCounters.SingleOrDefault() + "%" + Environment.NewLine +
                        "Memory: " + ((ulong)(currentprocess.VirtualMemorySize64 * 100) / ci.TotalVirtualMemory).ToString() + "%" + Environment.NewLine +
                        "isStore=" + Program.RunningInStore.ToString() + Environment.NewLine +
                        "serviceMode=" + Program.RunningInService.ToString();

                var content = "";
                // The foreach casts each control in _pnlCameras to CameraWindow, so the panel is
                // expected to hold only camera windows.
                foreach (CameraWindow cameraWindow in mainForm._pnlCameras.Controls)
                {
                    content += cameraWindow.Camobject.name + ". is recording: " + cameraWindow.IsRecording + ". Last upload time: " + cameraWindow.lastUploadTime + ". URL: "
                        + cameraWindow.Camobject.settings.videosourcestring+ Environment.NewLine;
                }
                body = errormes + Environment.NewLine + systeminfo + Environment.NewLine + content + Environment.NewLine
                    + "This is the event log of " + DriveHQSystem.Instance.Customer.Username;
            getLogFiles();
                if (enablesenddmp)
                {
                    


                DirectoryInfo fdir = new DirectoryInfo(dir);
                FileInfo[] fi = fdir.GetFiles();

                //send dmp file first
                List<UploadFileInfo> dmpFiles = new List<UploadFileInfo>();
                // Files whose name contains "Sent" are skipped, and only .dmp files in any letter
                // case are collected. Each gets an open read stream, and FileShare.ReadWrite lets
                // the file open while another writer still holds it.
                foreach (FileInfo f in fi)
                {
                    if (f.Name.Contains("Sent"))
                    {
                        continue;
                    }
                    if (string.Equals(Path.GetExtension(f.FullName), ".dmp", StringComparison.OrdinalIgnoreCase))
                    {
                        UploadFileInfo uInfo = new UploadFileInfo();
                        uInfo.CreateTime = f.CreationTime;
                        uInfo.FileName = f.Name;
                        uInfo.FilePath = f.DirectoryName;
                        uInfo.Filesize = f.Length;
                        uInfo.FileContentCompressed = false;
                        uInfo.FileStreamReader = new FileStream(f.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        totalSize += f.Length;
                        dmpFiles.Add(uInfo);
                    }
                }

                if (dmpFiles.Count > 0)
                {
                    // Comparing f2 to f1 sorts newest first, which puts the latest dump at index
                    // 0. Only that one is queued in mFiles, and the list is then cleared.
                    dmpFiles.Sort((f1, f2) =>
                        f2.CreateTime.CompareTo(f1.CreateTime));

                    {
                        mFiles.Add(dmpFiles[0]);
                    }
                    dmpFiles.Clear();

                }


                }


                mUISync.Execute(() =>
                {
                    HideMessage();
                    var msg = "To report the detailed problem, VSS can record a short video of your screen. Do you want to record and send the video to SelneTor support? If Yes, it will start recording your screen.";
                    if (MessageBoxBingLing.Show(this, msg, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Only the first entry of Screen.AllScreens is captured. Its size comes
                        // from Screeninfo by device name, and an empty region is passed to
                        // DesktopStream.
                        var screen = Screen.AllScreens[0];
                        int width = Screeninfo.getscreenwidth(screen.DeviceName);
                        int height = Screeninfo.getscreenheight(screen.DeviceName);
                        Rectangle region = Rectangle.Empty;
                        var desktopStream = new DesktopStream(0, region, width, height,false);
                        desktopStream.FrameInterval = 10;

                        // The clip goes into dir, named by the current local time to the second
                        // with an .mp4 extension. CreatFileFolder is called on the path before the
                        // writer opens it.
                        var path = dir + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".mp4";
                        MainForm.CreatFileFolder(path);
                        Writer = openWriter(path, width, height);
                        // If openWriter returns null, setup stops here: nothing is started, the
                        // form stays visible and no timer is scheduled.
                        if (Writer == null) { return; }

                        // Any frames still queued in _videoWriterBuffer are dropped, so the new
                        // recording does not start with them.
                        if (_videoWriterBuffer.Count > 0)
                        {
                            ConcurrentQueueUtil.ClearQueue(_videoWriterBuffer);
                        }

                        objectsCamera obj = MainForm.NewCameraObject();
                        // The desktop stream is wrapped in a Camera with a fresh camera object, so
                        // NewImgFrameProcessed receives each captured frame.
                        cam = new Camera(desktopStream, null);
                        cam.CameraControl = new CameraWindow(obj, false);

                        cam.NewFrame += NewImgFrameProcessed;
                        cam.Start();
                        // IsStopWrite and firstFrameTime are reset before capture, then this form
                        // hides and the ScreenRecording window takes its place.
                        IsStopWrite = false;
                        firstFrameTime = DateTime.MinValue;

                        this.Hide();

                        ScreenRecording screenrecording = new ScreenRecording(this);
                        screenrecording.Show();
                        // Screenrecording blocks a pool thread instead of the UI thread and uses
                        // the same naming guard as StartScreenRecordingThread.
                        ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                        {
                            if (Thread.CurrentThread.Name == null)
                                Thread.CurrentThread.Name = "Recording Screen Thread ";
                            Screenrecording();
                            // The timer that sends the report starts once the clip is closed and listed.
                            mUISync.Execute(() => timer.Start());
                        }));
                        _worker = new Task(Encode);
                        _worker.Start();

                    }
                    else
                    {
                        
                        // When the user declines, sendemailprogress runs with no screen clip
                        // prepared.
                        sendemailprogress();
                    }
                });
            }
        }
    }
