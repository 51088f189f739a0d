/*
 * Handles the settings form's log and support controls: subscription links, viewing, copying,
 * clearing and reloading the event logs, and toggles for logging, live viewing, calls, remote
 * control and quitting with a password. To send a support report, btnSendEmail_Click builds the
 * upload list in mFiles from the camera account file, the log files (getLogFiles) and the .mp4
 * recordings (Screenrecording). Screenrecording first drains frames that NewImgFrame queues into
 * _videoWriterBuffer. It then builds body, uploads the files and hands off to sendLogEmail, which
 * sends the email and closes the forms. A second path starts from timer_Tick once IsStopWrite is
 * set: sendemailprogress appends the monitor logs, and startSendEmail and sendingEmail upload the
 * files one at a time before the same sendLogEmail. mFiles, body, totalSize, IsStopWrite, Writer,
 * firstFrameTime and videoSeconds are shared across these steps.
 */
#region using directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Accord.Vision.Motion;
using AForge.Imaging.Filters;
using AForge.Vision.Motion;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using TALRORO.WindowsPhoneDataEntities.MOD;
using AForge.Video.FFMPEG;
using Newtonsoft.Json;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;
using Video.DirectShow.Internals;
using Timer = System.Windows.Forms.Timer;
using System.Diagnostics;
#endregion

namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        /// <summary>
        /// Does nothing when no camera account is loaded. Only a user type containing "free" in any
        /// letter case, with Program.OpenUpdateInAppLogical set, gets the in-app upgrade. Every
        /// other loaded account, paid or not, is sent to the same subscribe page.
        /// </summary>
        private void btnCloudSubScribe_Click(object sender, EventArgs e)
        {
            AccountBalance4Camera mAccount = StaticViewModels.VMCameraAccount.CameraAccount;
            if (mAccount != null)
            {
                // This is an exact, case-sensitive match, so "paid user" falls through to the
                // later tests.
                if (mAccount.UserType == "Paid User")
                {
                    BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());
                }
                else if(mAccount.UserType.ToLower().Contains("free") && Program.OpenUpdateInAppLogical)
                {
                    MainForm.CurrentMainForm.toUpgrade(null);
                }
                else
                {
                    BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());
                }
            }
        }

        private void btnLocalSubScribe_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetLocalSubscribeUrl());
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            // The second button (No) is the default, so pressing Enter cancels the deletion.
            if (MessageBoxGalriTra.Show(this, AppResource.AreyousureDeletelogfile , "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    string logfilepath = "";
                    // Tab index 0 is the information log; any other tab index means the error log.
                    // The text box is emptied before the delete, so if the delete throws, the box
                    // stays empty and the exception message is shown.
                    if (tabEventLog.SelectedIndex == 0)
                    {
                        txtInfoLog.Text = "";
                        logfilepath = LogUtil.GetLogFile((int) enuLogType.Information);
                    }
                    else
                    {
                        txtErrorLog.Text = "";
                        logfilepath = LogUtil.GetLogFile((int) enuLogType.Error);
                    }
                    FileOperations.Delete(logfilepath);
                }
                catch (Exception ex)
                {
                    MessageBoxGalriTra.Show(this, ex.Message);
                }
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (tabEventLog.SelectedIndex == 0)
            {
                // Clipboard.SetText throws on a null or empty string, hence the check before
                // copying.
                if (!string.IsNullOrEmpty(txtInfoLog.Text)) Clipboard.SetText(txtInfoLog.Text);
            }
            else
            {
                if (!string.IsNullOrEmpty(txtErrorLog.Text)) Clipboard.SetText(txtErrorLog.Text);
            }
        }

        /// <summary>
        /// Sends the event log to support: the program's settings file, its logs and any screen
        /// recording are uploaded to the support drop box, then support gets an email with the
        /// user's description and the service state.
        /// </summary>
        private void btnSendEmail_Click(object sender, EventArgs e)
        {

           try {
                // Reset on each send. It turns true when the data folder holds any .dmp file whose
                // name doesn't contain "Sent" (case-sensitive). sendLogEmail uses it to decide
                // whether to stamp lastsendemail.
                enablesenddmp = false;
                mFiles = new List<UploadFileInfo>();
                List<UploadFileInfo> dmpFiles = new List<UploadFileInfo>();
                string selfname = Assembly.GetEntryAssembly().GetName().Name;
                // The application data folder is named after the entry assembly. getLogFiles,
                // Screenrecording and btLocalFile_Click use the same folder.
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + selfname+"\\";
                DirectoryInfo fdir = new DirectoryInfo(dir);
                foreach (FileInfo fileinfo in fdir.GetFiles())
                {
                    // The extension test ignores case, so "crash.DMP" counts, while
                    // "crash_Sent.dmp" is skipped by the name test.
                    if (!fileinfo.Name.Contains("Sent")&&string.Equals(Path.GetExtension(fileinfo.FullName), ".dmp", StringComparison.OrdinalIgnoreCase))
                    {
                        enablesenddmp = true;
                        break;
                    }
                }
                MainForm.CurrentMainForm.FormErrorlog(this); 
                // Whatever the preceding call leaves in enablesend decides the rest: when it is
                // false, no work is queued and nothing is sent.
                if (enablesend == false)
                {
                    return;
                }
                // This status message stays up until a completion callback calls HideMessage.
                ShowMessage("Get VSS running state...");
                // Everything below runs on a thread-pool thread, so touching a control has to go
                // through mUISync.Execute. The surrounding try/catch only covers the synchronous
                // part above.
                ThreadPool.QueueUserWorkItem((object o) => {  
                    // Recipient and subject as sendemail() sets them.
                    supportemail = DictUtil.GetValue("supportemail");
                    if (string.IsNullOrEmpty(supportemail))
                    {
                        supportemail = "support@vss-support.example";
                    }
                    subject = "Virtual Security System Event Log  --" + WellaNoSystem.Instance.Customer.Username;
                    // server_run_state stays an empty string when no service with this name is
                    // installed.
                    ServiceController[] services = ServiceController.GetServices();
                    var servicecontroller = services.FirstOrDefault(s => s.ServiceName == "LorvoTorSvr");
                    string server_run_state = "";
                    if (servicecontroller != null)
                    {
                        server_run_state = servicecontroller.Status.ToString();
                    }

                    // The camera account entry is added even if its file is missing. It then
                    // carries a zero size and a null stream, and its folder comes from the
                    // configured path.
                    UploadFileInfo fileCamerFTPsetting = new UploadFileInfo();
                    fileCamerFTPsetting.CreateTime = DateTime.Now;
                    fileCamerFTPsetting.FileName = "camerFTP.config";
                    fileCamerFTPsetting.FilePath = Path.GetDirectoryName(Program.GetCameraAccountXMLPath(Program.XML_CONFPATH));
                    fileCamerFTPsetting.Filesize = 0;
                    fileCamerFTPsetting.FileContentCompressed = false;
                    fileCamerFTPsetting.FileStreamReader = null;

                    // The file's real metadata and an open read stream replace the defaults.
                    // FileShare.ReadWrite lets the file be read while another handle still has it
                    // open for writing.
                    if (File.Exists(Program.GetCameraAccountXMLPath(Program.XML_CONFPATH)))
                    {
                        FileInfo f = new FileInfo(Program.GetCameraAccountXMLPath(Program.XML_CONFPATH));
                        fileCamerFTPsetting.CreateTime = f.CreationTime;
                        fileCamerFTPsetting.FileName = f.Name;
                        fileCamerFTPsetting.FilePath = f.DirectoryName;
                        fileCamerFTPsetting.Filesize = f.Length;
                        fileCamerFTPsetting.FileContentCompressed = false;
                        fileCamerFTPsetting.FileStreamReader = new FileStream(f.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // totalSize grows across every added file and isn't reset in this handler.
                        totalSize += f.Length;
                    }
                    mFiles.Add(fileCamerFTPsetting);
                    getLogFiles();

                    // This blocks the worker until the capture loop stops, then appends every .mp4
                    // in the data folder to mFiles.
                    Screenrecording();

                    // Each send starts a fresh body with the user's description. sendemailprogress
                    // appends the logs, and sendLogEmail prepends the upload location.
                    body = (string.IsNullOrEmpty(errormes) ? "Server error or customer error empty!" : errormes) + Environment.NewLine;

                    body = body + Environment.NewLine + "Server run state: " + server_run_state;

                    body = body + Environment.NewLine + "Machine name:" + System.Environment.MachineName;
                    // Installed memory is a double in MiB, written with default formatting, for
                    // example "16384".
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
                                    MessageBoxGalriTra.Show(this, AppResource.SendEmailSuccessful);
                                }
                                else
                                {
                                    MessageBoxGalriTra.Show(this, r1.Description);
                                }
                            });

                        });
                    }
                    else
                    {
                        Action<ProgressInfo> updateProgress = new Action<ProgressInfo>(updateProgressCallback);
                        // The same upload folder name is later written into the email body by
                        // sendLogEmail.
                        uploadfilepath = Program.Conf.UsernameSelneTor;
                        CancellationTokenSource cts = new CancellationTokenSource();
                        // The progress window that sendLogEmail closes; cancelling it stops the upload.
                        mUISync.Execute(() => MainForm.CurrentMainForm.Progressbar(this, cts));

                        APIUtil.Instance.ThreadAPIUploadDropbox(uploadfilepath, mFiles, updateProgress, true, (r) => {
                            // The email goes out whether the upload succeeded, failed or was
                            // cancelled. Only the upload's content differs.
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
                HideMessage();
                MessageBoxGalriTra.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Runs the frame-writing loop on one task and waits for it synchronously, then closes the
        /// writer and camera and collects the recordings. The loop ends once IsStopWrite is set,
        /// either from outside or when writeVideoFrame reports at least 60 seconds between the
        /// first and the latest frame timestamps. If IsStopWrite is already true on entry, no
        /// frames are written and the method goes straight to cleanup.
        /// </summary>
        private void Screenrecording()
        {
            Bitmap thumbnail = null;
            Task.WaitAll(Task.Factory.StartNew(() =>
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
                                // Only the first dequeued frame is cloned into thumbnail. The
                                // clone happens under the frame's own lock so the bitmap can't
                                // change during the copy.
                                if (thumbnail == null)
                                {
                                    fa.Frame.LockandExecute(() =>
                                    {
                                        thumbnail = (Bitmap)fa.Frame.Bitmap.Clone();
                                    });
                                }
                                writeVideoFrame(fa, Writer);
                                if (videoSeconds >= 60)
                                {
                                    IsStopWrite = true;
                                }
                            }
                            // The 50 ms pause when the queue runs dry stops the inner loop from
                            // spinning while waiting for NewImgFrame to enqueue more frames.
                            if (_videoWriterBuffer.Count == 0) Thread.Sleep(50);
                        }
                    }
                    catch (OutOfMemoryException ome)
                    {
                        throw ome;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are logged and the outer loop keeps polling until
                        // IsStopWrite is set.
                        LogUtil.LogError(ex);
                    }
                    if (_videoWriterBuffer.Count == 0) Thread.Sleep(10);
                }
            }));
            if (Writer != null)
            {
                // openWriter takes the same mutex, so the writer is never closed while it is being
                // opened.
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
                Writer = null;
            }
            // Stopping and releasing the camera here ends the frame source that feeds
            // _videoWriterBuffer.
            if (cam != null)
            {
                cam.Stop();
                cam.Dispose();
                cam = null;
            }
            string ename = Assembly.GetEntryAssembly().GetName().Name;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\WellaNo\" + ename;
            DirectoryInfo fdir = new DirectoryInfo(dir);
            // Every file whose extension is exactly ".mp4" is added, not only the recording just
            // written. ".MP4" doesn't match because Equals here is case-sensitive.
            foreach (FileInfo fileinfo in fdir.GetFiles())
            {
                var fileExtension = Path.GetExtension(fileinfo.FullName);
                if (".mp4".Equals(fileExtension))
                {
                    UploadFileInfo fileInfo = new UploadFileInfo();
                    fileInfo.CreateTime = fileinfo.CreationTime;
                    fileInfo.FileName = fileinfo.Name;
                    fileInfo.FilePath = fileinfo.DirectoryName;
                    fileInfo.Filesize = fileinfo.Length;
                    fileInfo.FileContentCompressed = false;
                    fileInfo.FileStreamReader = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    totalSize += fileinfo.Length;
                    mFiles.Add(fileInfo);
                }
            }
        }

        /// <summary>
        /// Adds each file in the data folder whose name contains "info" or "err" (case-sensitive),
        /// for example "info.log", "err.log" or "error_old.txt". Each file gets an open read stream
        /// and its size is added to totalSize. The method runs on the send worker thread after the
        /// camera account entry has been added.
        /// </summary>
        void getLogFiles()
        {
            string ename = Assembly.GetEntryAssembly().GetName().Name;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\WellaNo\" + ename;
            DirectoryInfo fdir = new DirectoryInfo(dir);
            foreach (FileInfo fileinfo in fdir.GetFiles())
            {
                if (fileinfo.Name.Contains("info") || fileinfo.Name.Contains("err"))
                {
                    UploadFileInfo fileInfo = new UploadFileInfo();
                    fileInfo.CreateTime = fileinfo.CreationTime;
                    fileInfo.FileName = fileinfo.Name;
                    fileInfo.FilePath = fileinfo.DirectoryName;
                    fileInfo.Filesize = fileinfo.Length;
                    fileInfo.FileContentCompressed = false;
                    fileInfo.FileStreamReader = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    totalSize += fileinfo.Length;
                    mFiles.Add(fileInfo);
                }
            }
        }

        private void sendemailprogress()
        {
            // The timer is stopped first so later ticks don't run this again while IsStopWrite is
            // still true.
            timer.Stop();

            // A pending stop request is consumed here. It clears the flag, resets IsStopWrite so
            // recording can run again, and drops the collected files without sending anything.
            if (stopsendemail)
            {
                stopsendemail = false;
                IsStopWrite = false;
                mFiles.Clear();
                return;
            }
            // The monitor's logs sit in a fixed sibling folder, not the entry-assembly folder used
            // for this program's logs.
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\WellaNo\" + "VSSMonitor\\";
          try
            {

            string logmonitorinfofile = dir + @"info.log";
            // getBtyes returns null on any read failure. That becomes an empty array, and the text
            // then reads "No Information"; the error log gets "No Error" the same way.
            byte[] bInfoFile = getBtyes(logmonitorinfofile);
            bInfoFile = bInfoFile ?? new byte[0];

            string logmonitorinfo = Encoding.UTF8.GetString(bInfoFile);
            if (string.IsNullOrEmpty(logmonitorinfo))
                logmonitorinfo = "No Information";
            body = body + Environment.NewLine + "Monitor info:" + Environment.NewLine + logmonitorinfo;

            string logmonitorerrorfile = dir + @"err.log";
            byte[] bErrorFile = getBtyes(logmonitorerrorfile);
            bErrorFile = bErrorFile ?? new byte[0];

            string logmonitorerror = Encoding.UTF8.GetString(bErrorFile);
            if (string.IsNullOrEmpty(logmonitorerror))
                logmonitorerror = "No Error";
            body = body + Environment.NewLine + "Monitor error:" + Environment.NewLine + logmonitorerror;

        }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            // Reached even when reading the monitor logs threw, so the upload and email still go
            // ahead with whatever body has so far.
            startSendEmail();
        }

        private void startSendEmail()
        {
            // With no files, nothing is uploaded and no email is sent on this path.
            if (mFiles.Count > 0)
            {
                var action = new Action<ProgressInfo>(updateProgressCallback);
                uploadfilepath = Program.Conf.UsernameSelneTor;

                var cts = new CancellationTokenSource();

                // Files are sorted by ascending size so the smallest upload first. For example, 5
                // MB, 10 KB and 200 KB are sent as 10 KB, 200 KB, 5 MB.
                if (mFiles.Count > 1)
                    mFiles.Sort((UploadFileInfo f1, UploadFileInfo f2) => f1.Filesize.CompareTo(f2.Filesize));

                sendingEmail(action, cts);
                // The progress window gets the same token source as the upload chain, so
                // cancelling there stops the remaining uploads before the next file.
                MainForm.CurrentMainForm.Progressbar(this, cts);
            }
        }

        /// <summary>
        /// Uploads only mFiles[0] per call and chains the next call from the upload callback. For
        /// three files A, B and C: A is uploaded and removed, then B, then C is uploaded with Count
        /// == 1 and sendLogEmail runs. A failed or cancelled upload skips the files still left, but
        /// the email is still sent.
        /// </summary>
        void sendingEmail(Action<ProgressInfo> action, CancellationTokenSource cts)
        {
            List<UploadFileInfo> uploadFileInfo = new List<UploadFileInfo>();
            uploadFileInfo.Add(mFiles[0]);
            APIUtil.Instance.ThreadAPIUploadDropbox(uploadfilepath, uploadFileInfo, action, true, (r) =>
            {
                if ((r.Result ) && (!cts.IsCancellationRequested))
                {
                    if (mFiles.Count > 1)
                    {
                        mFiles.Remove(mFiles[0]);
                        sendingEmail(action, cts);
                    }
                    else
                    {
                        sendLogEmail();
                    }
                }
                else
                {
                    sendLogEmail();
                }
            }, cts.Token);

        }


        void sendLogEmail()
        {
            // The location line goes in front, so support sees where the files were uploaded
            // before the description and logs.
            body = "WellaNoSupport file location: \\WellaNoSupport\\Dev-Support-Software-Log\\VSS\\"+uploadfilepath+Environment.NewLine+ body;
            mFiles.Clear();
            // mFiles is left null here, so any further use needs a new list. btnSendEmail_Click
            // creates one at the start of each send.
            mFiles = null;
            mUISync.Execute(new Action(() =>
          {
              // The progress window is closed on the UI thread because this method runs from an
              // upload callback thread.
              MainForm.CurrentMainForm.form.Close();
              this.ShowMessage("Sending email...");
          }));
            APIUtil.Instance.ThreadAPISendEmail(supportemail, subject, body, (r1) =>
           {
               mUISync.Execute(new Action(() =>
               {
                   HideMessage();
                   // The time of the last send is recorded only when an unsent .dmp file was found
                   // at the start of the send.
                   if (enablesenddmp)
                   {
                       MainForm.CurrentMainForm.lastsendemail = DateTime.Now;
                   }
                   MainForm.CurrentMainForm.form.Close();
                   Close();
                   // Success needs both the call to complete (Result) and the server to accept the
                   // email (ObjValue). Otherwise the returned description is shown. The message
                   // box is owned by the main form because this form has just been closed.
                   if (r1.Result && r1.ObjValue)
                   {
                       MessageBoxGalriTra.Show(MainForm.CurrentMainForm, AppResource.SendEmailSuccessful);
                   }
                   else
                   {
                       MessageBoxGalriTra.Show(MainForm.CurrentMainForm, r1.Description);
                   }
               }));
           });
        }


        private void updateProgressCallback(ProgressInfo progressInfo)
        {
            // Called from the upload thread. The progress is handed on only while a progress
            // window exists; otherwise the update is dropped.
            if (MainForm.CurrentMainForm.form != null)
                MainForm.CurrentMainForm.form.progressInfo = progressInfo;
        }


        /// <summary>
        /// Creates and opens the shared Writer while holding Program.WriterMutex, the mutex
        /// Screenrecording holds when it closes the writer. The literal 4, an H.264 codec, a
        /// bit-rate argument of 40*1000*1024 = 40,960,000 and no audio are passed to Open. If Open
        /// throws, the error is logged and whatever Writer then holds is returned.
        /// </summary>
        private VideoFileWriter openWriter(string folder, int w, int h)
        {
            try
            {
                Program.WriterMutex.WaitOne();
                Writer = new VideoFileWriter();
                Writer.Open(folder, w, h, true, 4, VideoCodec.H264, (int)(40 * 1000 * 1024), AudioCodec.None, 0, 0, 0, 0);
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

        private void writeVideoFrame(FrameAction fa, VideoFileWriter Writer)
        {
            // The first frame's timestamp becomes the origin for all later frames. It is set only
            // while firstFrameTime is still DateTime.MinValue.
            if (firstFrameTime == DateTime.MinValue)
            {
                firstFrameTime = fa.Timestamp;
            }
            try
            {
                var frametmp = fa.Timestamp - firstFrameTime;
                // The offset is truncated to whole seconds. For example, a first frame at
                // 10:00:00.0 and a frame at 10:01:00.4 give 60, which makes Screenrecording stop
                // writing.
                this.videoSeconds = (int)frametmp.TotalSeconds;
                fa.Frame.LockandExecute((() =>
                {
                    var bitmap = fa.Frame.Bitmap;
                    // Only 32bpp ARGB and 24bpp RGB frames are written. Frames in other formats
                    // are skipped but still advance videoSeconds.
                    if ((bitmap.PixelFormat == PixelFormat.Format32bppArgb || bitmap.PixelFormat == PixelFormat.Format24bppRgb))
                    {
                        // Locking on the writer keeps concurrent callers from writing frames at
                        // the same time.
                        lock (Writer)
                        {
                            Writer.WriteVideoFrame(bitmap, frametmp);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Feeds processed frames into the same queueing path as camera frames, with no sender.
        /// </summary>
        private void NewImgFrameProcessed(SafeBitmap safeBitmap)
        {
            NewImgFrame(null, new NewSafeFrameEventArgs(safeBitmap));
        }

        private void NewImgFrame(object sender, NewSafeFrameEventArgs eventArgs)
        {
            var safeBitmap = eventArgs.Frame;

            Bitmap bitMap2 = null;
            // The frame is queued only when MemoryClone returns a bitmap. The clone is disposed at
            // once, and the queue keeps the shared SafeBitmap with the arrival time, not a copy.
            safeBitmap.LockandExecute(() =>
            { bitMap2 = BitmapExtension.MemoryClone(safeBitmap.Bitmap); });
            if (bitMap2 == null) return;
            bitMap2.Dispose();
            _videoWriterBuffer.Enqueue(new Controls.FrameAction(safeBitmap, DateTime.Now));

        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The form polls until the capture loop sets IsStopWrite, then shows itself again
                // and continues the send. sendemailprogress stops the timer.
                if (IsStopWrite)
                {
                    this.Show();
                    sendemailprogress();
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        public string GetMemoryUsagePercent()
        {
            // Used percentage is (installed - available) / installed * 100, rounded to two
            // decimals. For example, 16384 MiB installed and 4096 available give "75". If no
            // memory rows come back, installed is 0 and the double division gives NaN or an
            // infinity rather than throwing.
            return (Math.Round((GetInstalledMemoryMB() - GetAvailableMemoryMB()) / GetInstalledMemoryMB() * 100, 2)).ToString();
        }
        public double GetAvailableMemoryMB()
        {
            double available = 0;
            // The raw performance class is summed over every row it returns.
            var searcher = new ManagementObjectSearcher("select * from Win32_PerfRawData_PerfOS_Memory");
            foreach (ManagementObject memoryObject in searcher.Get())
            {
                available += Convert.ToDouble(memoryObject.GetPropertyValue("Availablebytes"));
            }
            // Both figures are in MiB, so the ratio in GetMemoryUsagePercent needs no further scaling.
            return available / (1024 * 1024);
        }
        /// <summary>
        /// Sums the Capacity in bytes of each physical memory module and converts the total to MiB.
        /// For example, two 8 GiB modules give 16384.
        /// </summary>
        public double GetInstalledMemoryMB()
        {
            double capacity = 0;
            var searcher = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");
            foreach (ManagementObject memoryObject in searcher.Get())
            {
                capacity += Convert.ToDouble(memoryObject.GetPropertyValue("Capacity"));
            }
            return capacity / (1024 * 1024);
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            loadLog();
        }

        private void loadLog()
        {
            // The flag skips a reload while one is still running. It is cleared in finally, so a
            // failed load doesn't block later reloads.
            if (isloadLoging)
                return;
            isloadLoging = true;
            txtErrorLog.Text = "";
            txtInfoLog.Text = "";
            // File reads run on a thread-pool thread. Each text box change is marshalled back
            // through mUISync.Execute.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    mUISync.Execute(() =>
                    {
                        txtInfoLog.Text = "Loading...";
                        txtErrorLog.Text = "Loading...";
                    });

                    var logfile = LogUtil.GetLogFile((int)enuLogType.Information);

                    byte[] stringbyte = this.getBtyes(logfile);

                    stringbyte = stringbyte ?? new byte[0];

                    string log = Encoding.UTF8.GetString(stringbyte);

                    if (string.IsNullOrEmpty(log))
                        log = "No Information";

                    if (!string.IsNullOrEmpty(log))
                    {
                        mUISync.Execute(() =>
                        {
                            txtInfoLog.Text = log;
                        });
                    }
                    var logerrorfile = LogUtil.GetLogFile((int)enuLogType.Error);
                    byte[] errorstringbyte = this.getBtyes(logerrorfile);
                    errorstringbyte = errorstringbyte ?? new byte[0];

                    string errlog = Encoding.UTF8.GetString(errorstringbyte);

                    if (string.IsNullOrEmpty(errlog))
                        errlog = "No Error";

                    if (!string.IsNullOrEmpty(errlog))
                    {
                        mUISync.Execute(() =>
                        {
                            this.txtErrorLog.Text = errlog;
                        });
                    }
                    // Set only when both logs were read and shown without an exception.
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
        /// Returns the whole file, or for files over 5 MiB only the tail. For example, a 6 MiB file
        /// is read from offset 1 MiB, moved forward past the first "\r\n" so the text starts on a
        /// line boundary. Any exception gives null, which callers turn into an empty array. The
        /// file is opened with the default read-write access and read sharing, so an open handle
        /// that is writing makes the open fail and the method return null.
        /// </summary>
        private byte[] getBtyes(string filepath)
        {
            Stream stream = null;
            try
            {
                stream = new FileStream(filepath, FileMode.Open);
                long startIdx = 0, flen = stream.Length;
                // 5 * 1024 * 1024 = 5,242,880 bytes is the most that is shown.
                if (flen > 5 * 1024 * 1024)
                {
                    startIdx = flen - 5 * 1024 * 1024;
                    stream.Seek(startIdx, SeekOrigin.Begin);
                    //--- read to "\r\n" chars
                    while (startIdx < flen)
                    {
                        var rd = stream.ReadByte();
                        startIdx++;
                        if (rd == '\r')
                        {
                            rd = stream.ReadByte();
                            startIdx++;
                            if (rd == '\n')
                                break;
                        }
                    }
                }
                // The length comes from the position after the boundary scan. For an empty file it
                // is negative, the allocation throws and the method returns null.
                var byteLog = new byte[flen - startIdx - 1];
                stream.Read(byteLog, 0, byteLog.Length);
                return byteLog;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }

        private void chbEventLog_CheckedChanged(object sender, EventArgs e)
        {
            // Logging starts or stops right away. The flag is only set on MainForm.Conf here and
            // isn't saved in this handler.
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
            // DriveInfo reduces the media directory to its root. For example, "d:\media" gives
            // "d:\", shown in the warning as "D:\".
            System.IO.DriveInfo localDrive = new System.IO.DriveInfo(MainForm.Conf.MediaDirectory);

            string msg = this.label18.Text + this.labelmore.Text + "\r\n" + String.Format(AppResource.Localwarning, localDrive.Name.ToUpper());
            MessageBoxGalriTra.Show(this, msg, AppResource.Sys_Warning);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Store installs skip the update check entirely.
            if (Program.RunningInStore) return;
            var version = AutoUpdate.GetServerVersion();
            string str = "";
            // An update is offered only when the server's version number is higher than the
            // current one, part by part (1.10 after 1.9), and a download URL is present.
            Version server;
            // CurrVerNumber is parsed with the Version constructor, so it must be a valid version
            // string. Only the server value goes through TryParse. A server version that fails to
            // parse, or a missing URL, leads to the "no updates" message.
            if (Version.TryParse(version.SerVerNumber, out server) && server > new Version(version.CurrVerNumber) && !string.IsNullOrEmpty(version.SerVerDFUrl))
            {
                str = "A new version of VSS software (V{0}) is available. Do you want to upgrade now?";
                if (MessageBoxGalriTra.Show(this, string.Format(str, version.SerVerNumber), "Confirmation", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    AutoUpdate.StartUpdate(version, mainForm);
                }
            }
            else
            {
                str = "There are no updates available at this time. You are using the latest version of Virtual Security Camera System (ver {0})";
                MessageBoxGalriTra.Show(this, string.Format(str, version.CurrVerNumber));
            }
        }

        private void ckbAutoUpdate_Click(object sender, EventArgs e)
        {
        }

        void llResetBundledPreConfigured_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            mainForm.ReconfigureBundledCameras(true);
        }

        private void ckbEnableNVRHost_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbquit_Click(object sender, EventArgs e)
        {
            // Unchecking needs the quit password dialog to return OK. Otherwise the box is checked
            // again. The resulting state is saved either way.
            if (!cbquit.Checked)
            {
                FormQuitSecurePassword fqsp = new FormQuitSecurePassword();
                if (fqsp.ShowDialog(this) != DialogResult.OK)
                {
                    cbquit.Checked = true;
                }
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
            FormComments commentsForm = new FormComments(false);
            commentsForm.ShowDialog();
        }


        private void cbWebrtc_CheckedChanged(object sender, EventArgs e)
        {
            // Turning live viewing off also unchecks calls, which raises cbCall_CheckedChanged.
            if (cbWebrtc.Checked != true)
            {
                cbCall.Checked = false;
            }

            if (MainForm.CurrentMainForm.webRTCServer != null)
            {
                // The SignalR property is changed only on a real transition against the saved
                // setting. For example, saved true and now unchecked sends 0 and removes the live
                // viewers. When no WebRTC server exists, nothing is stored or saved here.
                if (Program.Conf.EnableLive && cbWebrtc.Checked != true)
                {
                    MainForm.CurrentMainForm.webRTCServer.SetSignlRProperty(0);
                    MainForm.CurrentMainForm.RemoveCameraLiveViewer();
                }
                if (!Program.Conf.EnableLive && cbWebrtc.Checked == true)
                {
                    MainForm.CurrentMainForm.webRTCServer.SetSignlRProperty(1);
                }
                Program.Conf.EnableLive = cbWebrtc.Checked;
                WellaNoSystem.Instance.EnableLiveViewing = Program.Conf.EnableLive;
                MainForm.CurrentMainForm.webRTCServer.isWebRTC = cbWebrtc.Checked;
                Program.SaveConfig();
            }
        }

        private void cbCall_CheckedChanged(object sender, EventArgs e)
        {
            if (MainForm.CurrentMainForm.webRTCServer != null)
            {
                // On a transition, each session gets call set to "0" or "1". Only sessions that
                // aren't local views are sent the "camproperty" command. Without a WebRTC server,
                // the checkbox change isn't stored.
                if (Program.Conf.EnableCall && cbCall.Checked != true)
                {
                    foreach (KeyValuePair<string, WebRtcSession> kv in MainForm.CurrentMainForm.webRTCServer.UserList)
                    {
                        kv.Value.call = "0";
                        if (!kv.Value.islocalview)
                            kv.Value.SendCommond("camproperty");
                    }
                }
                if (!Program.Conf.EnableCall && cbCall.Checked == true)
                {
                    foreach (KeyValuePair<string, WebRtcSession> kv in MainForm.CurrentMainForm.webRTCServer.UserList)
                    {
                        kv.Value.call = "1";
                        if (!kv.Value.islocalview)
                            kv.Value.SendCommond("camproperty");
                    }
                }
                Program.Conf.EnableCall = cbCall.Checked;
                Program.SaveConfig();
            }
        }

        private void SaveRemoteControl()
        {
            if (MainForm.CurrentMainForm.webRTCServer != null)
            {
                // setCameraControl runs only when the checkbox differs from the saved value. The
                // value is stored only when a WebRTC server exists, although the config is saved
                // either way.
                if (Program.Conf.EnableRemoteCameraControl != cbRemote.Checked)
                {
                    setCameraControl();
                }
                Program.Conf.EnableRemoteCameraControl = cbRemote.Checked;
            }
            Program.SaveConfig();
        }

        private void lkCamera_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var dcloud = new FormDeleteCloudCamera("");
            dcloud.ShowDialog();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void lkApp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void lkmore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link toggles the details. Showing them for a trial account (UserTypeWithTrial
            // "1") computes the remaining time from ExpirationDate in local time.
            if (lkApp.Visible)
            {
                this.lkApp.Visible = false;
                lbtime.Visible = false;
            }
            else
            {
                lkApp.Visible = true;
                lbtime.Visible = true;
                AccountBalance4Camera mAccount = StaticViewModels.VMCameraAccount.CameraAccount;
                if (mAccount.UserTypeWithTrial == "1")
                {
                    lbtime.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
                    TimeSpan apraData = StringUtil.StrToDate(mAccount.ExpirationDate).ToLocalTime() - DateTime.Now;
                    string tim = "";
                    // Hours of 0 or 1 are shown as "1 hour". So 2 days 5 hours gives "2 days 5
                    // hours", 1 day 0 hours gives "1 day 1 hour", and 0 days 0 hours gives "1
                    // hour". An expiry already past also ends in the "1 hour" branch.
                    if (apraData.Days > 0)
                    {
                        if (apraData.Days == 1)
                        {
                            tim = tim + apraData.Days.ToString() + " day";
                        }
                        else
                        {
                            tim = tim + apraData.Days.ToString() + " days";
                        }
                        if (apraData.Hours > 1)
                        {
                            tim = tim + " " + apraData.Hours.ToString() + " hours";
                        }
                        else
                        {
                            tim += " 1 hour";
                        }
                    }
                    else
                    {
                        if (apraData.Hours > 1)
                        {
                            tim = tim + apraData.Hours.ToString() + " hours";
                        }
                        else
                        {
                            tim += "1 hour";
                        }
                    }
                    lbtime.Text = String.Format("Cloud recording (Free trial will expire at {0})", tim);
                }
                else
                {
                    lbtime.ForeColor = System.Drawing.Color.FromArgb(0xff, 196, 89, 35);
                    lbtime.Text = "Free limited cloud recording";
                }
            }
        }

        private void btLocalFile_Click(object sender, EventArgs e)
        {
            string ename = Assembly.GetEntryAssembly().GetName().Name;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\WellaNo\" + ename;
            // Opens the same entry-assembly data folder that holds the logs and recordings, or
            // reports that it doesn't exist.
            if (!Directory.Exists(dir))
            {

                MessageBoxGalriTra.Show(this, "The folder is not exist.");
                return;
            }

            BrowserUtil.OpenFolderByIE(dir);
        }

        private void cbRemote_CheckedChanged(object sender, EventArgs e)
        {
            SaveRemoteControl();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit Dispose, not
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
