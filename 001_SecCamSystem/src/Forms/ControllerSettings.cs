/*
 * Handles the actions of the settings dialog. These are saving general and storage settings,
 * switching the camera grid layout, setting or changing the lock-screen and account passwords,
 * showing the encryption-password page and filling in the account summary.
 * buttonSaveDirectory_Click copies control values into MainForm.Conf and Program.Conf and moves
 * the local cache to a new media directory on a thread-pool worker. It also pushes live-view, call
 * and remote-control changes to connected WebRTC users, and may start an elevated helper and offer
 * a reboot. The password handlers share confirmPassword and, for changes and removals, end in
 * changePasswordSuccess, which calls selectPasswordPanel to pick the visible panel. Account data
 * arrives through VMCameraAccount events, which initialViewModels subscribes and
 * unInitialViewModels must remove, and loadData renders it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.Util;
using SecCamSystem.ViewModels;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using System.Diagnostics;
using TALRORO.Common.WebRTC;
using System.Reflection;
using System.IO;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Enums;
using TALRORO.APILibrary;
using SecCamSystem.Controls;
namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        /// <summary>
        /// Applies every setting on the page in one pass. The monitor settings are assigned and
        /// saved with MainForm.SaveConfig first, so they are kept even if a later step fails. When
        /// something throws, the outer catch only shows the message: values assigned before the
        /// failure stay in memory and the later ones, including Program.SaveConfig, are skipped.
        /// </summary>
        private void buttonSaveDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // True when the power-off checkbox differs from the stored value. It is taken
                // before the next line overwrites that value, and later decides whether the
                // elevated helper runs.
                bool _isMonitoroff = MainForm.Conf.EnableAutoTurnOffMonitor != ckbPowerOffMonitor.Checked;

                MainForm.Conf.EnableAutoTurnOffMonitor = ckbPowerOffMonitor.Checked;
                // A timeout that comes out as 0 is replaced by 5, so MonitorTurnedOffInMins is
                // never stored as 0 here.
                int timeoutvalue = TALRORO.Common.Util.StringUtil.StrToInt(dropMonitorTimeout.Value, 0);
                if (timeoutvalue == 0)
                    timeoutvalue = 5;

                MainForm.Conf.MonitorTurnedOffInMins = timeoutvalue;
                MainForm.MonitorturnoffTime = System.DateTime.Now;
                MainForm.SaveConfig();
                System.IO.DriveInfo driveInfo = null;
                string mediaDir = MainForm.Conf.MediaDirectory;
                string newLocalPath = txtMediaDirectory.Text.Trim();
                // Both paths get a trailing backslash before the comparison, so 'D:\Media' and
                // 'D:\Media\' count as the same directory and no copy starts. The comparison is
                // otherwise exact and case-sensitive, so 'd:\media\' and 'D:\Media\' are treated
                // as different and do trigger a move.
                if (!newLocalPath.EndsWith("\\")) newLocalPath += "\\";
                if (!mediaDir.EndsWith("\\")) mediaDir += "\\";

                if (mediaDir != newLocalPath)
                {
                    // Both cache folders are derived through GetCacheDirectory from the local
                    // roots, not from Conf. mediaDir still holds the old root after MediaDirectory
                    // is overwritten below, so the copy source stays correct.
                    var currentcacheDir = SecCamSystem.MainForm.GetCacheDirectory(mediaDir, TALRORO.Common.Enums.EnumFolderType.LocalCache, "");
                    string newCacheDir = SecCamSystem.MainForm.GetCacheDirectory(newLocalPath, TALRORO.Common.Enums.EnumFolderType.LocalCache, "");

                    string drive = "";
                    // The drive root is everything up to and including the first backslash, e.g.
                    // 'E:\Media\Cache\' gives 'E:\'. The resulting driveInfo is captured by the
                    // worker below for its free-space checks.
                    drive = newCacheDir.Substring(0, newCacheDir.IndexOf('\\') + 1);
                    try
                    {
                        // A drive whose root folder does not exist, such as an unused letter,
                        // shows the select-drive error and returns. The monitor settings saved
                        // above stay saved, and MediaDirectory is left unchanged.
                        driveInfo = new System.IO.DriveInfo(drive);
                        if (!System.IO.Directory.Exists(driveInfo.Name))
                        {
                            SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.SelectLocalDrive, SecCamSystem.Resources.AppResource.Error);
                            return;

                        }
                    }
                    catch
                    {
                        // Any exception from building DriveInfo for that root ends here with the
                        // same text, but shown without a caption.
                        SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.SelectLocalDrive);
                        return;

                    }
                    // CreateDirectory also creates any missing parent folders of the new media
                    // root.
                    if (!System.IO.Directory.Exists(txtMediaDirectory.Text))
                        System.IO.Directory.CreateDirectory(newLocalPath);
                    // btnSave stays disabled until the worker's final UI callback re-enables it,
                    // whether the copy succeeds, fails or is declined.
                    this.btnSave.Enabled = false;

                    // This is set before the copy is queued, so the rest of the application
                    // already uses the new root while files are still being copied in the
                    // background.
                    MainForm.Conf.MediaDirectory = newLocalPath;

                    // The copy runs on a thread-pool thread so the dialog stays responsive. The
                    // handler does not wait for it and goes on to store the remaining settings at
                    // once.
                    System.Threading.ThreadPool.QueueUserWorkItem((O) =>
                                                            {
                                                                string error = "";
                                                                try
                                                                {
                                                                    DirectoryInfo dir = new DirectoryInfo(currentcacheDir);
                                                                    // Sums the length of every file in the old cache,
                                                                    // subfolders included. The total is compared with
                                                                    // the free space on the target drive.
                                                                    FileInfo[] files = dir.GetFiles("*.*", SearchOption.AllDirectories);
                                                                    long dirsize = 0;
                                                                    foreach (var file in files)
                                                                    {
                                                                        dirsize += file.Length;
                                                                    }
                                                                    // The minimum is configured in MB and compared in
                                                                    // bytes, e.g. 500 MB is 524,288,000 bytes. Only this
                                                                    // branch and the catch below set an error; every other
                                                                    // path ends with the success message.
                                                                    if (driveInfo.AvailableFreeSpace < ((long)MainForm.Conf.MinDriveSpaceMB * 1024 * 1024))
                                                                        error = string.Format(SecCamSystem.Resources.AppResource.NotEnoughSpaceOnDrive, driveInfo.Name, MainForm.Conf.MinDriveSpaceMB);
                                                                    else if (driveInfo.AvailableFreeSpace <= dirsize)
                                                                    {
                                                                        // Free space in whole gigabytes, rounded down by
                                                                        // integer division: 3.7 GB free gives 3, and that
                                                                        // number fills the {1} slot of the prompt.
                                                                        int sizeGB = (int)(driveInfo.AvailableFreeSpace / (1024 * 1024 * 1024));

                                                                        // The worker cannot show a dialog itself, so the
                                                                        // Yes/No prompt is run on the UI thread through
                                                                        // Invoke. Invoke blocks the worker until the user
                                                                        // answers, and only Yes copies.
                                                                        if ((DialogResult)this.Invoke(new Func<DialogResult>(() => SecCamSystem.AppCode.MessageBoxGalriTra.Show(this
                                                                            , string.Format("There is no enough space on drive: {0}, the local cache need at least {1} GB. Are you sure to save to drive: {0}?", driveInfo.Name, sizeGB)
                                                                            , "", System.Windows.Forms.MessageBoxButtons.YesNo))) ==
DialogResult.Yes)
                                                                            TALRORO.Common.Util.FileSystemUtil.CopyAllFiles(currentcacheDir, newCacheDir, true, true, true, 0);
                                                                    }
                                                                    else
                                                                        TALRORO.Common.Util.FileSystemUtil.CopyAllFiles(currentcacheDir, newCacheDir, true, true, true, 0);

                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // Failures while sizing or copying are logged and
                                                                    // their message is shown. MediaDirectory has already
                                                                    // been switched to the new root by then.
                                                                    TALRORO.Common.Util.LogUtil.LogError(ex);
                                                                    error = ex.Message;
                                                                }
                                                                // Runs after every worker path, including the catch,
                                                                // through mUISync.Execute. It re-enables btnSave and
                                                                // shows either the error text or the success
                                                                // message.
                                                                mUISync.Execute(new Action(() =>
                                                                {
                                                                    btnSave.Enabled = true;
                                                                    if (error != "")
                                                                    {
                                                                        SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, error);
                                                                    }
                                                                    else
                                                                    {
                                                                        SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.SaveDirectorySuccess);

                                                                    }
                                                                }));
                                                            });
                }
                MainForm.Conf.DeleteFilesOlderThanDays = System.Convert.ToInt32(System.Convert.ToDouble(numDays.Value));
                // Storage management is run immediately, so the new retention value takes effect
                // on save.
                MainForm.CurrentMainForm.RunStorageManagement();
                // Store-packaged builds switch the startup task through UWPAutoRun, other builds
                // through Program.RegisterInStartup. The store branch stores the flag before the
                // call and the other branch after it.
                if (Program.RunningInStore)
                {
                    Program.Conf.AutoRun = cbAutoRun.Checked;
                    TALRORO.Common.Util.UWPAutoRun.UpdateStartupTaskState(Program.Conf.AutoRun, "SelneTor Virtual Security System");
                }
                else
                {
                    Program.RegisterInStartup(cbAutoRun.Checked);
                    Program.Conf.AutoRun = cbAutoRun.Checked;
                }
                Program.Conf.ServiceRun = cbServiceRun.Checked;
                Program.Conf.AutoUpdate = ckbAutoUpdate.Checked;
                Program.Conf.Enablemin = cbEnablemin.Checked;
                // The stored flag is compared before the next line overwrites it. Only an actual
                // change of the hardware-encode setting marks recording cameras for restart.
                if (Program.Conf.HWAccelEncode != cbEncodeHWAccel.Checked) restartCamera();
                Program.Conf.HWAccelEncode = cbEncodeHWAccel.Checked;

                // Live view, reboot, network check, call and remote-control flags are stored only
                // when a WebRTC server exists. Without one, those checkboxes are not saved at all.
                if (MainForm.CurrentMainForm.webRTCServer != null)
                {
                    // Each transition is found by comparing the stored flag with the checkbox
                    // before it is overwritten. Turning live view off sends property 0 and removes
                    // the live viewer, turning it on sends 1, and no change sends nothing.
                    if (Program.Conf.EnableLive && !cbWebrtc.Checked)
                    {
                        MainForm.CurrentMainForm.webRTCServer.SetSignlRProperty(0);
                        MainForm.CurrentMainForm.RemoveCameraLiveViewer();
                    }
                    if (!Program.Conf.EnableLive && cbWebrtc.Checked)
                    {
                        MainForm.CurrentMainForm.webRTCServer.SetSignlRProperty(1);
                    }
                    Program.Conf.EnableLive = cbWebrtc.Checked;
                    // The new live-view flag is mirrored into WellaNoSystem.Instance and the
                    // server's isWebRTC right away, not only into Program.Conf.
                    TALRORO.Common.WellaNoSystem.Instance.EnableLiveViewing = Program.Conf.EnableLive;
                    Program.Conf.EnableRebootCamera = cbEnableRebootCamera.Checked;
                    Program.Conf.CheckCameraNetwork = cbCheckNetwork.Checked;
                    MainForm.CurrentMainForm.webRTCServer.isWebRTC = cbWebrtc.Checked;
                    // Turning calls off or on sets call to "0" or "1" on every user entry. Only
                    // users that are not local viewers are also sent a "camproperty" command;
                    // local viewers just get the field change.
                    if (Program.Conf.EnableCall && !cbCall.Checked)
                    {
                        foreach (var valuePair in MainForm.CurrentMainForm.webRTCServer.UserList)
                        {
                            valuePair.Value.call = "0";
                            if (!valuePair.Value.islocalview)
                                valuePair.Value.SendCommond("camproperty");
                        }
                    }
                    if (!Program.Conf.EnableCall && cbCall.Checked)
                    {
                        foreach (var valuePair in MainForm.CurrentMainForm.webRTCServer.UserList)
                        {
                            valuePair.Value.call = "1";
                            if (!valuePair.Value.islocalview)
                                valuePair.Value.SendCommond("camproperty");
                        }
                    }
                    // setCameraControl reads cbRemote itself, so it can run before
                    // EnableRemoteCameraControl is updated on the next line.
                    if (Program.Conf.EnableRemoteCameraControl != cbRemote.Checked)
                    {
                        setCameraControl();
                    }
                    Program.Conf.EnableRemoteCameraControl = cbRemote.Checked;
                    Program.Conf.EnableCall = cbCall.Checked;
                }
                // EnableSSL is copied into the shared instance on every save, whether or not it
                // changed in this dialog.
                TALRORO.Common.WellaNoSystem.Instance.UseSSL = Program.Conf.EnableSSL;

                // All Program.Conf assignments above are persisted together here; MainForm.Conf
                // was saved at the start.
                Program.SaveConfig();
                // The helper runs only on Windows 8 or newer, and only when automatic power-off
                // was just switched on or off. The argument built below is "0" when it was
                // switched on and "1" when it was switched off.
                if (IsWindows8OrNewer() && _isMonitoroff)
                {
                    // UseShellExecute with the runas verb asks Windows for elevation. If the user
                    // declines, Start throws, and the outer catch shows the message and skips the
                    // reboot offer. WaitForExit blocks the UI thread until the helper ends.
                    System.Diagnostics.Process process = new System.Diagnostics.Process()
                    {
                        StartInfo = { UseShellExecute = true }
                    };
                    string strPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    // The helper is looked up in the folder of the running assembly, not in the
                    // current working directory.
                    process.StartInfo.FileName = strPath + "\\LorvoTor.exe";
                    process.StartInfo.Arguments = "/chgturnoffmonitor " + (MainForm.Conf.EnableAutoTurnOffMonitor ? "0" : "1");
                    process.StartInfo.Verb = "runas";
                    process.Start();
                    process.WaitForExit();
                    int cmdresult = process.ExitCode;
                    // Answering Yes calls Reboot, which starts an immediate restart and quits the
                    // application.
                    if(SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.Settings_RebootComputer, SecCamSystem.Resources.AppResource.Sys_Information, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        Reboot(mainForm);
                    }
                }
                else
                {
                    // When the media directory changed, the success message comes from the
                    // background worker, so it is not shown here as well. The elevated-helper
                    // branch above shows no success message at all.
                    if (mediaDir == newLocalPath)
                        SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.SaveDirectorySuccess);
                }
            }
            catch (Exception ex)
            {
                // Shown without a caption. Settings assigned before the exception are not rolled
                // back.
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, ex.Message);
            }
        }
        /// <summary>
        /// For each camera tile, finds the WebRTC users viewing that camera. With remote control
        /// on, it pushes the camera's stop and record state; with it off, it sends a plain
        /// "camproperty" refresh. The stop value is inverted relative to the setting: a stopped
        /// camera sends "0" and a running one "1", while an open record setting sends "1".
        /// </summary>
        private void setCameraControl()
        {
            foreach (Control control in MainForm.CurrentMainForm._pnlCameras.Controls)
            {
                // Every child of _pnlCameras must be a CameraWindow; the direct cast throws
                // InvalidCastException on any other control.
                CameraWindow cameraWindow = (CameraWindow)control;
                string camStop = cameraWindow.Camobject.settings.IsStopCamera ? "0" : "1";
                string camRecord = cameraWindow.Camobject.settings.IsOpenRecord ? "1" : "0";
                if (MainForm.CurrentMainForm.webRTCServer != null)
                {
                    foreach (var valuePair in MainForm.CurrentMainForm.webRTCServer.UserList)
                    {
                        // Users whose Cancel token is already signalled are skipped before any
                        // send, as are users that are not connected.
                        if (valuePair.Value.Cancel.Token.IsCancellationRequested) continue;
                        // A user is matched by comparing srcCameraID with the string form of the
                        // camera's id.
                        if (valuePair.Value.srcCameraID == cameraWindow.Camobject.id.ToString() && valuePair.Value.isConnected)
                        {
                            if (cbRemote.Checked)
                                valuePair.Value.SendCamProperty(camStop, camRecord, cameraWindow.recordInSchedule, "", "", "", false);
                            else
                                valuePair.Value.SendCommond("camproperty");//tell remote to update propertype
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Marks only cameras that are currently recording with IsNeedRestart; idle cameras are
        /// left alone. It walks this.mainForm's panel, not MainForm.CurrentMainForm's.
        /// </summary>
        private void restartCamera()
        {
            foreach (Control control in this.mainForm._pnlCameras.Controls)
            {
                CameraWindow cameraWindow = (CameraWindow)control;
                if (cameraWindow.IsRecording) cameraWindow.IsNeedRestart = true;
            }
        }
        /// <summary>
        /// Starts shutdown.exe with "-r -t 0", a restart with no delay, and then quits the
        /// application. A failure in either step is logged and swallowed, and the method returns
        /// true in every case.
        /// </summary>
        public static bool Reboot(MainForm mainForm)
        {
            try
            {
                System.Diagnostics.Process.Start("shutdown.exe", "-r -t 0");
                mainForm.QuitApp();
            }
            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
            return true;
        }

        /// <summary>
        /// Writes the CSEnabled DWORD under HKLM\System\CurrentControlSet\Control\Power as 1 or 0.
        /// Opening the key for writing needs administrator rights; without them OpenSubKey throws
        /// instead of returning null. A missing key leaves the method without writing anything.
        /// </summary>
        public static void EnableStandbyState(bool enabled)
        {
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.LocalMachine;
            // On a 64-bit operating system the 64-bit view of HKLM is opened explicitly instead of
            // the default view of the running process.
            if (Environment.Is64BitOperatingSystem)
                registry = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

            Microsoft.Win32.RegistryKey registryKey = registry.OpenSubKey(@"System\CurrentControlSet\Control\Power", true);//连接方式(可读可写)
            if (registryKey != null)
            {
                if (registryKey != null)
                    registryKey.SetValue(@"CSEnabled", enabled ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);

            }
        }
        /// <summary>
        /// Fires for both the radio that is unchecked and the one that is checked, and only the
        /// checked one acts. A Tag holding an EnumLayout selects that preset. Any other Tag is
        /// parsed as "cols,rows", e.g. "3,2" gives 3 columns and 2 rows, and the mode switches to
        /// LayoutCustomCam.
        /// </summary>
        private void radLayout_CheckedChanged(object sender, EventArgs e)
        {
            var radio = sender as RadioButton;
            if (radio.Checked)
            {
                TALRORO.Common.Enums.EnumLayout layout;
                // Stays {0, 0} for preset layouts, so UpdateCustCameraLayout then receives 0
                // columns and 0 rows.
                int[] colRow = new int[2];
                if (radio.Tag is TALRORO.Common.Enums.EnumLayout)
                {
                    layout = (TALRORO.Common.Enums.EnumLayout)radio.Tag;
                    MainForm.Conf.LayoutMode = (int)layout;
                }
                else
                {
                    MainForm.Conf.LayoutMode = (int)TALRORO.Common.Enums.EnumLayout.LayoutCustomCam;

                    // A null Tag becomes an empty string. The parsed array is then indexed at 0
                    // and 1, so a custom Tag must yield at least two numbers.
                    colRow = TALRORO.Common.Util.StringUtil.StrToIntArray(radio.Tag?.ToString() ?? "", ',');
                    MainForm.Conf.LayoutMode_cols = colRow[0];
                    MainForm.Conf.LayoutMode_rows = colRow[1];
                }
                MainForm.SaveConfig();
                // The layout is saved even when no main form exists yet; only the live update of
                // the grid is skipped.
                if (MainForm.CurrentMainForm == null) return;
                MainForm.CurrentMainForm.UpdateCustCameraLayout(colRow[0], colRow[1]);
                MainForm.CurrentMainForm.SyncRadioBtnViewer();
            }
        }

        /// <summary>
        /// Rejects a new password that is blank after trimming, and a confirmation that differs;
        /// each case shows an error and moves focus to the offending box. The confirmation compares
        /// untrimmed text, so "abc " and "abc" differ even though callers store the trimmed value.
        /// </summary>
        private bool confirmPassword(TextBox txtnew, TextBox txtconfirm)
        {
            if (txtnew.Text.Trim() == "")
            {
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.NullNewPassword, SecCamSystem.Resources.AppResource.Error);
                txtnew.Focus();
                return false;
            }
            if (txtconfirm.Text != txtnew.Text)
            {
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.DifferentNewPassword, SecCamSystem.Resources.AppResource.Error);
                txtconfirm.Focus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only the radio that becomes checked calls selectPasswordPanel, so one switch between
        /// options refreshes the panel once.
        /// </summary>
        private void radpassword_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as RadioButton).Checked)
            {
                selectPasswordPanel();
            }
        }
        /// <summary>
        /// On the encryption option the browser panel is shown; on the lock-screen option with no
        /// lock password stored, the set-password panel. Every other case just clears the
        /// change-password fields.
        /// </summary>
        private void selectPasswordPanel()
        {
            // The change fields and their buttons, unless the lock-screen case below covers them.
            pnlChangePassword.BringToFront();
            showButtons(pnlChangePassword, new List<Button>() { btnChange, btnRemoveLockPassword });
            if (radEncrypt.Checked)
            {
                // The set page of the encryption password, or its change page once the account has
                // keys (FormEncryptPassword's addresses), in the panel's browser; the page's script
                // calls back alertMessage.
                pnlEncrypt.BringToFront();
                showButtons(pnlEncrypt, new List<Button>());
                webBrowser1.ObjectForScripting = this;
                webBrowser1.Navigate(string.IsNullOrEmpty(Program.PublicKey) ? FormEncryptPassword.URLSET : FormEncryptPassword.URLCHANGE);
            }
            else
            {
                if (radLockscreen.Checked)
                {
                    if (string.IsNullOrEmpty(MainForm.Conf.LockPassword))
                    {
                        pnlSetLockscreenPsd.BringToFront();
                        showButtons(pnlSetLockscreenPsd, new List<Button>() { btnOkSetLockPsd });
                    }
                    else
                    {
                        clearPnlChangePasswordTexts();
                    }
                }
                else
                {
                    clearPnlChangePasswordTexts();
                }
            }
        }

        /// <summary>
        /// Stores the trimmed lock password only after confirmPassword passes, then empties both
        /// boxes. selectPasswordPanel then finds a stored password and shows the change panel
        /// instead of the set panel.
        /// </summary>
        private void btnOkSetLockPsd_Click(object sender, EventArgs e)
        {
            if (!confirmPassword(txtsetLockpsd, txtsetlockconifrmpsd))
                return;
            MainForm.Conf.LockPassword = txtsetLockpsd.Text.Trim();
            SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.SetLockPasswordSuccess);
            txtsetLockpsd.Text = "";
            txtsetlockconifrmpsd.Text = "";
            selectPasswordPanel();
        }

        /// <summary>
        /// The current password is checked only when its box is visible, and it is compared
        /// untrimmed with the stored value. Setting LockPassword to "" makes the
        /// selectPasswordPanel call inside changePasswordSuccess show the set-password panel again.
        /// </summary>
        private void btnRemoveLockPassword_Click(object sender, EventArgs e)
        {
            if (txtCurrentPswd.Visible && txtCurrentPswd.Text != MainForm.Conf.LockPassword)
            {
                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.OldPasswordWrong, SecCamSystem.Resources.AppResource.Error);
                txtCurrentPswd.Focus();
                return;
            }
            if (SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.AreyousureRemoveLockPassword, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                MainForm.Conf.LockPassword = "";
                changePasswordSuccess();
            }
        }

        /// <summary>
        /// Two separate flows. With radSelneTor checked, the account password is changed through
        /// the API asynchronously and the method returns. With radLockscreen checked, the local
        /// lock password is changed synchronously. With neither checked, nothing happens.
        /// </summary>
        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            if (radSelneTor.Checked)
            {
                // The checks stop at the first failure, in this order: an empty current password
                // when its box is shown, an empty new password, an empty confirmation, new equal
                // to current, mismatch, the weak-password policy, then similarity to the
                // customer's names or email.
                if (txtCurrentPswd.Visible && txtCurrentPswd.Text.Trim() == "")
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Please input your current password.");
                    return;
                }
                if (txtnewpassword.Text.Trim() == "")
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Please input your new password.");
                    return;
                }
                if (txtconfirmPassword.Text.Trim() == "")
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Please input your confirm password.");
                    return;
                }
                if (txtCurrentPswd.Visible && txtCurrentPswd.Text == txtnewpassword.Text)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The new password and current password are the same.");
                    return;
                }
                if (!confirmPassword(txtnewpassword, txtconfirmPassword))
                    return;
                // Both policy checks return here without a message of their own.
                // IsPasswordPartOfUserInfo shows its reason itself, and it is given the untrimmed
                // new password.
                if (TALRORO.Common.Util.PasswordPolicy.IsPasswordAbsolutelyWeak(Program.Conf.UsernameSelneTor.Trim(), txtnewpassword.Text.Trim()))
                    return;
                if (IsPasswordPartOfUserInfo(TALRORO.Common.WellaNoSystem.Instance.Customer, txtnewpassword.Text))
                    return;
                // The button stays disabled until the API callback re-enables it, whatever the
                // result.
                btnChange.Enabled = false;
                string newpassword = txtnewpassword.Text.Trim();
                // The result handler is wrapped in ControlInvokeUtil.Invoke so that the control
                // updates run through the form, not on whatever thread delivers the callback.
                TALRORO.APILibrary.APIUtil.Instance.APIUpdatePassword(
                    TALRORO.Common.Enums.EnumPasswordType.SelneTorPassword,
                    txtCurrentPswd.Text.Trim(),
                     newpassword,
                    new Action<TALRORO.WindowsPhoneDataEntities.MOD.FuncResult<bool>>(r =>
                    {
                        TALRORO.Common.Util.ControlInvokeUtil.Invoke(this, new System.Windows.Forms.MethodInvoker(() =>
                        {
                            btnChange.Enabled = true;

                            if (r.Result)
                            {
                                // On success the new password is kept in memory, encrypted and
                                // saved in Program.Conf, and HasLogonPassword is set and saved in
                                // MainForm.Conf. On failure r.Description is shown and the fields
                                // are kept so the user can correct them.
                                Program.CurretnPassword = newpassword;
                                Program.EncryptPassword(newpassword);
                                Program.SaveConfig();
                                MainForm.Conf.HasLogonPassword = true;
                                MainForm.SaveConfig();
                                changePasswordSuccess();
                            }
                            else
                            {
                                SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, r.Description);
                                txtCurrentPswd.Focus();

                            }
                        }));
                    }));
                return;
            }
            if (radLockscreen.Checked)
            {
                // Unlike the account flow, the current lock password is always compared, visible
                // box or not, and the comparison is untrimmed.
                if (txtCurrentPswd.Text != MainForm.Conf.LockPassword)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.OldPasswordWrong, SecCamSystem.Resources.AppResource.Error);
                    txtCurrentPswd.Focus();
                    return;
                }
                if (!confirmPassword(txtnewpassword, txtconfirmPassword))
                    return;
                MainForm.Conf.LockPassword = txtnewpassword.Text.Trim();
                changePasswordSuccess();
            }
        }
        /// <summary>
        /// Returns true to reject the password, after showing a reason; a null customer or password
        /// is rejected without a message. First name, last name, both name concatenations and email
        /// are checked in that order, and empty fields are skipped. A field rejects the password if
        /// it contains it, or if removing the field from the password leaves fewer than 5
        /// characters.
        /// </summary>
        public bool IsPasswordPartOfUserInfo(TALRORO.Common.ICustomers cust, string password)
        {
            if (cust == null || password == null)
                return true;

            // Lowercasing both sides makes every check case-insensitive, so "ANN" in a password
            // matches the first name "Ann".
            password = password.ToLower();

            string firstn = (cust.FirstName ?? "").ToLower();
            string lastn = (cust.LastName ?? "").ToLower();
            string email = (cust.EmailAddress ?? "").ToLower();

            if (firstn != "")
            {
                // This tests whether the field contains the password. The password "ann" is
                // rejected for the first name "Joanna"; "joanna1" is not caught here but by the
                // next test, which leaves "1".
                if (firstn.IndexOf(password) >= 0)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The password is a substring of firstname.");
                    return true;
                }
                // Every occurrence of the field is removed. With first name "ann", the password
                // "annann12" leaves "12", under 5 characters, and is rejected, while "ann12345x"
                // leaves "12345x" and passes. Any password shorter than 5 characters is rejected
                // whenever the field is non-empty.
                if (password.Replace(firstn, "").Length < 5)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                    return true;
                }
            }
            if (lastn != "")
            {
                if (lastn.IndexOf(password) >= 0)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The password is a substring of lastname.");
                    return true;
                }
                if (password.Replace(lastn, "").Length < 5)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                    return true;
                }
            }
            // The names are joined without a separator, so "Ann" and "Lee" give "annlee" here and
            // "leeann" below. With only one name set, both joins equal that name and repeat its
            // checks.
            string fl = firstn + lastn;
            if (fl != "")
            {
                if (fl.IndexOf(password) >= 0)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The password is a substring of firstname + lastname.");
                    return true;
                }
                if (password.Replace(fl, "").Length < 5)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                    return true;
                }
            }
            string lf = lastn + firstn;
            if (lf != "")
            {
                if (lf.IndexOf(password) >= 0)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The password is a substring of lastname + firstname.");
                    return true;
                }
                if (password.Replace(lf, "").Length < 5)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                    return true;
                }
            }
            if (email != "")
            {
                if (email.IndexOf(password) >= 0)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "The password is a substring of emailaddress.");
                    return true;
                }
                if (password.Replace(email, "").Length < 5)
                {
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Shared ending of the successful change and removal paths. It shows the success text,
        /// empties the change fields and reselects the panel so it matches the new password state.
        /// </summary>
        private void changePasswordSuccess()
        {
            SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.ChangePasswordSuccess);
            clearPnlChangePasswordTexts();
            selectPasswordPanel();
        }
        private void clearPnlChangePasswordTexts()
        {
            txtCurrentPswd.Text = "";
            txtnewpassword.Text = "";
            txtconfirmPassword.Text = "";
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {



        }
        /// <summary>
        /// Public so the page loaded in webBrowser1 can call it through ObjectForScripting.
        /// selectPasswordPanel runs before MainForm.GetEncryptInfo, so the page it loads is chosen
        /// from Program.PublicKey as it stands at that moment.
        /// </summary>
        public void alertMessage(string str)
        {
            SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.EncryptionSetSuccess);
            selectPasswordPanel();
            MainForm.GetEncryptInfo();
        }

        /// <summary>
        /// Subscribes to events of a shared static view model. unInitialViewModels must remove the
        /// same handlers, or the static events keep referencing this form after it closes.
        /// </summary>
        private void initialViewModels()
        {
            SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.Loaded += VMCameraAccount_Loaded;
            SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.FailLoaded += VMCameraAccount_FailLoaded;
        }
        private void unInitialViewModels()
        {
            SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.Loaded -= VMCameraAccount_Loaded;
            SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.FailLoaded -= VMCameraAccount_FailLoaded;
        }

        /// <summary>
        /// loadData is run through ControlInvokeUtil.Invoke because it writes to the form's labels.
        /// </summary>
        private void VMCameraAccount_Loaded(object sender, EventArgs e)
        {
            TALRORO.Common.Util.ControlInvokeUtil.Invoke(this, new MethodInvoker(loadData));
        }
        /// <summary>
        /// Acts only while btnrefresh is disabled, which btnrefresh_Click and the empty-account
        /// branch of loadData set. It re-enables the button, shows the error text from e.Arg and
        /// still renders any account loaded earlier.
        /// </summary>
        private void VMCameraAccount_FailLoaded(object sender, TALRORO.Common.EventHandlers.TEventArgs<string> e)
        {
            if (!btnrefresh.Enabled)
            {
                TALRORO.Common.Util.ControlInvokeUtil.Invoke(this, new MethodInvoker(() =>
                {
                    btnrefresh.Enabled = true;
                    SecCamSystem.AppCode.MessageBoxGalriTra.Show(this, e.Arg);
                    if (SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.CameraAccount != null)
                        loadData();
                }));
            }
        }
        /// <summary>
        /// Renders CameraAccount into the labels. With no account it clears them, disables
        /// btnrefresh and asks the main form to refresh; loadData itself or the FailLoaded handler
        /// re-enables the button later.
        /// </summary>
        private void loadData()
        {
            try
            {
                btnrefresh.Enabled = true;
                var acc = SecCamSystem.ViewModels.StaticViewModels.VMCameraAccount.CameraAccount;

                if (acc != null)
                {
                    this.lbValueCash.Text = acc.FormatedCash;
                    this.lbValueEmail.Text = acc.Email;

                    // TotalLicenses is filled here and then replaced below with the used/total
                    // form.
                    this.lbValueTotalLicenses.Text = acc.LicenceSum.ToString();
                    this.lbValueUsedLicenses.Text = acc.LicenceUsed.ToString();
                    this.lbValueUsername.Text = acc.Name;
                    this.lbValueUserType.Text = acc.UserType;
                    this.lblValueResolution.Text = acc.Resolution;
                    this.lblValueRetention.Text = acc.Retention + " days";
                    this.lblValueExpirationDate.Text = TALRORO.Common.Util.StringUtil.UTCStringFullToDate(acc.ExpirationDate).ToString();
                    // Exceptions inside this block only turn the expiration date red; the labels
                    // already filled above keep their values.
                    try
                    {
                        //premium user
                        if (acc.UserType == "Paid User")
                        {
                            lbservice.Visible = true;
                            lbservice.Text = "Premium";
                            lkmore.Visible = false;
                        }
                        else if (acc.UserType == "Free")
                        {
                            // Paid accounts show a "Premium" label and hide the more-info link.
                            // "Free" and any other user type show the link and hide the label, and
                            // lkApp gets an empty link area, which makes it unclickable.
                            lkmore.Visible = true;
                            lbservice.Visible = false;
                            lkmore.Text = "Free basic (more info)";
                            lkApp.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
                            // LinkArea(12, 9) starts after "Free basic (", which is 12 characters,
                            // and covers the 9 characters of "more info", so only those words are
                            // clickable. Below, "Free (" is 6 characters, hence a start of 6.
                            lkmore.LinkArea = new System.Windows.Forms.LinkArea(12, 9);
                        }
                        else
                        {
                            //free user
                            lkmore.Visible = true;
                            lbservice.Visible = false;
                            lkmore.Text = "Free (more info)";
                            lkApp.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
                            lkmore.LinkArea = new System.Windows.Forms.LinkArea(6, 9);
                        }
                        //license
                        if (acc.LicenceUsed > acc.LicenceSum)
                        {
                            // When the licenses are overused, the text shows used/total in red
                            // with "(exceeded)", e.g. 5 used of 4 gives "5/4(exceeded)". Otherwise
                            // it shows "3/4" in grey.
                            lbValueTotalLicenses.ForeColor = System.Drawing.Color.Red;
                            lbValueTotalLicenses.Text = acc.LicenceUsed.ToString() + "/" + acc.LicenceSum.ToString() + "(exceeded)";
                        }
                        else
                        {
                            lbValueTotalLicenses.ForeColor = System.Drawing.Color.FromArgb(0x66, 0x66, 0x66);
                            lbValueTotalLicenses.Text = acc.LicenceUsed.ToString() + "/" + acc.LicenceSum.ToString();
                        }
                        //expiredate
                        if (acc.ExpirationDate == "12/31/9999 11:59:59 PM")
                        {
                            // That exact string is treated as no expiry, so both the value and its
                            // caption label are blanked. Otherwise a date after now is grey, and a
                            // date at or before now is red.
                            lblValueExpirationDate.Text = "";
                            lbExpiratedate.Text = "";
                        }
                        else if (TALRORO.Common.Util.StringUtil.UTCStringFullToDate(acc.ExpirationDate) > System.DateTime.Now)
                        {
                            lblValueExpirationDate.ForeColor = System.Drawing.Color.FromArgb(0x66, 0x66, 0x66);
                        }
                        else
                        {
                            lblValueExpirationDate.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
                        }
                    }
                    catch
                    {
                        lblValueExpirationDate.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
                    }
                }
                else
                {
                    clear();
                    btnrefresh.Enabled = false;
                    MainForm.CurrentMainForm.RefreshAccount();
                }

            }
            catch (Exception ex)
            {
                // Failures outside the inner block are only logged, which can leave the labels
                // partly filled.
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Blanks the value labels only. Colours, the caption of the expiration date and the
        /// visibility of the service label and link set by loadData stay as they were.
        /// </summary>
        private void clear()
        {
            this.lbValueCash.Text = "";
            this.lbValueEmail.Text = "";
            this.lbValueTotalLicenses.Text = "";
            this.lbValueUsedLicenses.Text = "";
            this.lbValueUsername.Text = "";
            this.lbValueUserType.Text = "";
            this.lblValueResolution.Text = "";
            this.lblValueRetention.Text = "";
            this.lblValueExpirationDate.Text = "";
        }
        /// <summary>
        /// Clears the labels and disables the button before requesting fresh data, so the button
        /// cannot start another refresh until loadData or the FailLoaded handler re-enables it.
        /// </summary>
        private void btnrefresh_Click(object sender, EventArgs e)
        {
            clear();
            btnrefresh.Enabled = false;
            MainForm.CurrentMainForm.RefreshAccount();
        }
        /// <summary>
        /// The link handlers open pages in the external browser through BrowserUtil.Navigate. Most
        /// build on WellaNoSystem.Instance.UrlBase, so they follow whatever base the shared
        /// instance holds at click time.
        /// </summary>
        private void linklbSelneTor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase);
        }

        private void linklbTalroro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate("www.wellano.example");
        }

        private void lklbSelneTor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/SelneTor/About/About.aspx");
        }

        private void lklbSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/SelneTor/Support/Support.aspx");
        }
        private void lklbSource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/file/df.aspx/publish/wellano/selnetorSoftware/SelneTor_VSS_Solution_Manual.pdf");
        }

        private void lklbScreenrecording_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/file/df.aspx/publish/wellano/selnetorSoftware/ScreenRecording_ComputerMonitoring.pdf");
        }

        /// <summary>
        /// imBtVideo, lklbYoutube and btvideo all open the same support-video page.
        /// </summary>
        private void imBtVideo_Click(object sender, EventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void lklbYoutube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void btvideo_Click(object sender, EventArgs e)
        {
            TALRORO.Common.Util.BrowserUtil.Navigate(TALRORO.Common.WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }
        /// <summary>
        /// Introduction_Click and lbServiceIntroduce_Click both show a new FormIntroduce modally,
        /// owned by this form, which blocks the settings dialog until it closes.
        /// </summary>
        public void Introduction_Click(object sender, EventArgs e)
        {
            FormIntroduce introduction = new FormIntroduce();
            introduction.ShowDialog(this);
        }

        private void lbServiceIntroduce_Click(object sender, EventArgs e)
        {
            FormIntroduce introduction = new FormIntroduce();
            introduction.ShowDialog(this);
        }

        /// <summary>
        /// The subscription address is fetched from GetmanageSubscribeUrl at click time instead of
        /// being built from UrlBase.
        /// </summary>
        private void btnSubScribe_Click(object sender, EventArgs e)
        {
            string url= TALRORO.Common.WellaNoSystem.Instance.GetmanageSubscribeUrl();
            TALRORO.Common.Util.BrowserUtil.Navigate(url);
            return;
        }
    }
}
