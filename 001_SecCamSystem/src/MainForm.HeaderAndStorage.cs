/*
 * Handles the main window's local cache cleanup, network address rescans, header and tray actions,
 * app and window locking, the camera-panel context menu and the resizing of a custom layout.
 * DeleteOldFiles first prunes old files and folders under the account's cache folder by age. It
 * then deletes the oldest files while the cache drive stays below the configured free space, and
 * asks each camera window to rescan once anything was removed. Adding a camera is a two-step flow:
 * FreshBeforeAddCamera disables the Add button and reloads the account, and VMCameraAccount_Loaded
 * continues only when it finds that button disabled. Lock requests go through
 * header1_LockStateChanged into lockApp or lockWindow, which store the flag in both configs and
 * swap menus and header visibility.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SecCamSystem.Forms;
using TALRORO.Common.Util;
using SecCamSystem.Controls;
using System.Data.Common;
using System.IO;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Net;
using SecCamSystem.Resources;
using System.Threading;
using Newtonsoft.Json;
using SecCamSystem.AppCode;
using SecCamSystem.Forms;
using SecCamSystem.Properties;
using SecCamSystem.ViewModels;
using System.Timers;
using TALRORO.Common;
using TALRORO.Common.Enums;

namespace SecCamSystem
{
    public partial class MainForm : SecCamSystem.Forms.FormBase
    {
        /// <summary>
        /// Works in two phases against cloudDir. The age phase removes non-XML files, and then
        /// empty folders, from folders created before the retention cut-off. The space phase
        /// deletes the oldest files until the cache drive reaches Conf.MinDriveSpaceMB free, and
        /// records the warning texts the UI reads. Errors while resolving paths log and return;
        /// errors inside a camera folder or in the space phase are logged and the method goes on.
        /// </summary>
        private void DeleteOldFiles()
        {
            checkCacheSpace();
            List<FileInfo> lstFiles = new List<FileInfo>();
            List<FileInfo> lstTempFiles = new List<FileInfo>();
            List<FileInfo> memorylstFiles = new List<FileInfo>();
            DirectoryInfo cloudDir;
            string dirCacheCloudPending;
            long priorDeleteSize;
            bool bFilesChanged;
            try
            {
                // These two paths serve only the existence check below; the pruning itself walks
                // cloudDir.
                string cacheRecDirectory = GetCacheDirectory(TALRORO.Common.Enums.EnumFolderType.CloudRecording);
                dirCacheCloudPending = GetCacheDirectory(TALRORO.Common.Enums.EnumFolderType.CachePendingCloudRecording, "");
                if(StaticViewModels.VMCameraAccount.CameraAccount != null)
                {
                    // The folder is keyed by the camera account name when an account is loaded,
                    // and by the current user name otherwise.
                    cloudDir = new DirectoryInfo(Conf.MediaDirectory + "SelneTor Cache\\"+ StaticViewModels.VMCameraAccount.CameraAccount.Name);
                } 
                else
                {
                    cloudDir = new DirectoryInfo(Conf.MediaDirectory + "SelneTor Cache\\" + Program.CurrentUserName);
                }
                
                DirectoryInfo cacheRecDirectoryInfo = new DirectoryInfo(cacheRecDirectory);
                DirectoryInfo dirCacheCloudPend = new DirectoryInfo(dirCacheCloudPending);
                // Returns only when both cache folders are missing, so cloudDir may still not
                // exist past this point; the age phase checks that separately.
                if (!cacheRecDirectoryInfo.Exists && !dirCacheCloudPend.Exists)
                {
                    LogUtil.LogInfo("There is no camera recording in this account.");
                    return;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return;
            }

            int cameraCount = Cameras.Count;
            long maxRecordSize = AppCode.Recorder.MaxRecordSize;
            priorDeleteSize = 0L;
            DateTime now = DateTime.Now;
            // Retention cut-off; for example, with now at 10 March 12:00 and
            // DeleteFilesOlderThanDays = 7, dtref is 3 March 12:00.
            DateTime dtref = now.AddDays(0 - Conf.DeleteFilesOlderThanDays);
            bFilesChanged = false;
            if(cloudDir.Exists)
            {
                foreach (DirectoryInfo diCamera in cloudDir.GetDirectories())
                {
                    try
                    {
                        // Takes every folder at any depth below the camera folder, not just its
                        // direct children, whose creation time is before the cut-off.
                        IEnumerable<DirectoryInfo> deletedirs = diCamera.GetDirectories("*", SearchOption.AllDirectories).Where(folder => folder.CreationTime < dtref);
                        if (deletedirs != null && deletedirs.Count() > 0)
                        {
                            //Directory manipulation and deletion
                            foreach (DirectoryInfo diday in deletedirs)
                            {
                                //Search all file in this day
                                lstFiles = diday.GetFiles().OrderBy(fi => fi.LastWriteTime).ToList();
                                if (lstFiles.Count > 0)
                                {
                                    foreach (FileInfo fiFile in lstFiles)
                                    {
                                        // Inside an old folder a file goes only if it was last
                                        // written before the cut-off or carries a timestamp later
                                        // than the current time; newer files stay, and XML files
                                        // are never deleted.
                                        if (fiFile.LastWriteTime < dtref || fiFile.LastWriteTime > DateTime.Now)
                                        {
                                            if (fiFile.Extension.ToLower() != ".xml")
                                            {
                                                FileOperations.Delete(fiFile.FullName);
                                                bFilesChanged = true;
                                            }
                                        }
                                    }
                                }
                                //Search all directory inside the day directory
                                DirectoryInfo[] deletedate = diday.GetDirectories("*", SearchOption.AllDirectories);

                                // The folder is deleted only if it has no subfolders and had no
                                // files when it was listed. lstFiles holds the count from before
                                // the deletions above, so a folder just emptied stays until a
                                // later run.
                                if (deletedate == null || deletedate.Count() == 0)
                                {
                                    if (lstFiles.Count == 0)
                                        diday.Delete();
                                }
                            }//End of directory manipulation and deletion

                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one camera folder is logged and the loop moves on to the
                        // next camera.
                        LogUtil.LogError(ex);
                    }
                }
            }   

            //Delete single files if storage is not enough
            try
            {
                // Space phase; it is skipped when no cache drive is found.
                DriveInfo drvCache = GetCacheDrive();
                if (drvCache != null)
                {
                    long availableSpace = drvCache.AvailableFreeSpace;
                    // The cast to long keeps the multiplication out of int overflow: 2048 MB gives
                    // 2,147,483,648 bytes, one past int.MaxValue.
                    double minFreeSpace = (long)Conf.MinDriveSpaceMB * 1024 * 1024;
                    if (availableSpace <= minFreeSpace)
                    {
                        //search for remain files
                        memorylstFiles = cloudDir.GetFiles("*.*", SearchOption.AllDirectories).OrderBy(fi => fi.LastWriteTime).ToList();
                        if (memorylstFiles.Count > 0)
                        {
                            // Span between the oldest and newest cached file. If it is shorter
                            // than the retention period, the drive cannot hold the configured
                            // days, so the warning fields are filled.
                            TimeSpan t = memorylstFiles[memorylstFiles.Count - 1].LastWriteTime - memorylstFiles[0].LastWriteTime;
                            if (t.TotalDays < Conf.DeleteFilesOlderThanDays)
                            {
                                Storageisnoenough= true;
                                Unenoughmemory = String.Format(SecCamSystem.Resources.AppResource.Notenoughspaceforlocalcache, drvCache.Name, Conf.DeleteFilesOlderThanDays);
                                localdrive = drvCache.Name.ToUpper();
                                localsavedays =Conf.DeleteFilesOlderThanDays.ToString();
                                // Example: files from 1 March 08:00 to 13 March 13:00 give a span
                                // of 12 days 5 hours, so localdays is "12" and localhours is "5".
                                localdays= (memorylstFiles[memorylstFiles.Count - 1].LastWriteTime - memorylstFiles[0].LastWriteTime).Days.ToString();
                                localhours = (memorylstFiles[memorylstFiles.Count - 1].LastWriteTime - memorylstFiles[0].LastWriteTime).Hours.ToString();
                                long memory=0;
                                // memory starts at 0 and is filled through the ref argument.
                                Getlocalpathmemory(Conf.MediaDirectory,ref memory);
                                // Integer division truncates: 1,610,612,736 bytes (1.5 GB) shows
                                // as "1 GB", and 943,718,400 bytes shows as "900 MB".
                                if (memory >= 1024*1024*1024)
                                {
                                    localmemory = (memory/1024/1024/1024).ToString()+" GB";
                                } else
                                {
                                    localmemory = (memory/1024/1024).ToString() + " MB";
                                }
                                

                            }

                            // Oldest first. availableSpace is not read from the drive again; each
                            // successful delete adds the file's size to it. deletefile always
                            // drops the file from the list, so the loop ends even when deletes
                            // fail or an XML file is skipped.
                            while (availableSpace <= minFreeSpace && memorylstFiles.Count > 0)
                            {
                                LogUtil.LogInfo("Clear Cache - Storage is not enough; availableSpace=" + availableSpace + "; minFreeSpace=" + minFreeSpace + "; memorylstFiles.Count=" + memorylstFiles.Count);
                                FileInfo fiFile = memorylstFiles[0];
                                // The size is read before deletefile runs, and it is added only
                                // when that call reports a real delete.
                                long fileSize = fiFile.Length;
                                if (deletefile(fiFile, memorylstFiles, ref priorDeleteSize, ref bFilesChanged))
                                    availableSpace += fileSize; //Calculate the available space after deleting
                            }
                        }
                        
                    }
                    else
                    {
                        // The flag is cleared only when free space is above the minimum; below it
                        // with a long enough span, the flag keeps its previous value.
                        Storageisnoenough = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

            // Camera windows are asked to rescan through mUISync only when at least one file was
            // actually deleted.
            if (bFilesChanged)
            {
                this.mUISync.Execute(new Action(this.RefreshControls));
            }

            lstFiles.Clear();
            lstTempFiles.Clear();
            checkCacheSpace();
        }

        /// <summary>
        /// Deletes one file unless it is XML. deletedsize and fileschanged change only when
        /// FileOperations.Delete returns true. Exceptions are swallowed and yield false. The file
        /// is removed from lstFiles in every case, which is what lets the caller's loop, always
        /// taking element 0, move forward.
        /// </summary>
        private bool deletefile(FileInfo fi, List<FileInfo> lstFiles, ref long deletedsize, ref bool fileschanged)
        {
            bool ret = false;
            try
            {
                if (fi.Extension.ToLower() != ".xml")
                {
                    if (FileOperations.Delete(fi.FullName))
                    {
                        fileschanged = true;
                        ret = true;
                        deletedsize += fi.Length;
                    }
                }
            }
            catch { }
            lstFiles.Remove(fi);
            return ret;
        }

        /// <summary>
        /// Calls ScanForMissingFiles on each CameraWindow in the camera panel; other control types
        /// are skipped.
        /// </summary>
        private void RefreshControls()
        {
            foreach (Control ctrl in this._pnlCameras.Controls)
            {
                if (ctrl is CameraWindow)
                {
                    ((CameraWindow)ctrl).ScanForMissingFiles();
                }
            }
        }

        /// <summary>
        /// Debounces address-change events. The first event starts a 5-second timer, and later
        /// events are ignored while it is pending. RescanIPTimerElapsed sets the field back to
        /// null, so the next change starts a new timer.
        /// </summary>
        private static void NetworkChangeNetworkAddressChanged(object sender, System.EventArgs e)
        {
            if (_rescanIPTimer == null)
            {
                _rescanIPTimer = new System.Timers.Timer(5000);
                _rescanIPTimer.Elapsed += new System.Timers.ElapsedEventHandler(RescanIPTimerElapsed);
                _rescanIPTimer.Start();
            }
        }

        private static void RescanIPTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped at once because a System.Timers.Timer repeats by default, and nulled so the
            // next address change can create a new one.
            _rescanIPTimer.Stop();
            _rescanIPTimer = null;

            // Only IPv4 mode is handled. If the configured address is not among the current
            // addresses, _ipv4Address is blanked and Conf.IPv4Address is replaced by AddressIPv4.
            if (Conf.IPMode == "IPv4")
            {
                _ipv4Addresses = null;

                bool isCurrentAddressValid = false;

                foreach (System.Net.IPAddress ipa in AddressListIPv4)
                {
                    if (Conf.IPv4Address == ipa.ToString())
                    {
                        isCurrentAddressValid = true;
                        break;
                    }
                }

                if (!isCurrentAddressValid)
                {
                    _ipv4Address = "";
                    Conf.IPv4Address = AddressIPv4;
                }
            }
        }


        /// <summary>
        /// Marks cw as selected, lets every camera window update its focus look, and points an open
        /// PTZ tool at cw. Every control in _pnlCameras is cast to CameraWindow, so the panel must
        /// hold nothing else.
        /// </summary>
        public void PTZToolUpdate(CameraWindow cw)
        {
            SelectedCameraWindow = cw;
            foreach (Control c in _pnlCameras.Controls)
            {
                ((CameraWindow)c).changeFocus();
            }
            if (_ptzTool != null)
            {
                _ptzTool.CameraControl = cw;
            }
        }

        /// <summary>
        /// Returns true when any window in the panel has the same Camobject.name as cw. The match
        /// is by name, not by reference, so a different window with that name also counts.
        /// </summary>
        public bool CheckSelectedCamera(CameraWindow cw)
        {
            bool isSelected = false;
            foreach (Control c in _pnlCameras.Controls)
            {
                if (((CameraWindow)c).Camobject.name == cw.Camobject.name)
                {
                    isSelected = true;
                    break;
                }
            }
            return isSelected;
        }



        public void SelectViewerUpdate(ViewerWindow viewerWindow)
        {
            SelectedViewerWindow = viewerWindow;
            foreach (Control c in 
                borderPanel1.Controls)
            {
                // The exact-type test skips controls whose type derives from ViewerWindow.
                if (c.GetType() == typeof(ViewerWindow))
                {
                    ((ViewerWindow)c).changeFocus();
                }
            }
        }


        /// <summary>
        /// Toggles the PTZ tool. When it is open, Close raises Closing, and _ptzTool_Closing
        /// disposes the form and sets the field to null; that is why the Dispose call after it is
        /// null-conditional.
        /// </summary>
        public void ShowHidePTZTool()
        {
            if (_ptzTool != null)
            {
                _ptzTool.Close();
                _ptzTool?.Dispose();
                _ptzTool = null;
                return;
            }

            _ptzTool = new PTZControllerForm();
            _ptzTool.Owner = this;
            _ptzTool.Show(this);
            // The Closing handler is attached after Show, and the selected camera is assigned
            // last.
            _ptzTool.Closing += new System.ComponentModel.CancelEventHandler(_ptzTool_Closing);

            _ptzTool.CameraControl = SelectedCameraWindow;
        }

        private void _ptzTool_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _ptzTool.Dispose();
            _ptzTool = null;
        }


        /// <summary>
        /// Disabling the Add button is the marker that VMCameraAccount_Loaded looks for once
        /// RefreshAccount has reloaded the account.
        /// </summary>
        public void FreshBeforeAddCamera()
        {
            header1.ibAdd.Enabled = false;
            RefreshAccount();
        }

        private void VMCameraAccount_Loaded(object sender, EventArgs e)
        {
            // Runs on the UI thread. A disabled Add button serves as the marker that
            // FreshBeforeAddCamera requested an add. Only then is the button re-enabled and the
            // add continued, so an account reload on its own does not open the add flow. Mono
            // disables the window itself under a modal dialog, which makes the button read
            // disabled too: that is no add waiting.
            ControlInvokeUtil.Invoke(this, new MethodInvoker(delegate
            {
                // A successful load clears the error text that VMCameraAccount_FailLoaded sets.
                GetAccountError = "";
                if (!header1.ibAdd.Enabled && this.Enabled)
                {
                    header1.ibAdd.Enabled = true;
                    CheckAndAddCamera();
                }
            }));
        }

        private void VMCameraAccount_FailLoaded(object sender, TALRORO.Common.EventHandlers.TEventArgs<string> e)
        {
            GetAccountError = e.Arg;
        }

        /// <summary>
        /// Opens the add flow only when InternetUtil reports a connection; otherwise a message is
        /// shown and nothing else happens.
        /// </summary>
        public void CheckAndAddCamera()
        {
            if (!InternetUtil.IsConnected())
            {
                MessageBoxGalriTra.Show(this, "Please check your network.");
            }
            else
            {
                AddCamera();
            }
        }

        private void header1_AddCameraClick(object sender, EventArgs e)
        {
            // The account (its licences in use) is read again first; the add goes on once it is loaded.
            FreshBeforeAddCamera();
        }


        /// <summary>
        /// type -1 shows msg plus a link line; type 1 shows msg alone; types 2 and 3 show the label
        /// with empty text; any other type leaves both labels hidden. Exceptions are logged.
        /// </summary>
        private void refresh_FreeTrialLabel(string msg, int type)
        {
            try
            {
                freetryInfo.Visible = false;
                linkOrder.Visible = false;

                //ORDER NOW
                if (type == -1)
                {
                    freetryInfo.Links.Clear();
                    freetryInfo.ResetText();
                    linkOrder.Links.Clear();
                    linkOrder.ResetText();
                    int msgLength = msg.Length;
                    int ufcount = 0;
                    string ufnums = "";
                    // Sums FileList counts over all camera windows; every panel control is assumed
                    // to be a CameraWindow.
                    foreach (Control ctrl in _pnlCameras.Controls)
                    {
                        var _vcw = (CameraWindow)ctrl;
                        ufcount += _vcw.FileList.Count;
                    }

                    ufnums = "";
                    if (ufcount > 1) ufnums = string.Format(" {0} recordings not uploaded.", ufcount);
                    else if (ufcount == 1) ufnums = " 1 recording not uploaded.";

                    this.freetryInfo.Text = msg;
                    this.linkOrder.Text = ufnums + " Order a cloud recording service.";
                    freetryInfo.Visible = true;
                    linkOrder.Visible = true;
                    // The link starts just after ufnums and its leading space, and 32 is the
                    // length of "Order a cloud recording service.". For 3 files, ufnums has 27
                    // characters, so the link spans characters 28 to 59. With no files, the link
                    // starts at 1. The 32 must change if that text changes.
                    linkOrder.Links.Add(ufnums.Length + 1, 32, "-1");
                    linkOrder.LinkColor = Color.FromArgb(255, 136, 31);
                    linkOrder.ForeColor = Color.FromArgb(255, 136, 31);
                }
                if (type == 1)
                {
                    freetryInfo.Links.Clear();
                    freetryInfo.ResetText();
                    int msgLength = msg.Length;
                    freetryInfo.Text = msg;
                    freetryInfo.Visible = true;
                }
                if (type == 2)
                {
                    freetryInfo.Links.Clear();
                    freetryInfo.ResetText();
                    int msgLength = msg.Length;
                    freetryInfo.Text = "";
                    freetryInfo.Visible = true;
                }
                if (type == 3)
                {
                    freetryInfo.Links.Clear();
                    freetryInfo.ResetText();
                    int msgLength = msg.Length;
                    freetryInfo.Text = "";
                    freetryInfo.Visible = true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void header1_AccountClick(object sender, EventArgs e)
        {
            // Index 3 opens the settings dialog on its account page; 0 opens it on its first page.
            showControllerSettings(3);
        }

        private void header1_ViewClick(object sender, EventArgs e)
        {
            FormViewer frm = new FormViewer();
            frm.ShowDialog(this);
        }

        private void header1_SettingsClick(object sender, EventArgs e)
        {
            showControllerSettings(0);
        }

        private void header1_ShowPTZ(object sender, EventArgs e)
        {
            FormIntroduce frm = new FormIntroduce();
            frm.ShowDialog(this);
        }

        #region System Locked

        /// <summary>
        /// Modal; SaveConfig runs after the dialog closes, whatever its result.
        /// </summary>
        public void showControllerSettings(int index)
        {
            ControllerSettings con = new ControllerSettings(this, index);
            con.ShowDialog(this);
            SaveConfig();
        }

        /// <summary>
        /// sender carries the requested lock state as a boxed bool, not the clicked control.
        /// Locking requires a logon password, which is asked for first when none is set. FormLock's
        /// result then chooses: Yes locks the computer, No locks the window, OK locks the app, and
        /// anything else does nothing. Unlocking a locked app requires FormUnlock to return OK;
        /// otherwise the request is cancelled when e is a CancelEventArgs.
        /// </summary>
        private void header1_LockStateChanged(object sender, EventArgs e)
        {
            try
            {
                if ((bool)sender)
                {
                    checkcontainscreen();
                    //Lock the App
                    bool isLogonPasswordSet = Conf.HasLogonPassword;
                    if (!Conf.HasLogonPassword)
                    {
                        FormUpdateSecurePassword frm = new FormUpdateSecurePassword(true);
                        isLogonPasswordSet = frm.ShowDialog(this) == DialogResult.OK;
                    }

                    if (isLogonPasswordSet)
                    {
                        FormLock formLock = new FormLock(containscreen);
                        DialogResult dr = formLock.ShowDialog();

                        if (dr == DialogResult.Yes)
                        {
                            TALRORO.Common.Util.ComputerOperateUtil.LockComputer();
                        }
                        else if (dr == DialogResult.No)
                        {
                            lockWindow(true);
                        }
                        else if (dr == DialogResult.OK)
                        {
                            lockApp(true);
                        }
                    }
                }
                else
                {
                    //Unlock the app
                    if (Conf.Locked && new FormUnlock(false).ShowDialog(this) != DialogResult.OK)
                    {
                        // The tray menu passes null for e, so in that case nothing is cancelled
                        // and the handler just returns.
                        CancelEventArgs cancelArgs = e as CancelEventArgs;
                        if (cancelArgs != null)
                            cancelArgs.Cancel = true;
                        return;
                    }
                    else
                    {
                        // Reached when the app was not locked or FormUnlock succeeded; both lock
                        // modes are cleared and LockedApp is reset.
                        lockApp(false);
                        Conf.LockedApp = false;
                        lockWindow(false);
                    }

                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                MessageBoxGalriTra.Show(this, ex.Message);
            }
        }

        private void SetHeaderVisibility(bool visible)
        {
            pnlInfo.Visible = visible;
            pnlHeader.Visible = visible;
        }

        /// <summary>
        /// The lock flag is written to both Conf and Program.Conf, and both are saved. Unlike
        /// lockWindow, the tray keeps a menu while locked, but changecontexticon reduces it to the
        /// unlock item.
        /// </summary>
        private void lockApp(bool islock)
        {
            Conf.Locked = islock;
            Program.Conf.Locked = islock;
            Conf.LockedApp = islock;
            SaveConfig();
            Program.SaveConfig();

            header1.SetButtonEnables(islock ? false : true);

            SetHeaderVisibility(islock ? false : true);

            if (islock)
            {
                _pnlCameras.ContextMenuStrip = null;
                notifyIcon1.ContextMenuStrip = contextIcon;
                changecontexticon(islock);
            }
            else
            {
                _pnlCameras.ContextMenuStrip = contextLayOut;
                notifyIcon1.ContextMenuStrip = contextIcon;
                changecontexticon(islock);
            }

            LockAPP(islock);
        }

        /// <summary>
        /// Rebuilds the tray menu: the unlock item when locked, the exit item otherwise. A new
        /// unlock item is created on every call, even when it is not added.
        /// </summary>
        private void changecontexticon(bool islock)
        {
            ToolStripMenuItem toolStripMenuItem0 = new ToolStripMenuItem();
            toolStripMenuItem0.Size = new System.Drawing.Size(180, 22);
            toolStripMenuItem0.Text = "Unlock SelneTor VSS";
            toolStripMenuItem0.Click += new System.EventHandler(menuItem1_Click);
            contextIcon.Items.Clear();
            if (islock)
            {
                contextIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem0 });
            }               
            else
            {
                contextIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { exitToolStripMenuItem });
            }              
        }


        /// <summary>
        /// Same flags and header changes as lockApp, except LockedApp is left as it is and the tray
        /// menu is removed entirely while locked.
        /// </summary>
        private void lockWindow(bool islock)
        {
            Conf.Locked = islock;
            Program.Conf.Locked = islock;
            SaveConfig();
            Program.SaveConfig();

            header1.SetButtonEnables(islock ? false : true);
            SetHeaderVisibility(islock ? false : true);

            if (islock)
            {
                _pnlCameras.ContextMenuStrip = null;
                notifyIcon1.ContextMenuStrip = null;
            }
            else
            {
                _pnlCameras.ContextMenuStrip = contextLayOut;
                notifyIcon1.ContextMenuStrip = contextIcon;
            }

            LockScreen(islock);
        }
        #endregion System Locked

        private void header1_LogoffClick(object sender, EventArgs e)
        {
            if (MessageBoxGalriTra.Show(this, AppResource.Areyousuretologoff, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Logoff();
            }
        }

        /// <summary>
        /// The cleared password and the islogoff flag are saved before the helper processes are
        /// killed, the app exits and the restart begins. Any exception is logged, and the remaining
        /// steps are skipped.
        /// </summary>
        public void Logoff()
        {
            try
            {
                Program.Conf.PasswordSelneTor = "";   //Clear the old password since Logging off

                LogUtil.LogInfo("Logging off the app.");
                Program.Conf.islogoff = true;
                Program.SaveConfig();
                TALRORO.Common.Util.ProcessUtil.KillProcess("VSSMonitor");
                TALRORO.Common.Util.ProcessUtil.KillProcess("Screencontrol");
                ShowMessage(AppResource.LoggingOff);
                Exit();
                Program.ReStartApplication(false);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void headerInfo1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The handlers are attached only once, guarded by the "initialized" tag on contextLayOut,
        /// so repeated calls do not stack them. The layout highlight and the lock and full-screen
        /// states are refreshed on every call.
        /// </summary>
        private void InitContextMenu()
        {
            if (contextLayOut.Tag?.ToString() != "initialized")
            {
                mi160x120.Tag = TALRORO.Common.Enums.EnumLayout.K_4_3;
                mi320x240.Tag = TALRORO.Common.Enums.EnumLayout.S_4_3;
                mi640x480.Tag = TALRORO.Common.Enums.EnumLayout.M_4_3;
                miNative.Tag = TALRORO.Common.Enums.EnumLayout.Fit;
                miOptimised.Tag = TALRORO.Common.Enums.EnumLayout.Cust;


                mi1_1.Click += toolStripMenuItem1_Click;
                mi2_2.Click += toolStripMenuItem1_Click;
                mi3_3.Click += toolStripMenuItem1_Click;
                mi4_4.Click += toolStripMenuItem1_Click;
                // Requests the opposite of the current lock state, with null event args.
                miLock.Click += (obj, argc) => { header1_LockStateChanged(!isLockedScreen, null); };
                miAddCamera.Click += (obj, argc) => { CheckAndAddCamera(); };
                miViewer.Click += (obj, argc) => { header1_ViewClick(null, null); };
                miSettings.Click += (obj, argc) => { showControllerSettings(0); };
                miLogOff.Click += (obj, argc) => { header1_LogoffClick(null, null); };
                // There are three cases. From normal state, the window enters full screen with the
                // page kept. When not normal but shorter than the primary screen, it toggles with
                // the page kept. Otherwise it rebuilds the layout as LayoutMode_rows by
                // LayoutMode_rows first, and the page is not restored. fullclick is non-zero only
                // during Fullscreen_Click: 1 in the first two cases, 2 in the last.
                miScreen.Click += (obj, argc) => 
                {
                    if (isNormalState)
                    {
                        fullclick = 1;
                        pagenumber = Pagebox.SelectedIndex;
                        Fullscreen_Click(null, null);
                        // isscreenfull and its time are recorded only for a one-row layout whose
                        // selected window is an IP source.
                        if (Conf.LayoutMode_rows == 1 && CurrentMainForm.SelectedCameraWindow.winstype == EnumVideoSourceType.IP)
                        {
                            isscreenfull = true;
                            screenfulltime = DateTime.Now;
                        }
                            
                        Pagebox.SelectedIndex = pagenumber;
                        fullclick = 0;
                    }
                    else
                    {
                        if (this.Height < Screen.PrimaryScreen.Bounds.Height)
                        {
                            fullclick = 1;
                            pagenumber = Pagebox.SelectedIndex;
                            Fullscreen_Click(null, null);
                            Pagebox.SelectedIndex = pagenumber;
                            fullclick = 0;
                        }
                        else
                        {
                            fullclick = 2;
                            pagenumber = Pagebox.SelectedIndex;
                            UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
                            Fullscreen_Click(null, null);
                            fullclick = 0;
                        }
                        isscreenfull = false;
                    }
                    foreach (Control c in _pnlCameras.Controls)
                    {
                        CameraWindow obj1 = (CameraWindow)c;
                        setViewerSize(obj1);
                    }
                };
                contextLayOut.Tag = "initialized";
            }


            //HighlightContextMenu
            EnumLayout layout = (EnumLayout)Conf.LayoutMode;
            // Items whose Tag equals the current LayoutMode get the selected image; other tagged
            // items lose theirs, and untagged items are left alone.
            foreach (ToolStripItem menu in contextLayOut.Items)
            {
                if (menu.Tag != null)
                {
                    if (menu.Tag is EnumLayout && (EnumLayout)menu.Tag == layout)
                    {
                        menu.Image = Properties.Resources.layoutselected;
                    }
                    else menu.Image = null;
                }
            }

            //Sync Lock, Fullscreen
            if (isLockedScreen)
            {
                miAddCamera.Enabled = false;
                miViewer.Enabled = false;
                miSettings.Enabled = false;
                miLogOff.Enabled = false;
                miLock.Text = "Unlock";

                miScreen.Text = "Quit Full Screen";
                miScreen.Enabled = false;
            }
            else
            {
                miAddCamera.Enabled = true;
                miViewer.Enabled = true;
                miSettings.Enabled = true;
                miLogOff.Enabled = true;
                miScreen.Enabled = true;

                miLock.Text = "Lock";

                if (isNormalState)
                    miScreen.Text = "Full Screen";
                else
                {
                    // Outside normal state, a window shorter than the primary screen still counts
                    // as not full screen.
                    if (this.Height < Screen.PrimaryScreen.Bounds.Height)
                        miScreen.Text = "Full Screen";
                    else
                        miScreen.Text = "Quit Full Screen";
                }
            }
        }

        private void _pnlCameras_Click(object sender, EventArgs e)
        {
            _pnlCameras.Focus();
            if (Conf.Locked)
            {
                header1_LockStateChanged(false, new CancelEventArgs());
            }
        }

        /// <summary>
        /// A Cust tag resets the custom layout to 0 by 0; other layout enum tags do nothing here. A
        /// string tag such as "3,3" is parsed into rows and columns, and it must hold two numbers.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ToolStripItem toolStripMenu = sender as ToolStripItem;
            if (toolStripMenu.Tag != null)
            {
                if (toolStripMenu.Tag is TALRORO.Common.Enums.EnumLayout)
                {
                    if ((TALRORO.Common.Enums.EnumLayout)toolStripMenu.Tag == TALRORO.Common.Enums.EnumLayout.Cust)
                    {
                        UpdateCustCameraLayout(0, 0);
                        SyncRadioBtnViewer();
                    } 
                }
                else if (toolStripMenu.Tag is string)
                {
                    int[] layoutlist = TALRORO.Common.Util.StringUtil.StrToIntArray(toolStripMenu.Tag?.ToString() ?? "", ',');
                    if (layoutlist != null && layoutlist.Length > 0)
                    {
                        UpdateCustCameraLayout(layoutlist[0], layoutlist[1]);
                        SyncRadioBtnViewer();
                    }
                }
            }
        }

        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            // normLocation is stored only for a window smaller than the screen width and
            // working-area height and not below its minimum size, so maximized or full-screen
            // positions are never stored.
            if ((this.Width < Screen.PrimaryScreen.Bounds.Width) && (this.Height < SystemInformation.WorkingArea.Height) && (this.Width >= this.MinimumSize.Width) && (this.Height >= this.MinimumSize.Height))
            {
                normLocation = this.Location;
            }
            
        }



        private void _pnlCameras_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }


        #region System Tray Icon

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A minimized window is restored and shown before BaseExitAPP runs.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            this.Show();
            BaseExitAPP();
        }

        #endregion System Tray Icon

        private void MainForm_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing while minimized or unless LayoutMode is 6. If the panel does not match
        /// borderPanel1's client area, the panel is resized and the method returns without saving.
        /// Otherwise each camera window gets an equal cell, less 1 pixel, and its position is
        /// scaled by the ratios. The results are copied into Camobject and saved with SaveCamObjs.
        /// </summary>
        private void _pnlCameras_CustSizeChanged(float wRatio, float hRatio)
        {
            if (ismin)
                return;
            if (Conf.LayoutMode == 6)
            {
                if (borderPanel1.ClientRectangle.Width != _pnlCameras.Width || borderPanel1.ClientRectangle.Height != _pnlCameras.Height)
                {
                    _pnlCameras.Width = borderPanel1.ClientRectangle.Width;
                    _pnlCameras.Height = borderPanel1.ClientRectangle.Height;
                    return;
                }
                else
                {
                    // Example: a 1200-pixel-wide panel with RowNum 3 gives cw = 400, so each
                    // window gets a width of 399.
                    int cw = _pnlCameras.Width / _pnlCameras.RowNum;
                    int ch = _pnlCameras.Height / _pnlCameras.ColumnNum;
                    foreach (Control c in _pnlCameras.Controls)
                    {
                        CameraWindow _vcw = (CameraWindow)c;
                        _vcw.Width = cw - 1;
                        _vcw.Height = ch - 1;
                        // The position is scaled by 1 plus the ratio: Top 300 with hRatio 0.1
                        // becomes 330, and StrToInt falls back to 0 if the value cannot be
                        // converted.
                        _vcw.Top = TALRORO.Common.Util.StringUtil.StrToInt(_vcw.Top + (_vcw.Top * hRatio), 0);
                        _vcw.Left = TALRORO.Common.Util.StringUtil.StrToInt(_vcw.Left + (_vcw.Left * wRatio), 0);
                        _vcw.Camobject.width = _vcw.Width;
                        _vcw.Camobject.height = _vcw.Height;
                        _vcw.Camobject.x = _vcw.Left;
                        _vcw.Camobject.y = _vcw.Top;
                        adjustPosition(_vcw);
                    }
                }
                SaveCamObjs();
            }
            
        }

        private void borderPanel1_SizeChanged(object sender, EventArgs e)
        {
        }
    }
}
