/*
 * Collects diagnostics for support and handles the maintenance controls of the settings form.
 * Camera frames arrive through NewImgFrame and are queued in _videoWriterBuffer. Screenrecording
 * drains that queue into Writer until about a minute of video is written, then sets IsStopWrite.
 * The support flow gathers the config file and the recorded .mp4 files into mFiles, builds a
 * report in the shared body field, uploads the files and ends in sendLogEmail. timer_Tick watches
 * IsStopWrite and runs sendemailprogress, which adds log text to body and uploads mFiles. The rest
 * reads log tails through getBtyes, reports memory through WMI, checks for updates and saves
 * several settings toggles.
 */
using AForge.Video.FFMPEG;
using TALRORO.APILibrary;
using TALRORO.Common.Exceptions;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.ENUMS;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Google.GData.Client;
using Google.GData.Extensions;
using Google.YouTube;
using NAudio.Wave;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Resources;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Video.DirectShow;
using Video.DirectShow.Internals;
using static System.ServiceProcess.ServiceController;

namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        private void btnSendEmail_Click(object sender, EventArgs e)
        {

           try {
                enablesenddmp = false;
                mFiles = new List<UploadFileInfo>();
                List<UploadFileInfo> dmpFiles = new List<UploadFileInfo>();
                string selfname = Assembly.GetEntryAssembly().GetName().Name;
                // Dump files are looked for in the entry assembly's folder under the common
                // application data directory. The scan stops at the first .dmp file whose name
                // lacks "Sent". The extension is matched case-insensitively, the "Sent" check
                // case-sensitively.
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + selfname+"\\";
                DirectoryInfo fdir = new DirectoryInfo(dir);
                foreach (FileInfo fileinfo in fdir.GetFiles())
                {
                    if (!fileinfo.Name.Contains("Sent")&&string.Equals(Path.GetExtension(fileinfo.FullName), ".dmp", StringComparison.OrdinalIgnoreCase))
                    {
                        enablesenddmp = true;
                        break;
                    }
                }
                MainForm.CurrentMainForm.FormErrorlog(this); 
                // The gate here is enablesend, not the enablesenddmp flag just computed;
                // enablesenddmp is read later by sendLogEmail.
                if (enablesend == false)
                {
                    return;
                }
                ShowMessage("Get VSS running state...");
                // The rest runs on a thread-pool thread because Screenrecording blocks until the
                // clip is finished. All UI work goes back through mUISync.
                ThreadPool.QueueUserWorkItem((object o) => {  
                    // The state string is the ServiceControllerStatus name, such as "Running". It
                    // stays empty when no service with that name is installed.
                    ServiceController[] services = ServiceController.GetServices();
                    var servicecontroller = services.FirstOrDefault(s => s.ServiceName == "SecCamSystemService");
                    string server_run_state = "";
                    if (servicecontroller != null)
                    {
                        server_run_state = servicecontroller.Status.ToString();
                    }

                    // The config entry is added even when the file is missing. It then has size 0
                    // and a null stream, so mFiles holds at least this one item from here on.
                    UploadFileInfo fileCamerFTPsetting = new UploadFileInfo();
                    fileCamerFTPsetting.CreateTime = DateTime.Now;
                    fileCamerFTPsetting.FileName = "camerFTP.config";
                    fileCamerFTPsetting.FilePath = Path.GetDirectoryName(MainForm.CONFIG_FILE_PATH);
                    fileCamerFTPsetting.Filesize = 0;
                    fileCamerFTPsetting.FileContentCompressed = false;
                    fileCamerFTPsetting.FileStreamReader = null;

                    if (File.Exists(MainForm.CONFIG_FILE_PATH))
                    {
                        FileInfo f = new FileInfo(MainForm.CONFIG_FILE_PATH);
                        fileCamerFTPsetting.CreateTime = f.CreationTime;
                        fileCamerFTPsetting.FileName = f.Name;
                        fileCamerFTPsetting.FilePath = f.DirectoryName;
                        fileCamerFTPsetting.Filesize = f.Length;
                        fileCamerFTPsetting.FileContentCompressed = false;
                        // FileShare.ReadWrite lets the file be read while other code still has it
                        // open for writing. The stream stays open inside the UploadFileInfo for
                        // the upload to read.
                        fileCamerFTPsetting.FileStreamReader = new FileStream(f.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        totalSize += f.Length;
                    }
                    mFiles.Add(fileCamerFTPsetting);

                    // Returns only after the writer task stops. It then appends every .mp4 file
                    // from the data folder to mFiles.
                    Screenrecording();

                    // Replaces whatever body held before. The lines below and sendemailprogress
                    // append to it.
                    body = "Server error or customer error empty!" + Environment.NewLine;

                    body = body + Environment.NewLine + "Server run state: " + server_run_state;

                    body = body + Environment.NewLine + "Client IP address:" + Program.LocalIP +
                        Environment.NewLine + "Server IP address" + Config.Instance.PublicIP + "   Local IP:" + Program.ServerPrivateIP +
                                Environment.NewLine + "to use remote desktop type rdp url in IE browser.";

                    body = body + Environment.NewLine + "Machine name:" + System.Environment.MachineName;
                    // Both memory figures come from separate WMI queries, so each call can take
                    // noticeable time on this worker thread.
                    body = body + Environment.NewLine +"all resources:"+ GetInstalledMemoryMB();
                    body = body + Environment.NewLine +"usage of resources:"+ GetMemoryUsagePercent() + "%";

                    if (mFiles.Count == 0)
                    {
                        APIUtil.Instance.ThreadAPISendEmail(supportemail, subject, body, (r1) =>
                        {

                            mUISync.Execute(() => {

                                HideMessage();
                                this.Close();
                                Close();
                                if (r1.Result && r1.ObjValue)
                                {
                                    AppCode.MessageBoxBingLing.Show(this, AppResource.SendEmailSuccessful);
                                }
                                else
                                {
                                    AppCode.MessageBoxBingLing.Show(this, r1.Description);
                                }
                            });

                        });
                    }
                    else
                    {
                        Action<ProgressInfo> updateProgress = new Action<ProgressInfo>(updateProgressCallback);
                        // The upload target path is taken from the configuration. sendLogEmail
                        // later writes it into the email body.
                        uploadfilepath = Program.Conf.UsernameSelneTor;
                        CancellationTokenSource cts = new CancellationTokenSource();

                        // Both outcomes of the upload lead to sendLogEmail, so the report is
                        // mailed whether the upload succeeded, failed or was cancelled.
                        APIUtil.Instance.ThreadAPIUploadDropbox(uploadfilepath, mFiles, updateProgress, true, (r) => {
                            if (r.Result && !cts.IsCancellationRequested)
                            {
                                sendLogEmail();
                            }
                            else
                            {
                                sendLogEmail();
                            }
                        }, cts.Token);

                    }
                });

            }
            catch (Exception ex)
            {
                // Only errors raised before the work is queued reach this handler. Exceptions
                // inside the thread-pool callback are not caught here.
                HideMessage();
                AppCode.MessageBoxBingLing.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Runs a task that writes queued frames to Writer until IsStopWrite becomes true, and
        /// blocks the caller until that task ends. It then closes the writer and the camera and
        /// adds the .mp4 files from the data folder to mFiles. If IsStopWrite is already true on
        /// entry, the task ends at once and no frames are written.
        /// </summary>
        private void Screenrecording() {
           
            // Captured by the task lambda. It receives a clone of the first frame dequeued, taken
            // under the frame's lock so the bitmap cannot change while it is copied.
            System.Drawing.Bitmap thumbnail = null;

            var writerTask = Task.Factory.StartNew(delegate ()
            {
                while (!IsStopWrite)
                {
                    try
                    {
                        while (_videoWriterBuffer.Count > 0 && !IsStopWrite)
                        {
                            FrameAction fa;
                            if (_videoWriterBuffer.TryDequeue(out fa))
                            {

                                if (thumbnail == null)
                                {
                                    
                                        fa.Frame.LockandExecute(() =>
                                        {
                                            thumbnail = (Bitmap)fa.Frame.Bitmap.Clone();
                                        });

                                }

                                writeVideoFrame(fa, Writer);
                                // videoSeconds is set by writeVideoFrame in whole seconds from the
                                // first frame. For example, a frame 60.4 s after the first gives
                                // 60 and ends the recording.
                                if (videoSeconds >= 60)//a minute video
                                {
                                    IsStopWrite = true;
                                }

                            }
                            if (_videoWriterBuffer.Count == 0)
                            {
                                Thread.Sleep(50);
                            }

                        }

                    }
                    catch (OutOfMemoryException oome)
                    {
                        // An OutOfMemoryException ends the task, and Task.WaitAll then throws it
                        // wrapped in an AggregateException. Any other exception is logged and the
                        // loop continues.
                        throw oome;
                    }
                    catch (Exception ex)
                    {

                        LogUtil.LogError(ex);
                    }
                    // The short sleep keeps the outer loop from spinning while the camera has not
                    // queued a frame yet.
                    if (_videoWriterBuffer.Count == 0)
                    {
                        Thread.Sleep(10);
                    }

                }
            });

            Task[] taskAry = new Task[1];
            taskAry[0] = writerTask;

            Task.WaitAll(taskAry);//任务执行完成

            if (Writer != null)
            {
                // Program.WriterMutex is the same mutex openWriter takes, so closing cannot
                // overlap with opening a writer.
                Program.WriterMutex.WaitOne();
                try
                {
                    Writer.Close();
                    Writer.Dispose();

                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    Program.WriterMutex.ReleaseMutex();
                }
                // Clearing the field lets a later openWriter start a new file.
                Writer = null;
            }

            if (cam != null)
            {
                cam.Stop();
                cam.Dispose();
                cam = null;
            }

            string name = Assembly.GetEntryAssembly().GetName().Name;
            DirectoryInfo fdir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + name);
            foreach (FileInfo fileinfo in fdir.GetFiles())
            {
                string extensionname = Path.GetExtension(fileinfo.FullName);
                // The comparison is case-sensitive, so a file named "clip.MP4" is not added.
                if (".mp4" == extensionname)
                {
                    UploadFileInfo fileCamerFTPsetting = new UploadFileInfo();
                    fileCamerFTPsetting.CreateTime = fileinfo.CreationTime;
                    fileCamerFTPsetting.FileName = fileinfo.Name;
                    fileCamerFTPsetting.FilePath = fileinfo.DirectoryName;
                    fileCamerFTPsetting.Filesize = fileinfo.Length;
                    fileCamerFTPsetting.FileContentCompressed = false;
                    // Each stream is left open for the upload and is owned by its UploadFileInfo
                    // from here on.
                    fileCamerFTPsetting.FileStreamReader = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    totalSize += fileinfo.Length;
                    mFiles.Add(fileCamerFTPsetting);
                }

            }

        }

        //email
        private void sendemailprogress() {


            // The timer is stopped first, so the tick that saw IsStopWrite runs this method only
            // once until the timer is started again.
            timer.Stop();

            // A pending stop request ends the send here. It clears the flags and the collected
            // files instead of uploading them.
            if (stopsendemail) {
                stopsendemail = false;
                IsStopWrite = false;
                mFiles.Clear();
                return;
            }
            string log = LogUtil.GetLogFile(LogPriority.INFO);
            // getBtyes returns only the tail of a large log and returns null on any failure. The
            // null is turned into an empty array so decoding cannot throw.
            byte[] btyes = getBtyes(log);
            if (btyes == null) { btyes = new byte[0]; }
            log = Encoding.UTF8.GetString(btyes);
            if (string.IsNullOrEmpty(log)) { log = "No Information"; }
            if (!string.IsNullOrEmpty(log))
            {
                txtInfoLog.Text = log;
            }
            string errlog = LogUtil.GetLogFile(LogPriority.ERROR);
            btyes = getBtyes(errlog);
            if (btyes == null) { btyes = new byte[0]; }
            errlog = Encoding.UTF8.GetString(btyes);
            if (string.IsNullOrEmpty(errlog)) { errlog = "No Error"; }
            if (!string.IsNullOrEmpty(errlog))
            {
                txtErrorLog.Text = errlog;
            }
            // The text is taken back from the two boxes, so the email holds exactly what the user
            // sees, placeholders included.
            body = body + Environment.NewLine + @"------------------Info log-----------------------------"
                     + Environment.NewLine + txtInfoLog.Text + Environment.NewLine + @"------------------Error log-----------------------------"
                     + Environment.NewLine + txtErrorLog.Text;
            // The monitor logs live in a fixed folder, not the entry assembly's folder. Failures
            // here are logged and the email continues without them.
            string updateInfoDir=Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)+"\\WellaNo\\VSSMonitor\\";
            try
            {
                string updateInfolog = updateInfoDir+ "info.log";
                byte[] updateInfobtyes = getBtyes(updateInfolog);
                if (updateInfobtyes == null) { updateInfobtyes = new byte[0]; }
                string updateInfoText = Encoding.UTF8.GetString(updateInfobtyes);
                if (string.IsNullOrEmpty(updateInfoText)) { updateInfoText = "No Information"; }
                body = body + Environment.NewLine + @"Monitor info:"
                    + Environment.NewLine + updateInfoText;
                string updateInfoerrlog = updateInfoDir + "err.log";
                byte[] updateInfoerruf8 = getBtyes(updateInfoerrlog);
                if (updateInfoerruf8 == null) { updateInfoerruf8 = new byte[0]; }
                string updateInfoerrdata = Encoding.UTF8.GetString(updateInfoerruf8);
                if (string.IsNullOrEmpty(updateInfoerrdata)) { updateInfoerrdata = "No Error"; }
                body = body + Environment.NewLine + @"Monitor error:"
                    + Environment.NewLine + updateInfoerrdata;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
           
            if (mFiles.Count == 0)
            {
                APIUtil.Instance.ThreadAPISendEmail(supportemail, subject, body, (r1) =>
                {

                    mUISync.Execute(() => {

                        this.Close();
                        if (r1.Result && r1.ObjValue)
                        {
                            AppCode.MessageBoxBingLing.Show(this, AppResource.SendEmailSuccessful);
                        }
                        else
                        {
                            AppCode.MessageBoxBingLing.Show(this, r1.Description);
                        }
                    });

                });
            }
            else
            {
                Action<ProgressInfo> updateProgress = new Action<ProgressInfo>(updateProgressCallback);
                uploadfilepath = Program.Conf.UsernameSelneTor;
                CancellationTokenSource cts = new CancellationTokenSource();

                if (mFiles.Count > 1)
                {
                    // Sorts by size in ascending order. For example, sizes 300, 10 and 50 become
                    // 10, 50 and 300.
                    mFiles.Sort(delegate (UploadFileInfo f1, UploadFileInfo f2)
                    {
                        return f1.Filesize.CompareTo(f2.Filesize);
                    });

                }

                APIUtil.Instance.ThreadAPIUploadDropbox(uploadfilepath, mFiles, updateProgress, true, (r) => {
                    if (r.Result && !cts.IsCancellationRequested)
                    {
                        // After a successful first upload with more than one file, the first
                        // (smallest) entry is dropped and the remaining list is uploaded again.
                        // Every branch still ends in sendLogEmail.
                        if (mFiles.Count > 1)
                        {
                            mFiles.Remove(mFiles[0]);

                            APIUtil.Instance.ThreadAPIUploadDropbox(uploadfilepath, mFiles, updateProgress, true, (a) => {
                                if (a.Result && !cts.IsCancellationRequested)
                                {
                                    sendLogEmail();
                                }
                                else
                                {
                                    sendLogEmail();
                                }
                            }, cts.Token);
                        }
                        else {
                            sendLogEmail();
                        }
                    }
                    else
                    {
                        sendLogEmail();
                    }
                }, cts.Token);

                // The progress form gets the same CancellationTokenSource, so cancelling there is
                // seen by the IsCancellationRequested checks in the callbacks.
                MainForm.CurrentMainForm.Progressbar(this, cts);
              
            }
        }
        /// <summary>
        /// Called from upload callbacks on a background thread. Only the body changes and list
        /// cleanup run on that thread; form work is marshalled through mUISync.
        /// </summary>
        private void sendLogEmail() {
            // Prepends the upload location, so the path appears above the report text.
            body = "WellaNoSupport file location: \\WellaNoSupport\\Dev-Support-Software-Log\\VSS\\" + uploadfilepath + Environment.NewLine + body;
            mFiles.Clear();
            // mFiles is null after this until btnSendEmail_Click assigns a new list.
            mFiles = null;
            mUISync.Execute(() => {

                MainForm.CurrentMainForm.form.Close();
                ShowMessage("Sending email...");
            });

            APIUtil.Instance.ThreadAPISendEmail(supportemail, subject, body, (r1) =>
            {

                mUISync.Execute(() => {

                    HideMessage();
                    // The time of the last send is recorded only when a dump file was found at
                    // click time.
                    if (enablesenddmp) {
                        MainForm.CurrentMainForm.lastsendemail = DateTime.Now;
                    }
                    MainForm.CurrentMainForm.form.Close();
                    Close();
                    if (r1.Result && r1.ObjValue)
                    {
                        // The main form is the owner here because this form has just been closed.
                        AppCode.MessageBoxBingLing.Show(MainForm.CurrentMainForm, AppResource.SendEmailSuccessful);
                    }
                    else
                    {
                        AppCode.MessageBoxBingLing.Show(MainForm.CurrentMainForm, r1.Description);
                    }
                });

            });
        }
        /// <summary>
        /// Deletes .mp4 and .dmp files from the entry assembly's data folder, matching the
        /// extension case-sensitively.
        /// </summary>
        private void deletefile() {
            string name = Assembly.GetEntryAssembly().GetName().Name;
            DirectoryInfo fdir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + name);
            foreach (FileInfo fileinfo in fdir.GetFiles())
            {
                string extensionname = Path.GetExtension(fileinfo.FullName);
                if (".mp4" == extensionname || ".dmp" == extensionname)
                {
                    fileinfo.Delete();
                }

            }
        }
        /// <summary>
        /// Runs on the upload thread and only stores the latest progress on the progress form when
        /// one is open.
        /// </summary>
        private void updateProgressCallback(ProgressInfo progressInfo)
        {
            if (MainForm.CurrentMainForm.form != null)
            {
                MainForm.CurrentMainForm.form.progressInfo = progressInfo;
            }
        }
        /// <summary>
        /// Creates and opens a new VideoFileWriter while holding Program.WriterMutex. If Open
        /// throws, the error is logged and the writer object is still returned, not null.
        /// </summary>
        private VideoFileWriter openWriter(string folder, int w, int h)
        {
            try
            {
                Program.WriterMutex.WaitOne();
                Writer = new VideoFileWriter();
                Writer.Open(folder, w, h, true, 4, VideoCodec.MPEG4, 40960000);


            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            finally
            {
                Program.WriterMutex.ReleaseMutex();
            }

            return Writer;

        }
        /// <summary>
        /// The Writer parameter hides the field of the same name, so frames go to whichever writer
        /// the caller passes.
        /// </summary>
        private void writeVideoFrame(FrameAction fa, VideoFileWriter Writer)
        {
            // The first frame's timestamp becomes time zero, so every later frame is written with
            // its offset from it. For example, a frame 2.5 s later is written at 00:00:02.5 and
            // sets videoSeconds to 2.
            if (firstFrameTime == DateTime.MinValue)
            {
                firstFrameTime = fa.Timestamp;
            }
            try
            {
                var framestmp = fa.Timestamp - firstFrameTime;
                videoSeconds = (int)framestmp.TotalSeconds;
                fa.Frame.LockandExecute(()=> {
                    var frame = fa.Frame.Bitmap;
                    if (frame.PixelFormat != System.Drawing.Imaging.PixelFormat.Undefined ||
                        frame.PixelFormat != System.Drawing.Imaging.PixelFormat.DontCare)
                    { 
                        // Locking on the writer keeps two threads from writing frames to it at
                        // once; the frame's own lock is already held here.
                        lock (Writer)
                        {
                            Writer.WriteVideoFrame(frame, framestmp);
            
                        }
                    }
                });                
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Adapts a single-argument frame callback to the event handler, passing a null sender.
        /// </summary>
        private void NewImgFrameProcessed(SafeBitmap safeBitmap)
        {
            NewImgFrame(null, new NewSafeFrameEventArgs(safeBitmap));
        }
        private void NewImgFrame(object sender, NewSafeFrameEventArgs eventArgs)
        {
            var safeBitmap = eventArgs.Frame;

            Bitmap bitMap2 = null;
            // The clone is made under the frame's lock. A null clone means the bitmap could not be
            // copied, and the frame is dropped.
            safeBitmap.LockandExecute(()=> {
                bitMap2 = safeBitmap.Bitmap.MemoryClone();
            });
            if (bitMap2 == null)
                return;
            // The clone is disposed at once. The queue holds the shared SafeBitmap with the
            // arrival time from DateTime.Now, not a copy.
            bitMap2.Dispose();
            _videoWriterBuffer.Enqueue(new FrameAction(safeBitmap, DateTime.Now));
        }

        /// <summary>
        /// Polls for the end of recording. Once the writer task sets IsStopWrite, the form is shown
        /// again and the email step runs.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            try {
                if (IsStopWrite)
                {
                    base.Show();
                    sendemailprogress();
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Percentage of installed memory in use, rounded to two places. For example, 16384 MB
        /// installed with 4096 MB available gives (16384 - 4096) / 16384 * 100 = 75, returned as
        /// "75". If no memory modules are reported, the double division gives NaN rather than
        /// throwing.
        /// </summary>
        public string GetMemoryUsagePercent() {
            return Math.Round(((GetInstalledMemoryMB() - GetAvailableMemoryMB()) / GetInstalledMemoryMB() * 100), 2).ToString();
        }
        public double GetAvailableMemoryMB()
        {
            double usedrAMBytes = 0;
            // Sums the available-bytes counter over every row the query returns. Two divisions by
            // 1024 turn bytes into MB, so 4294967296 bytes give 4096.
            ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_PerfRawData_PerfOS_Memory");
            foreach (ManagementObject wmi_PhysicalMemoryUsage in query.Get())
            {
                usedrAMBytes += Convert.ToDouble(wmi_PhysicalMemoryUsage.GetPropertyValue("Availablebytes"));
            }
            return usedrAMBytes / 1024 / 1024;
        }
        public double GetInstalledMemoryMB()
        {
            double totalrAMBytes = 0;
            // Adds the Capacity of every installed memory module. For example, two 8589934592-byte
            // modules give 16384 MB.
            ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");
            foreach (ManagementObject wmi_PhysicalMemoryUsage in query.Get())
            {
                totalrAMBytes += Convert.ToDouble(wmi_PhysicalMemoryUsage.GetPropertyValue("Capacity"));
            }
            return totalrAMBytes / 1024 / 1024;
        }
        private void btnReload_Click(object sender, EventArgs e)
        {
            loadLog();
        }
        private void loadLog()
        {
            // The flag keeps a second click from starting another load while one is running. It is
            // cleared in the finally block below.
            if (isloadLoging)
            {
                return;
            }
            isloadLoging = true;
            txtErrorLog.Text = "";
            txtInfoLog.Text = "";

            ThreadPool.QueueUserWorkItem((o) =>
            {
                try
                {
                    mUISync.Execute(() =>
                    {
                        txtInfoLog.Text = "Loading...";
                        txtErrorLog.Text = "Loading...";
                    });

                    // The log files are read on the pool thread, and each text box is updated
                    // through mUISync as its text becomes ready.
                    string log = LogUtil.GetLogFile(LogPriority.INFO);
                    byte[] btyes = getBtyes(log);
                    if (btyes == null) { btyes = new byte[0]; }
                    log = Encoding.UTF8.GetString(btyes);
                    if (string.IsNullOrEmpty(log)) { log = "No Information"; }
                    if (!string.IsNullOrEmpty(log))
                    {
                        mUISync.Execute(() =>
                        {
                            txtInfoLog.Text = log;
                        });

                    }

                    string errlog = LogUtil.GetLogFile(LogPriority.ERROR);
                    btyes = getBtyes(errlog);
                    if (btyes == null) { btyes = new byte[0]; }
                    errlog = Encoding.UTF8.GetString(btyes);
                    if (string.IsNullOrEmpty(errlog)) { errlog = "No Error"; }
                    if (!string.IsNullOrEmpty(errlog))
                    {
                        mUISync.Execute(() =>
                        {
                            txtErrorLog.Text = errlog;
                        });
                    }

                    // logLoaded is set only when both logs were read without an exception.
                    logLoaded = true;
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    isloadLoging = false;
                }
            });
        }

        /// <summary>
        /// Returns at most the last 5 MB of a file. When the file is larger, the text starts just
        /// after the first CR LF inside that window, so the first line is whole. The catch turns
        /// any failure, such as a missing or locked file, into null.
        /// </summary>
        private byte[] getBtyes(string filepath)
        {
            Stream output = null;
            try
            {
                output = new FileStream(filepath, FileMode.Open);
                long pos = 0;
                long totallen = output.Length;
                long Bufferlen = 1024 * 1024 * 5; //5M内存最多
                if (totallen > Bufferlen)
                {
                    // For example, an 8 MB file is read from the 3 MB offset onward.
                    pos = totallen - Bufferlen;
                    output.Seek(pos, SeekOrigin.Begin);
                    while (pos < totallen)
                    {
                        int data = output.ReadByte();
                        pos++;

                        //0x0d=>text:回车(CR)  ASCII:13  
                        //0x0a=>text:换行(LF)  ASCII:10
                        if (data == 0x0d)
                        {
                            // A CR followed by anything other than LF consumes both bytes, and the
                            // scan goes on. If no CR LF is found, pos reaches totallen and the
                            // length below becomes -1, so the allocation throws and null is
                            // returned.
                            data = output.ReadByte();
                            pos++;
                            if (data == 0x0a)
                            {
                                break;
                            }
                        }

                    }

                }
                // The array is one byte shorter than what remains after pos. For example, a
                // 10-byte file read from pos 0 gives 9 bytes, and an empty file gives a length of
                // -1 and returns null.
                byte[] resultData = new byte[totallen - pos - 1];
                output.Read(resultData, 0, resultData.Length);
                return resultData;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (output != null)
                {
                    output.Close();
                    output.Dispose();
                }
            }



        }
        private void chbEventLog_CheckedChanged(object sender, EventArgs e)
        {
            // Logging is switched on or off at once, and the choice is stored in the in-memory
            // configuration. Nothing is saved to disk here.
            if (chbEventLog.Checked)
            {
                LogUtil.Start();
                MainForm.Conf.IsEnableLog = true;
            }
            else
            {
                LogUtil.Stop();
                MainForm.Conf.IsEnableLog = false;
            }
        }

        private void linkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // DriveInfo reduces the media directory to its drive root, which is upper-cased for
            // the message. For example, "d:\media" gives "D:\".
            DriveInfo localDrive = new DriveInfo(MainForm.Conf.MediaDirectory);
            var s = label18.Text + labelmore.Text + "\r\n" + string.Format(AppResource.Localwarning, (localDrive.Name).ToUpper());
            AppCode.MessageBoxBingLing.Show(this, s, AppResource.Sys_Warning);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Builds flagged as running in the store skip the update check entirely.
            if (Program.RunningInStore)
                return;

            var vInfo = AutoUpdate.GetServerVersion();
            var tipsMessage = "";
            // An update is offered only when the server's version number is higher than the current
            // one, part by part (1.10 after 1.9), and a download address is present.
            Version server;
            // The current number is parsed with the Version constructor, which throws on a
            // malformed string. The server number uses TryParse and simply offers no update when
            // malformed.
            if (Version.TryParse(vInfo.SerVerNumber, out server) && server > new Version(vInfo.CurrVerNumber) && !string.IsNullOrEmpty(vInfo.SerVerDFUrl))
            {
                tipsMessage = "A new version of VSS software (V{0}) is available. Do you want to upgrade now?";
                if (AppCode.MessageBoxBingLing.Show(this, string.Format(tipsMessage, vInfo.SerVerNumber), "Confirmation"
                    , MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    AutoUpdate.StartUpdate(vInfo, mainForm);
                }
            }
            else
            {
                tipsMessage = "There are no updates available at this time. You are using the latest version of Virtual Security Camera System (ver {0})";
                AppCode.MessageBoxBingLing.Show(this, string.Format(tipsMessage, vInfo.CurrVerNumber));
            }

        }

        private void ckbAutoUpdate_Click(object sender, EventArgs e)
        {
        }

        private void llResetBundledPreConfigured_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            mainForm.ReconfigureBundledCameras(true);
        }

        private void ckbEnableNVRHost_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbEnableNVRHost.Checked)
            {
                // Turning the option on needs confirmation. The helper script runs elevated
                // through the "runas" verb, and this method waits for it to exit before saving the
                // setting.
                if (AppCode.MessageBoxBingLing.Show(this, AppResource.Settings_NVRProprietaryPC, AppResource.Sys_Warning
                       , MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    ShowMessage("Processing...");
                    Process p = new Process();
                    p.StartInfo.UseShellExecute = true;
                    string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    p.StartInfo.FileName = dir + @"\NVRScript\StopAndDisableServices.bat";
                    p.StartInfo.Arguments = "";
                    p.StartInfo.Verb = "runas";
                    // If the elevation prompt is refused, Process.Start throws and the setting is
                    // not saved.
                    p.Start();
                    p.WaitForExit();
                    int ret = p.ExitCode;

                    Program.Conf.NVRProprietaryPC = true;
                    Program.SaveConfig();

                    HideMessage();
                    if (AppCode.MessageBoxBingLing.Show(this, AppResource.Settings_RebootComputer, AppResource.Sys_Information, 
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        Reboot(mainForm);
                    }
                }
                else
                {
                    // Unchecking here raises this handler again, and its else branch also stores
                    // false.
                    ckbEnableNVRHost.Checked = false;
                    Program.Conf.NVRProprietaryPC = false;
                    Program.SaveConfig();
                }
            }
            else
            {
                Program.Conf.NVRProprietaryPC = false;
                Program.SaveConfig();
            }
        }

        private void cbquit_Click(object sender, EventArgs e)
        {

            // Only unchecking needs the password dialog. If that dialog does not return OK, the
            // box is checked again, so the saved value stays true.
            if (cbquit.Checked == false && (new FormQuitSecurePassword().ShowDialog(this) != System.Windows.Forms.DialogResult.OK))
            {
                cbquit.Checked = true;
            }
            Program.Conf.Quitwithpassword = cbquit.Checked;
            Program.SaveConfig();
        }

        private void Service_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate("https://youtu.be/R96OL3zEmeU");
        }

        private void linklbComment_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FormComments commentform = new FormComments(false);
            commentform.ShowDialog();
        }

        private void cbWebrtc_CheckedChanged(object sender, EventArgs e)
        {
            // Turning WebRTC off also clears the call option. Turning it on leaves the call option
            // as it is.
            if (cbWebrtc.Checked == false)
            {
                cbCall.Checked = false;
            }
        }

        private void lkCamera_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FormDeleteCloudCamera formDeletecloudcamera = new FormDeleteCloudCamera("");
            formDeletecloudcamera.ShowDialog();
        }

        /// <summary>
        /// Standard form disposal: designer components are disposed only on an explicit Dispose,
        /// then the base class finishes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
