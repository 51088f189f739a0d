/*
 * Implements the settings dialog's handlers: saving general options (monitor power-off, media
 * directory, retention, autorun, hardware acceleration, live streaming and calls), switching the
 * camera layout, setting, changing and removing passwords, showing camera account details, opening
 * help pages, and clearing or copying logs. The save handler writes MainForm.Conf and Program.Conf
 * and persists each through its own SaveConfig. When the media directory changes, it copies the
 * old public cache to the new location on a thread-pool thread and reports back through mUISync.
 * An account password change goes through a remote API call whose callback is marshalled back to
 * the form, while a lock screen password is checked and stored locally. Account details come from
 * the shared camera-account view model, whose Loaded and FailLoaded events are hooked by
 * initialViewModels and released by unInitialViewModels.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.Enums;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.Resources;
using System.Collections.Generic;
using System.IO;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.ViewModels;

namespace SecCamSystem.Forms
{
    public partial class ControllerSettings : FormBase
    {
        /// <summary>
        /// Applies the settings on the form in one pass. Monitor settings are saved first. A
        /// changed media directory is then validated synchronously, and its cache copy runs in the
        /// background while the remaining settings are applied. The final success message is shown
        /// here only when the directory is unchanged and the monitor turn-off branch did not run,
        /// because the background copy reports its own result.
        /// </summary>
        private void buttonSaveDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                // Captured before the assignment below, so that the helper process and reboot
                // prompt at the end run only when the checkbox value actually differs from the
                // stored one.
                bool turnOffMonitorChanged = (MainForm.Conf.EnableAutoTurnOffMonitor != ckbPowerOffMonitor.Checked);
                MainForm.Conf.EnableAutoTurnOffMonitor = ckbPowerOffMonitor.Checked;
                // A dropdown value that does not parse, or parses to 0, falls back to 5 minutes.
                // For example, an empty value gives the default 0 from StrToInt and then becomes
                // 5.
                int schneduleTimeout = StringUtil.StrToInt(dropMonitorTimeout.Value, 0);
                if (schneduleTimeout == 0)
                    schneduleTimeout = 5;
                MainForm.Conf.MonitorTurnedOffInMins = schneduleTimeout;
                MainForm.MonitorturnoffTime = DateTime.Now;
                // Persists the monitor settings at once, so they remain saved even when the drive
                // checks below return early.
                MainForm.SaveConfig();

                System.IO.DriveInfo di = null;
                //check if drive changed
                string currentMediaDir = MainForm.Conf.MediaDirectory;
                string destMediaDir = txtMediaDirectory.Text.Trim();
                // Both paths get a trailing backslash before they are compared, so for example
                // D:\Media and D:\Media\ count as the same directory and no copy is started.
                if (!destMediaDir.EndsWith("\\"))
                    destMediaDir += "\\";

                if (!currentMediaDir.EndsWith("\\"))
                    currentMediaDir += "\\";

                if (currentMediaDir != destMediaDir)
                {
                    // The public cache folder is resolved under both the old and the new media
                    // roots; the old one is the copy source and the new one is the copy target.
                    string currentcacheDir = MainForm.GetCacheDirectory(currentMediaDir, TALRORO.Common.Enums.EnumFolderType.Public, "");
                    string newCacheDir = MainForm.GetCacheDirectory(destMediaDir, TALRORO.Common.Enums.EnumFolderType.Public, "");
                    string destDrive = "";
                    // Keeps everything up to and including the first backslash as the drive root,
                    // so a cache path on drive E gives E:\. A path with no backslash gives IndexOf
                    // -1, then Substring(0, 0), an empty string, which the DriveInfo constructor
                    // rejects and the catch below reports.
                    destDrive = newCacheDir.Substring(0, newCacheDir.IndexOf('\\') + 1);
                    try
                    {
                        di = new System.IO.DriveInfo(destDrive);
                        // Directory.Exists on the drive root returns false for a letter with no
                        // ready volume, so such a drive is refused before anything is created or
                        // copied.
                        if (!System.IO.Directory.Exists(di.Name))
                        {
                            MessageBoxGalriTra.Show(this, AppResource.SelectLocalDrive, AppResource.Error);
                            return;
                        }
                    }
                    catch
                    {
                        // DriveInfo throws for a string that is not a valid drive name; that case
                        // is reported with the same message, but without a caption.
                        MessageBoxGalriTra.Show(this, AppResource.SelectLocalDrive);
                        return;
                    }
                    // Creates the new media folder when it is missing; CreateDirectory also
                    // creates any missing parent folders along the way.
                    if (!System.IO.Directory.Exists(txtMediaDirectory.Text))
                    {
                        System.IO.Directory.CreateDirectory(destMediaDir);
                    }
                    // Save stays disabled until the background copy reports back through mUISync,
                    // so a second move cannot be started while one is still running.
                    btnSave.Enabled = false;
                    // The new directory is assigned in Conf before the copy starts, and nothing
                    // below reverts it if the copy throws.
                    MainForm.Conf.MediaDirectory = destMediaDir;

                    // The copy runs on a thread-pool thread. The lambda captures di and both cache
                    // paths, and this handler carries on applying the remaining settings without
                    // waiting for it.
                    System.Threading.ThreadPool.QueueUserWorkItem((O) =>
                    {
                        string error = "";
                        try
                        {
                            System.IO.DirectoryInfo folderInfo = new DirectoryInfo(currentcacheDir);
                            // Adds up the size of every file under the old cache, including
                            // subfolders, so it can be compared with the free space on the target
                            // drive.
                            FileInfo[] foldFiles = folderInfo.GetFiles("*.*", SearchOption.AllDirectories);
                            Int64 cacheDir_Byte = 0;
                            foreach (FileInfo item in foldFiles)
                            {
                                cacheDir_Byte += item.Length;
                            }
                            // First check: when free space is below the configured minimum, the
                            // copy is skipped and an error is set. With MinDriveSpaceMB = 500, the
                            // threshold is 500 × 1024 × 1024 = 524,288,000 bytes. Second check:
                            // when free space is at most the cache size, the user is asked before
                            // copying.
                            if (di.AvailableFreeSpace < MainForm.Conf.MinDriveSpaceMB * 1024 * 1024)
                            {
                                error = string.Format(AppResource.NotEnoughSpaceOnDrive, di.Name, MainForm.Conf.MinDriveSpaceMB);
                            }
                            else if (di.AvailableFreeSpace <= cacheDir_Byte)
                            {
                                // Converts free bytes to whole gigabytes (2^30 bytes), truncating,
                                // so 3.7 GiB of free space is shown as 3.
                                int cacheDir_GB = (int)(di.AvailableFreeSpace / 1073741824);
                                // The prompt has to run on the UI thread, so it is sent through
                                // Invoke, which blocks this worker thread until the user answers.
                                // The copy happens only on Yes.
                                if ((DialogResult)this.Invoke(new Func<DialogResult>(() => MessageBoxGalriTra.Show(this, string.Format("There is no enough space on drive: {0}, the local cache need at least {1} GB. Are you sure to save to drive: {0}?", di.Name, cacheDir_GB), "", MessageBoxButtons.YesNo))) == DialogResult.Yes)
                                {
                                    FileSystemUtil.CopyAllFiles(currentcacheDir, newCacheDir, true, true, true);
                                }
                            }
                            else
                            {
                                FileSystemUtil.CopyAllFiles(currentcacheDir, newCacheDir, true, true, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex);
                        }
                        // mUISync returns to the UI thread to re-enable Save and to show either
                        // the space error or the success message.
                        mUISync.Execute(() =>
                        {
                            btnSave.Enabled = true;
                            if (error != "")
                            {
                                MessageBoxGalriTra.Show(this, error);
                            }
                            else
                            {
                                MessageBoxGalriTra.Show(this, AppResource.SaveDirectorySuccess);
                            }
                        });
                    });

                }
                // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to
                // the even value, so 2.5 gives 2 and 3.5 gives 4.
                MainForm.Conf.DeleteFilesOlderThanDays = Convert.ToInt32(Convert.ToDouble(numDays.Value));
                MainForm.CurrentMainForm.RunStorageManagement();

                // Store-packaged runs register autorun through the UWP startup task; other runs go
                // through Program.RegisterInStartup. In both branches Program.Conf.AutoRun ends up
                // holding the checkbox value.
                if (Program.RunningInStore)
                {
                    Program.Conf.AutoRun = cbAutoRun.Checked;
                    UWPAutoRun.UpdateStartupTaskState(Program.Conf.AutoRun, "SelneTor Virtual Security System");
                }
                else
                {
                    Program.RegisterInStartup(cbAutoRun.Checked);
                    Program.Conf.AutoRun = cbAutoRun.Checked;
                }
                Program.Conf.ServiceRun = cbServiceRun.Checked;
                Program.Conf.AutoUpdate = ckbAutoUpdate.Checked;
                Program.Conf.EnableSSL = cbEnableSSL.Checked;
                Program.Conf.Enablemin = cbEnablemin.Checked;
                // The comparison is made against the stored values before they are overwritten
                // below, so recording cameras are flagged for restart only when a hardware
                // acceleration setting actually changes.
                if (Program.Conf.HWAccelDecode != cbDecodeHWAccel.Checked || Program.Conf.HWAccelEncode != cbEncodeHWAccel.Checked)
                {
                    restartCamera();
                }
                Program.Conf.HWAccelDecode = cbDecodeHWAccel.Checked;
                Program.Conf.HWAccelEncode = cbEncodeHWAccel.Checked;
                // Live and call changes are applied only while the WebRTC server object exists;
                // when it is null, EnableLive and EnableCall keep their old values.
                if (MainForm.CurrentMainForm.webRTCServer != null)
                {
                    // Transitions are found by comparing the old EnableLive value with the
                    // checkbox. Going from on to off removes the connected camera IDs from the
                    // server, going from off to on adds them, and no change does neither.
                    // updatecameraID runs before either call.
                    if (Program.Conf.EnableLive && cbWebrtc.Checked == false)
                    {
                        MainForm.CurrentMainForm.updatecameraID();
                        MainForm.CurrentMainForm.webRTCServer.RemoveOldCameraID(MainForm.CurrentMainForm.webRTCServer.conncamIDs);
                    }
                    if (Program.Conf.EnableLive == false && cbWebrtc.Checked == true)
                    {
                        MainForm.CurrentMainForm.updatecameraID();
                        MainForm.CurrentMainForm.webRTCServer.AddNewCameraID(MainForm.CurrentMainForm.webRTCServer.conncamIDs);
                    }
                    Program.Conf.EnableLive = cbWebrtc.Checked;
                    MainForm.CurrentMainForm.webRTCServer.isWebRTC = cbWebrtc.Checked;
                    // Calls follow the same rule: only when the setting flips does each connected
                    // user get call set to "0" or "1", followed by a camproperty command.
                    if (Program.Conf.EnableCall && !cbCall.Checked)
                    {
                        foreach (var item in MainForm.CurrentMainForm.webRTCServer.UserList)
                        {
                            item.Value.call = "0";
                            item.Value.SendCommond("camproperty");
                        }
                    }
                    if (!Program.Conf.EnableCall && cbCall.Checked)
                    {
                        foreach (var item in MainForm.CurrentMainForm.webRTCServer.UserList)
                        {
                            item.Value.call = "1";
                            item.Value.SendCommond("camproperty");
                        }
                    }
                    Program.Conf.EnableCall = cbCall.Checked;
                }

                // Copied to the WellaNoSystem instance before saving, so the running instance uses
                // the new SSL setting.
                WellaNoSystem.Instance.UseSSL = Program.Conf.EnableSSL;
                Program.SaveConfig();

                // Runs only when monitor turn-off has just been switched on or off. The argument
                // passed below is "0" when it is switched on and "1" when it is switched off.
                if (IsWindows8OrNewer() && turnOffMonitorChanged)
                {
                    // UseShellExecute together with the runas verb asks Windows for elevation. If
                    // the user declines, Process.Start throws, and the outer catch shows the
                    // message. WaitForExit blocks the UI until the helper finishes; only then is
                    // the reboot offered.
                    Process p = new Process();
                    p.StartInfo.UseShellExecute = true;
                    // The helper executable is looked up in the folder of the running assembly,
                    // not in the current working directory.
                    string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                    p.StartInfo.FileName = path + "\\LorvoTor.exe";
                    p.StartInfo.Arguments = "/chgturnoffmonitor " + (MainForm.Conf.EnableAutoTurnOffMonitor ? "0" : "1");
                    p.StartInfo.Verb = "runas";
                    p.Start();
                    p.WaitForExit();

                    if (MessageBoxGalriTra.Show(this, AppResource.Settings_RebootComputer, AppResource.Sys_Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        Reboot(mainForm);
                    }
                }
                else if (currentMediaDir == destMediaDir)
                    MessageBoxGalriTra.Show(this, AppResource.SaveDirectorySuccess);
            }
            catch (Exception ex)
            {
                // Any exception from the synchronous steps is shown as a message. Settings
                // assigned or saved before the throw stay in effect.
                MessageBoxGalriTra.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Flags each camera window that is currently recording for restart and leaves the others
        /// unchanged. Every control in the camera panel is cast to CameraWindow, so the panel is
        /// expected to hold only camera windows; any other control makes the cast throw.
        /// </summary>
        private void restartCamera()
        {
            foreach (object obj in this.mainForm._pnlCameras.Controls)
            {
                CameraWindow win = (CameraWindow)(Control)obj;
                if (win.IsRecording)
                {
                    win.IsNeedRestart = true;
                }

            }
        }

        /// <summary>
        /// Starts an immediate restart through shutdown.exe with a zero-second delay, then quits
        /// the application. Any error is logged, and the method returns true in every case.
        /// </summary>
        public static bool Reboot(MainForm mainForm)
        {
            try
            {
                Process.Start("shutdown.exe", "-r -t 0");
                mainForm.QuitApp();
            }
            catch (Exception e)
            {
                LogUtil.LogError(e);
            }
            return true;
        }

        //Restore the registry value for Windows desktop PC Standby
        public static void EnableStandbyState(bool enabled)
        {
            // On a 64-bit OS the 64-bit registry view is opened explicitly, so the 64-bit view is
            // used even when the process itself runs as 32-bit.
            RegistryKey lmROOTKEY;
            if (Environment.Is64BitOperatingSystem)
                lmROOTKEY = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            else
                lmROOTKEY = Registry.LocalMachine;

            // The key is opened writable, which needs write access to HKLM. When the key is
            // absent, nothing is written; otherwise CSEnabled is stored as a DWORD of 1 or 0.
            RegistryKey targetKey = lmROOTKEY.OpenSubKey(@"System\CurrentControlSet\Control\Power", true);
            if (targetKey != null)
            {
                if (targetKey != null)
                    targetKey.SetValue("CSEnabled", enabled ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Only the button that becomes checked acts, so the event raised by the button being
        /// unchecked does nothing. A Tag holding an EnumLayout selects a preset layout, and 0 and 0
        /// are then passed as the custom size. Any other Tag is read as "cols,rows" and stored as
        /// Custom; for example, "4,3" gives 4 columns and 3 rows.
        /// </summary>
        private void radLayout_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdBut = (sender as RadioButton);
            if (rdBut.Checked)
            {
                EnumLayout layout;
                int[] strs = new int[2];
                if (rdBut.Tag is EnumLayout)
                {
                    layout = (EnumLayout)rdBut.Tag;
                    MainForm.Conf.LayoutMode = (int)layout;
                }
                else
                {
                    MainForm.Conf.LayoutMode = (int)EnumLayout.Custom;
                    // A null Tag becomes an empty string. strs[0] and strs[1] are read straight
                    // afterwards, so the parsed array has to contain at least two entries.
                    strs = StringUtil.StrToIntArray(rdBut.Tag?.ToString() ?? "", ',');
                    MainForm.Conf.LayoutMode_cols = strs[0];
                    MainForm.Conf.LayoutMode_rows = strs[1];
                }
                MainForm.SaveConfig();
                MainForm.CurrentMainForm.UpdateCustCameraLayout(strs[0], strs[1]);
                MainForm.CurrentMainForm.SyncRadioBtnViewer();
            }
        }

        /// <summary>
        /// Fails with a message, and moves focus to the offending box, when the new password is
        /// blank after trimming or when the confirmation differs. The equality test uses the
        /// untrimmed text, so "abc " and "abc" count as different.
        /// </summary>
        private bool confirmPassword(TextBox txtnew, TextBox txtconfirm)
        {
            if (txtnew.Text.Trim() == "")
            {
                MessageBoxGalriTra.Show(this, AppResource.NullNewPassword, AppResource.Error);
                txtnew.Focus();
                return false;
            }

            if (txtconfirm.Text != txtnew.Text)
            {
                MessageBoxGalriTra.Show(this, AppResource.DifferentNewPassword, AppResource.Error);
                txtconfirm.Focus();
                return false;
            }
            return true;
        }

        private void radpassword_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdBut = (sender as RadioButton);
            if (rdBut.Checked)
            {
                selectPasswordPanel();
            }
        }

        /// <summary>
        /// Does nothing while encryption is selected. For the lock screen with no lock password
        /// set, it brings the set-password panel forward with its OK button; in the other cases it
        /// only clears the change-password boxes.
        /// </summary>
        private void selectPasswordPanel()
        {
            if (!radEncrypt.Checked)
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
        /// Stores the trimmed password once both boxes agree, then clears them. The final
        /// selectPasswordPanel call now finds a lock password and so does not show the set-password
        /// panel again.
        /// </summary>
        private void btnOkSetLockPsd_Click(object sender, EventArgs e)
        {
            if (!confirmPassword(txtsetLockpsd, txtsetlockconifrmpsd))
            {
                return;
            }
            MainForm.Conf.LockPassword = txtsetLockpsd.Text.Trim();
            MessageBoxGalriTra.Show(this, AppResource.SetLockPasswordSuccess);
            txtsetLockpsd.Text = "";
            txtsetlockconifrmpsd.Text = "";
            selectPasswordPanel();
        }

        private void btnRemoveLockPassword_Click(object sender, EventArgs e)
        {
            // Removal needs an exact, untrimmed match with the current lock password and a Yes
            // answer; the lock password then becomes an empty string.
            if (txtCurrentPswd.Text != MainForm.Conf.LockPassword)
            {
                MessageBoxGalriTra.Show(this, AppResource.OldPasswordWrong, AppResource.Error);
                txtCurrentPswd.Focus();
                return;
            }
            if (MessageBoxGalriTra.Show(this, AppResource.AreyousureRemoveLockPassword, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                MainForm.Conf.LockPassword = "";
                changePasswordSuccess();
            }
        }

        /// <summary>
        /// Handles two modes. For the account password it checks for blanks, for a new password
        /// equal to the current one, for a matching confirmation, the PasswordPolicy strength test
        /// and similarity to the customer's details, and only then calls the remote API. For the
        /// lock screen password it checks the current value locally and stores the new one.
        /// </summary>
        private void buttonChangePassword_Click(object sender, EventArgs e)
        {
            if (radSelneTor.Checked)
            {
                if (txtCurrentPswd.Text.Trim() == "")
                {
                    MessageBoxGalriTra.Show(this, "Please input your current password.");
                    return;
                }

                if (txtnewpassword.Text.Trim() == "")
                {
                    MessageBoxGalriTra.Show(this, "Please input your new password.");
                    return;
                }


                if (txtconfirmPassword.Text.Trim() == "")
                {
                    MessageBoxGalriTra.Show(this, "Please input your confirm password.");
                    return;
                }

                if (this.txtCurrentPswd.Text == this.txtnewpassword.Text)
                {
                    MessageBoxGalriTra.Show(this, "The new password and current password are the same.");
                    return;
                }

                if (!confirmPassword(txtnewpassword, txtconfirmPassword))
                {
                    MessageBoxGalriTra.Show(this, "The new password and confirm password are the different.");
                    return;
                }

                if (PasswordPolicy.IsPasswordAbsolutelyWeak(Program.Conf.UsernameSelneTor.Trim(), txtnewpassword.Text.Trim()))
                {
                    return;
                }

                // IsPasswordPartOfUserInfo shows its own reason before returning true, so this
                // handler just returns.
                if (IsPasswordPartOfUserInfo(WellaNoSystem.Instance.Customer, txtnewpassword.Text))
                {
                    return;
                }

                // Disabled until the API callback runs, so a second change request cannot be sent
                // while one is pending.
                btnChange.Enabled = false;
                // The trimmed value is captured before the asynchronous call, so the callback
                // stores exactly what was sent even if the box is edited in the meantime.
                var newpassword = txtnewpassword.Text.Trim();
                TALRORO.APILibrary.APIUtil.Instance.ThreadAPIChangeEncrypPassword(newpassword, txtCurrentPswd.Text.Trim(), WellaNoSystem.Instance.Customer
                    , (fres) =>
                    {
                        ControlInvokeUtil.Invoke(this, () =>
                        {
                            btnChange.Enabled = true;
                            if (fres.Result)
                            {
                                // Only after the server accepts the change is the new password
                                // kept in memory, encrypted into the config and saved.
                                Program.CurretnPassword = newpassword;
                                Program.EncryptPassword(newpassword);

                                Program.SaveConfig();
                                changePasswordSuccess();
                            }
                            else
                            {
                                MessageBoxGalriTra.Show(this, fres.Description);
                                txtCurrentPswd.Focus();
                            }
                        });
                    });
            }
            else if (radLockscreen.Checked)
            {
                // The lock screen branch needs no server call: the current lock password must
                // match exactly, and confirmPassword shows its own error when the new pair fails.
                if (txtCurrentPswd.Text != MainForm.Conf.LockPassword)
                {
                    MessageBoxGalriTra.Show(this, AppResource.OldPasswordWrong, AppResource.Error);
                    txtCurrentPswd.Focus();
                    return;
                }

                if (!confirmPassword(txtnewpassword, txtconfirmPassword))
                {
                    return;
                }
                MainForm.Conf.LockPassword = txtnewpassword.Text.Trim();
                changePasswordSuccess();
            }
        }

        /// <summary>
        /// Returns true when the password is too close to the customer's first name, last name,
        /// either concatenation of the two, or email address. These are checked in that order, case
        /// is ignored, and a message is shown on the first hit. A null customer or a null password
        /// also returns true, without any message.
        /// </summary>
        public bool IsPasswordPartOfUserInfo(ICustomers cust, string password)
        {
            if (cust == null || password == null) return true;
            password = password.ToLower();
            var firstname = cust.FirstName == null ? "" : cust.FirstName.ToLower();
            var lastname = (cust.LastName == null ? "" : cust.LastName.ToLower());
            var email = (cust.EmailAddress == null ? "" : cust.EmailAddress.ToLower());

            if (firstname != "")
            {
                if (firstname.IndexOf(password) >= 0)
                {
                    MessageBoxGalriTra.Show(this, "The password is a substring of firstname.");
                    return true;
                }
                // Removes every occurrence of the name and rejects the password when fewer than 5
                // characters remain. With first name "ab", "abxy12" leaves "xy12" (4 characters)
                // and is rejected, while "abxyz12" leaves 5 and passes. Any password shorter than
                // 5 characters is therefore rejected whenever the name is non-empty.
                if ((password.Replace(firstname, "")).Length < 5)
                {
                    MessageBoxGalriTra.Show(this, "The password is firstname + very simple string.");
                    return true;
                }
            }
            if (lastname != "")
            {
                if (lastname.IndexOf(password) >= 0)
                {
                    MessageBoxGalriTra.Show(this, "The password is a substring of lastname.");
                    return true;
                }
                if ((password.Replace(lastname, "")).Length < 5)
                {
                    MessageBoxGalriTra.Show(this, "The password is lastname + very simple string.");
                    return true;
                }
            }
            // Both orders of the full name are tested; with first name "ab" and last name "cd",
            // "abcd" is checked here and "cdab" below.
            string fullname = (firstname + lastname);
            if (fullname != "")
            {
                if (fullname.IndexOf(password) >= 0)
                {
                    MessageBoxGalriTra.Show(this, "The password is a substring of firstname + lastname.");
                    return true;
                }
                if ((password.Replace(fullname, "")).Length < 5)
                {
                    MessageBoxGalriTra.Show(this, "The password is firstname + lastname + very simple string.");
                    return true;
                }
            }

            string fullname1 = (lastname + firstname);
            if (fullname1 != "")
            {
                if (fullname1.IndexOf(password) >= 0)
                {
                    MessageBoxGalriTra.Show(this, "The password is a substring of lastname + firstname.");
                    return true;
                }
                if ((password.Replace(fullname1, "")).Length < 5)
                {
                    MessageBoxGalriTra.Show(this, "The password is lastname + firstname + very simple string.");
                    return true;
                }
            }

            // The email address is held to the same two rules, so the password may be neither a
            // substring of it nor the email plus fewer than 5 other characters.
            if (email != "")
            {
                if (email.IndexOf(password) >= 0)
                {
                    MessageBoxGalriTra.Show(this, "The password is a substring of emailaddress.");
                    return true;
                }
                if ((password.Replace(email, "")).Length < 5)
                {
                    MessageBoxGalriTra.Show(this, "The password is emailaddress + very simple string.");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Common ending for every successful password change or removal: confirm, clear the boxes,
        /// then refresh the visible panel for the new state.
        /// </summary>
        private void changePasswordSuccess()
        {
            MessageBoxGalriTra.Show(this, AppResource.ChangePasswordSuccess);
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
        /// Shows the encryption-set message, refreshes the password panel and asks MainForm to
        /// reload the encryption information.
        /// </summary>
        public void alertMessage(String str)
        {
            MessageBoxGalriTra.Show(this, AppResource.EncryptionSetSuccess);
            selectPasswordPanel();

            MainForm.GetEncryptInfo();
        }

        /// <summary>
        /// Subscribes this form to the shared static view model. Because that model is static, each
        /// subscription here should be paired with a call to unInitialViewModels, which removes the
        /// same handlers.
        /// </summary>
        private void initialViewModels()
        {
            StaticViewModels.VMCameraAccount.Loaded += VMCameraAccount_Loaded;
            StaticViewModels.VMCameraAccount.FailLoaded += VMCameraAccount_FailLoaded;
        }

        private void unInitialViewModels()
        {
            StaticViewModels.VMCameraAccount.Loaded -= VMCameraAccount_Loaded;
            StaticViewModels.VMCameraAccount.FailLoaded -= VMCameraAccount_FailLoaded;
        }

        /// <summary>
        /// loadData updates controls, so it is run through ControlInvokeUtil against this form
        /// rather than directly on the thread that raised the event.
        /// </summary>
        void VMCameraAccount_Loaded(object sender, EventArgs e)
        {
            TALRORO.Common.Util.ControlInvokeUtil.Invoke(this, loadData);
        }

        void VMCameraAccount_FailLoaded(object sender, TALRORO.Common.EventHandlers.TEventArgs<string> e)
        {
            // Acts only while the refresh button is disabled, that is, while a refresh started by
            // this form is pending. It re-enables the button, shows the error text, and still
            // displays any account data already held.
            if (btnrefresh.Enabled != true)
            {
                TALRORO.Common.Util.ControlInvokeUtil.Invoke(this, () =>
                {
                    btnrefresh.Enabled = true;
                    MessageBoxGalriTra.Show(this, e.Arg);
                    if (StaticViewModels.VMCameraAccount.CameraAccount != null)
                        loadData();
                });
            }
        }

        /// <summary>
        /// Fills the labels from the cached account. When there is none, it clears them and asks
        /// MainForm to refresh, leaving the refresh button disabled until Loaded or FailLoaded
        /// arrives.
        /// </summary>
        private void loadData()
        {
            try
            {
                btnrefresh.Enabled = true;

                AccountBalance4Camera accountInfo = StaticViewModels.VMCameraAccount.CameraAccount;
                if (accountInfo != null)
                {
                    this.lbValueCash.Text = accountInfo.FormatedCash;
                    this.lbValueEmail.Text = accountInfo.Email;
                    this.lbValueTotalLicenses.Text = accountInfo.LicenceSum.ToString();
                    this.lbValueUsedLicenses.Text = accountInfo.LicenceUsed.ToString();
                    this.lbValueUsername.Text = accountInfo.Name;
                    this.lbValueUserType.Text = accountInfo.UserType;
                    this.lblValueResolution.Text = accountInfo.Resolution;
                    this.lblValueRetention.Text = accountInfo.Retention + " days";
                    // The text is set before the checks below; a date that fails to parse here is
                    // caught by the outer catch and only logged.
                    this.lblValueExpirationDate.Text = StringUtil.UTCStringFullToDate(accountInfo.ExpirationDate).ToString();
                    try
                    {
                        // This fixed string is treated as having no expiry, so both the value and
                        // its caption are blanked. A future date is shown in grey, a past date in
                        // red, and a parse failure inside this block also turns the label red.
                        if (accountInfo.ExpirationDate == "12/31/9999 11:59:59 PM")
                        {

                            this.lblValueExpirationDate.Text = "";
                            this.lbExpiratedate.Text = "";
                        }
                        else if (StringUtil.UTCStringFullToDate(accountInfo.ExpirationDate) > DateTime.Now)
                        {
                            this.lblValueExpirationDate.ForeColor = Color.FromArgb(102, 102, 102);
                        }
                        else
                        {
                            this.lblValueExpirationDate.ForeColor = Color.Red;
                        }
                    }
                    catch
                    {
                        this.lblValueExpirationDate.ForeColor = Color.Red;
                    }
                }
                else
                {
                    this.clear();
                    btnrefresh.Enabled = false;
                    MainForm.CurrentMainForm.RefreshAccount();
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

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
        /// Clears the labels and disables the button; the view model events re-enable it once the
        /// account reload succeeds or fails.
        /// </summary>
        private void btnrefresh_Click(object sender, EventArgs e)
        {
            this.clear();
            btnrefresh.Enabled = false;
            MainForm.CurrentMainForm.RefreshAccount();
        }

        private void linklbSelneTor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase);
        }

        private void linklbTalroro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate("www.cloud-storage.example");
        }

        private void lklbSelneTor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/SelneTor/About/About.aspx");
        }

        private void lklbSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/SelneTor/Support/Support.aspx");
        }

        private void lklbSource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/file/df.aspx/publish/wellano/selnetorSoftware/SelneTor_VSS_Solution_Manual.pdf");
        }

        private void lklbScreenrecording_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/file/df.aspx/publish/wellano/selnetorSoftware/ScreenRecording_ComputerMonitoring.pdf");
        }

        private void imBtVideo_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void lklbYoutube_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void lbServiceIntroduce_Click(object sender, EventArgs e)
        {
            FormIntroduce introduce = new FormIntroduce();
            introduce.ShowDialog(this);
        }

        private void btnSubScribe_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetmanageSubscribeUrl());
        }

        private void btnCloudSubScribe_Click(object sender, EventArgs e)
        {
            // Does nothing until account data has loaded. Exactly "Paid User" opens the video
            // subscription page. A type containing "free", in any case, opens the in-app upgrade
            // when OpenUpdateInAppLogical is true. Every other case also opens the video
            // subscription page.
            AccountBalance4Camera accountInfo = StaticViewModels.VMCameraAccount.CameraAccount;
            if (accountInfo != null)
            {
                if (accountInfo.UserType == "Paid User")
                {
                    BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());
                }
                else if (accountInfo.UserType.ToLower().Contains("free") && Program.OpenUpdateInAppLogical == true)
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
            // The confirmation defaults to No. On Yes, the visible box for the selected tab is
            // emptied and its file deleted: tab index 0 uses log file 0, and any other tab uses
            // log file 2.
            if (MessageBoxGalriTra.Show(this, AppResource.AreyousureDeletelogfile, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    string fileName = "";
                    if (tabEventLog.SelectedIndex == 0)
                    {
                        txtInfoLog.Text = "";
                        fileName = LogUtil.GetLogFile(0);
                    }
                    else
                    {
                        txtErrorLog.Text = "";
                        fileName = LogUtil.GetLogFile(2);
                    }
                    FileOperations.Delete(fileName);
                }
                catch (Exception ex)
                {
                    MessageBoxGalriTra.Show(this, ex.Message);
                }
            }
        }

        /// <summary>
        /// Clipboard.SetText throws on an empty string, so an empty log box is skipped instead of
        /// being copied.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (tabEventLog.SelectedIndex == 0)
            {
                if (!string.IsNullOrEmpty(txtInfoLog.Text))
                    Clipboard.SetText(txtInfoLog.Text);
            }
            else
            {
                if (!string.IsNullOrEmpty(txtErrorLog.Text))
                    Clipboard.SetText(txtErrorLog.Text);
            }
        }
    }
}
