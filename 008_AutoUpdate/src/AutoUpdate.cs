/*
 * Updates an installed application in place from a zip package. Start runs a fixed sequence of
 * steps. It compares the installed file version with the supplied one, empties a work folder and
 * downloads the zip. It then extracts the zip, kills the running process, backs up and empties the
 * application folder, copies the extracted files in, and deletes the zip. Steps return false to
 * stop early, but failures after the application folder is touched throw NotFinished, which Start
 * answers by copying the backup back. The download runs on a worker task, is joined through an
 * AutoResetEvent and is watched by a timer that cancels a stalled transfer.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace AutoUpdate
{
    /// <summary>
    /// Thrown once the application folder may already be changed, either emptied or partly
    /// refilled; Start catches this type separately so it can copy the backup back before returning
    /// false.
    /// </summary>
    public class NotFinished : Exception
    {
        public NotFinished(string msg) : base(msg)
        {
        }
    }
    public class AutoUpdate
    {
        /// <summary>
        /// Per-application work root: the roaming application data folder, then a fixed subfolder,
        /// then the application name, each level created by the constructor.
        /// </summary>
        private string baseDir;
        /// <summary>
        /// Extraction target for the downloaded zip; Prepare empties it before each run and
        /// CopyNewerVersion copies it into appDir.
        /// </summary>
        private string tempAutoUpdateDir;
        /// <summary>
        /// Copy of appDir taken by StopRunningApp before that folder is emptied; Restore copies it
        /// back.
        /// </summary>
        private string tempBackupDir;
        private string appDir;
        private string newVersionNum;
        private string newVerDFURL;
        /// <summary>
        /// Download target, whose name embeds DateTime.Now.Ticks so each instance gets its own
        /// file; Finish deletes it again.
        /// </summary>
        private string zipFile;
        private string processName;
        /// <summary>
        /// Full path of the installed executable, read by CompareVersion for its file version.
        /// </summary>
        private string appPath;
        /// <summary>
        /// Time of the last progress event or watchdog cancel; the timer in DownloadNewPackage
        /// compares it with now to detect a stalled transfer.
        /// </summary>
        private DateTime lastcheckdownloadtime;
        /// <summary>
        /// Set once the final download attempt has ended, with or without success;
        /// DownloadNewPackage blocks on it.
        /// </summary>
        private AutoResetEvent autoResetEvent;
        /// <summary>
        /// Retries made so far, shared by the recursive Download calls and by both of its retry
        /// paths, and never reset within an instance.
        /// </summary>
        private int retrycount;
        /// <summary>
        /// Client of the current attempt, replaced on each retry, so the watchdog cancels whichever
        /// one is active.
        /// </summary>
        private WebCS webClient;
        public AutoUpdate(string AppDir, string appName, string newVersion, string newversionDFURL)
        {
            baseDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            baseDir = Path.Combine(baseDir, "WellaNo");
            if (!Directory.Exists(baseDir))
                Directory.CreateDirectory(baseDir);

            baseDir = Path.Combine(baseDir, appName);
            if (!Directory.Exists(baseDir))
                Directory.CreateDirectory(baseDir);

            tempAutoUpdateDir = Path.Combine(baseDir, "AutoUpdate");
            if (!Directory.Exists(tempAutoUpdateDir))
                Directory.CreateDirectory(tempAutoUpdateDir);

            this.tempBackupDir = Path.Combine(this.baseDir, "Backup");
            if (!Directory.Exists(this.tempBackupDir))
                Directory.CreateDirectory(this.tempBackupDir);

            zipFile = Path.Combine(baseDir, "tmp_" + DateTime.Now.Ticks + ".zip");
            appDir = AppDir;
            processName = appName;
            // Example: "C:\App" and "Tool" give "C:\App\Tool.exe". A name already ending in ".exe"
            // is kept, but processName keeps the name as passed, and GetProcessesByName in
            // StopRunningApp matches names without the extension.
            appPath = Path.Combine(appDir, processName);
            if (!appPath.EndsWith(".exe"))
                appPath = appPath + ".exe";
            newVersionNum = newVersion;
            newVerDFURL = newversionDFURL;
        }

        /// <summary>
        /// Returns true only when every step succeeds. It returns false when the installed version
        /// is not older, when a step reports failure, or on any exception. The finally block
        /// deletes the zip whatever the outcome.
        /// </summary>
        public bool Start()
        {
            try
            {
                LogUtil.LogInfo("AutoUpdate: Step1-Start -- Check newer version number");
                LogUtil.LogInfo("AutoUpdate: Step1-End, newer version number:" + newVersionNum + ", path:" + newVerDFURL);

                LogUtil.LogInfo("AutoUpdate: Step2-Start -- CompareVersion");
                bool cp = CompareVersion(newVersionNum);
                LogUtil.LogInfo("AutoUpdate: Step2-End, CompareVersion:: " + (cp ? "true" : "false"));

                if (!cp)
                {//This is the latest version

                    return false;
                }

                LogUtil.LogInfo("AutoUpdate: Step3-Start -- prepare to download");
                bool ret = this.Prepare();
                LogUtil.LogInfo("AutoUpdate: Step3-End -- prepare to download");
                if (!ret)
                    return false;

                LogUtil.LogInfo("AutoUpdate: Step4-Start -- download newer version");
                ret = this.DownloadNewPackage();
                LogUtil.LogInfo("AutoUpdate: Step4-End -- download newer version");
                if (!ret)
                    return false;

                LogUtil.LogInfo("AutoUpdate: Step5-Start -- unzip");
                ret = this.Unzip();
                LogUtil.LogInfo("AutoUpdate: Step5-End -- unzip");
                if (!ret)
                    return false;

                LogUtil.LogInfo("AutoUpdate: Step6-Start -- StopRunningApp");
                ret = this.StopRunningApp();
                LogUtil.LogInfo("AutoUpdate: Step6-End -- StopRunningApp");
                if (!ret)
                    return false;

                LogUtil.LogInfo("AutoUpdate: Step7-Start -- CopyNewerVersion");
                ret = this.CopyNewerVersion();
                LogUtil.LogInfo("AutoUpdate: Step7-End -- CopyNewerVersion");
                if (!ret)
                    return false;

                LogUtil.LogInfo("AutoUpdate: Step8-Start -- Finish");
                ret = this.Finish();
                LogUtil.LogInfo("AutoUpdate: Step8-End -- Finish");
                if (!ret)
                    return false;
            }
            catch (NotFinished nef)
            {
                // Only NotFinished lands here, meaning appDir may already be emptied or partly
                // refilled, so the backup is copied back before logging.
                this.Restore();
                LogUtil.LogError(nef);
                return false;
            }
            catch (Exception ex)
            {
                // This also catches what StopRunningApp rethrows from killing or backing up; those
                // steps come before appDir is cleared, so no restore is attempted.
                LogUtil.LogError(ex);
                return false;
            }
            finally
            {
                Clean();
            }

            return true;
        }


        private string CheckVersionNumber()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns true when the installed file version is older than remoteAppVersion. Both values
        /// are first parsed as Version, so "1.9.0" against "1.10.0" compares 9 &lt; 10 and returns
        /// true. If either fails to parse, a culture-sensitive string comparison decides.
        /// </summary>
        private bool CompareVersion(string remoteAppVersion)
        {
            string app_version = FileVersionInfo.GetVersionInfo(appPath).FileVersion;
            Version localVer;
            Version remoteVer;
            if (Version.TryParse(app_version, out localVer) && Version.TryParse(remoteAppVersion, out remoteVer))
                return localVer < remoteVer;

            // Text fallback: "1.10" against "1.9" first differs at the third character, where '1'
            // sorts before '9', so the result is negative and the update goes ahead.
            if (string.Compare(app_version, remoteAppVersion) < 0)
                return true;

            return false;
        }


        /// <summary>
        /// Empties the extraction folder so stale files from an earlier run are not copied into the
        /// application, and removes any leftover zip at this instance's path. Any IO failure
        /// returns false and stops the update.
        /// </summary>
        private bool Prepare()
        {
            try
            {
                this.ClearFolder(this.tempAutoUpdateDir);
                if (File.Exists(zipFile))
                    File.Delete(zipFile);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs Download on a worker task and blocks until it sets autoResetEvent. A timer ticking
        /// every second acts as a watchdog. After 30 seconds without a progress event it cancels
        /// and disposes the current client and restarts the 30-second count, so a stalled attempt
        /// ends and can be retried.
        /// </summary>
        private bool DownloadNewPackage()
        {
            try
            {
                this.autoResetEvent = new AutoResetEvent(false);

                Task tsk = Task.Factory.StartNew(() =>
                {
                    this.Download();
                });

                this.lastcheckdownloadtime = DateTime.Now;
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += (sender, e) =>
                {
                    if (DateTime.Now.Subtract(this.lastcheckdownloadtime).TotalSeconds >= 30)
                    {
                        try
                        {
                            this.webClient.CancelAsync();
                            this.webClient.Dispose();
                            this.lastcheckdownloadtime = DateTime.Now;
                        }
                        catch { }
                    }
                };
                timer.Interval = 1000;
                timer.Start();

                // The event, not the task, marks the end: Download returns as soon as the
                // asynchronous transfer starts, and retries run from the completion callback.
                this.autoResetEvent.WaitOne();
                Task.WaitAll(tsk);
                timer.Stop();

                LogUtil.LogInfo("Retry count: " + retrycount.ToString());
                // Decides from the retry counter alone; the content of the downloaded file is not
                // checked here, so a damaged package shows up in Unzip.
                if (retrycount <= 5)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                LogUtil.LogInfo(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Makes one download attempt: it removes any partial zip, creates a fresh client and
        /// starts an asynchronous transfer. If the completion handler reports an error, or starting
        /// throws, it waits 10 seconds and calls itself again. The event is set once an attempt
        /// ends without error or the retries are used up, so DownloadNewPackage wakes after the
        /// final attempt.
        /// </summary>
        private void Download()
        {
            try
            {
                if (File.Exists(zipFile))
                    File.Delete(zipFile);

                this.webClient = new WebCS();
                // Each progress report resets the watchdog clock that the timer in
                // DownloadNewPackage reads.
                webClient.DownloadProgressChanged += (sender, e) =>
                {
                    Console.Write(".");
                    lastcheckdownloadtime = DateTime.Now;
                };

                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    if (e != null && e.Error != null)
                    {
                        LogUtil.LogInfo(e.Error.ToString());
                        if (!string.IsNullOrEmpty(e.Error.ToString()))
                        {
                            // Worked count: retrycount goes from 0 to 5 over five retries, which
                            // makes six attempts in all; the sixth failure falls through to Set.
                            // The Sleep blocks the thread that raised the event.
                            if (this.retrycount < 5)
                            {
                                LogUtil.LogInfo("Wait 10s to retry.");
                                Thread.Sleep(10000);
                                this.retrycount++;
                                this.Download();
                                return;
                            }
                        }
                        this.autoResetEvent.Set();
                    }
                    else
                        this.autoResetEvent.Set();
                };
                webClient.DownloadFileAsync(new Uri(this.newVerDFURL), this.zipFile);
                this.webClient.Dispose();

            }
            catch (Exception ex)
            {
                LogUtil.LogInfo(ex.ToString());
                // Shares retrycount with the completion handler, so both kinds of failure together
                // allow at most five retries.
                if (this.retrycount < 5)
                {
                    LogUtil.LogInfo("Wait 10s to retry.");
                    Thread.Sleep(10000);
                    this.retrycount++;
                    this.Download();
                    return;
                }
                this.autoResetEvent.Set();
            }

        }

        private bool Unzip()
        {
            // An empty password means Password is never set, so entries are read without
            // decryption.
            return this.ExtractZipFile(zipFile, "", this.tempAutoUpdateDir);
        }

        /// <summary>
        /// Extracts each file entry into outFolder, creating the folders its path needs. On any
        /// failure it logs and returns false, leaving files already written in place; Prepare
        /// removes them on the next run.
        /// </summary>
        private bool ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;     // AES encrypted entries are handled automatically
                }
                // The trailing separator stops the prefix test below from accepting a sibling
                // folder: with outRoot "C:\w\AutoUpdate\", a path under "C:\w\AutoUpdate2" fails.
                string outRoot = Path.GetFullPath(outFolder);
                if (!outRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    outRoot += Path.DirectorySeparatorChar;
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }

                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // GetFullPath resolves ".." segments in the entry name; a result outside
                    // outRoot throws, which aborts the whole extraction.
                    String fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
                    if (!fullZipToPath.StartsWith(outRoot, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Zip entry is outside of the target folder: " + entryFileName);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                        Directory.CreateDirectory(directoryName);

                    // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                    // of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
            return true;
        }

        /// <summary>
        /// Kills every process whose name equals processName, replaces the backup folder's contents
        /// with a copy of appDir, then empties appDir. Failures up to the backup are rethrown, so
        /// Start only logs them. A failure while emptying appDir becomes NotFinished so Start
        /// restores the backup.
        /// </summary>
        private bool StopRunningApp()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(this.processName);
                foreach (Process p in processes)
                {
                    p.Kill();
                }
                // The backup has to be complete before ClearFolder(appDir) below, because Restore
                // rebuilds appDir from it.
                this.ClearFolder(this.tempBackupDir);
                this.CopyFiles(this.appDir, this.tempBackupDir);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                throw ex;
            }


            try
            {
                // ClearFolder deletes item by item, so a failure can leave appDir partly emptied;
                // that is why this becomes NotFinished rather than a plain rethrow.
                this.ClearFolder(this.appDir);
            }
            catch (Exception ex)
            {
                throw new NotFinished("Clear application folder failed, " + ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Searches the installed services for an exact display-name match and returns its
        /// controller, or null when none matches.
        /// </summary>
        public static ServiceController getStatus()
        {
            ServiceController[] services = ServiceController.GetServices();
            for (int i = 0; i < services.Length; i++)
            {
                if (services[i].DisplayName.ToString() == "SelneTor VSS Service")
                {
                    return services[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the extracted package into the emptied appDir. Because CopyFiles does not
        /// overwrite, any failure, including an existing file, becomes NotFinished and leads to a
        /// restore.
        /// </summary>
        private bool CopyNewerVersion()
        {
            try
            {
                this.CopyFiles(this.tempAutoUpdateDir, this.appDir);
            }
            catch (Exception ex)
            {
                throw new NotFinished("Copy new version into application folder failed, " + ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Deletes the downloaded zip. Start calls it as step 8 and again through Clean in its
        /// finally block, where it then finds no file.
        /// </summary>
        private bool Finish()
        {
            if (File.Exists(zipFile))
                File.Delete(zipFile);

            return true;
        }

        /// <summary>
        /// Swallows errors from Finish so a failure deleting the zip inside Start's finally block
        /// cannot replace Start's result with an exception.
        /// </summary>
        private void Clean()
        {
            try
            {
                this.Finish();
            }
            catch { }
        }

        /// <summary>
        /// Best-effort rollback: it empties appDir, then copies the backup back, ignoring per-file
        /// errors. Each phase logs its own failure and carries on, so a partial restore is
        /// possible.
        /// </summary>
        private void Restore()
        {
            try
            {
                this.ClearFolder(this.appDir);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }


            try
            {
                this.CopyFiles(this.tempBackupDir, this.appDir, true);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }


        /// <summary>
        /// Recursively copies srcFolder's files and subfolders into destFolder, creating
        /// destination folders as needed. File.Copy does not overwrite, so an existing destination
        /// file throws. With ignoreException that file is skipped; otherwise the exception
        /// propagates. When it returns, it returns true.
        /// </summary>
        private bool CopyFiles(string srcFolder, string destFolder, bool ignoreException = false)
        {
            //copy files
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);

            string[] fromfiles = Directory.GetFiles(srcFolder);
            foreach (string fromFile in fromfiles)        //复制源文件夹下的文件至目标文件夹下
            {
                FileInfo fileInfo = new FileInfo(fromFile);
                if (fileInfo.Exists)
                {
                    string destFile = Path.Combine(destFolder, fileInfo.Name);
                    try
                    {
                        System.IO.File.Copy(fromFile, destFile);
                    }
                    catch (Exception ex)
                    {
                        if (!ignoreException)
                        {
                            throw ex;
                        }
                    }
                }
            }


            string[] fromDirs = Directory.GetDirectories(srcFolder);
            foreach (string s in fromDirs)       //遍历文件夹下的文件夹  
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(s);
                if (directoryInfo.Exists)
                {
                    // Passes ignoreException down so a restore skips failing files at every depth.
                    this.CopyFiles(s, Path.Combine(destFolder, directoryInfo.Name), ignoreException);
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes every file and subfolder of dir but keeps dir itself; a missing dir is a no-op.
        /// A deletion error propagates after earlier items are already gone.
        /// </summary>
        private void ClearFolder(string dir)
        {
            if (!Directory.Exists(dir))
                return;

            string[] files = Directory.GetFiles(dir);
            foreach (string file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                if (fileInfo.Exists)
                {
                    File.Delete(fileInfo.FullName);
                }
            }

            string[] dirs = Directory.GetDirectories(dir);
            foreach (string d in dirs)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(d);
                if (directoryInfo.Exists)
                {
                    this.ClearFolder(d);
                    directoryInfo.Delete(true);
                }
            }

        }
    }
}
