/*
 * Drives the logon and sign-up screen shown before MainForm: it fills the logon fields from
 * Program.Conf, checks the input, and runs the logon on a background task whose callback marshals
 * each UI change back with Invoke. A successful logon saves the config, hides this form and opens
 * MainForm. A failed one is handled in one of four ways: the AutoLogin fallback, the
 * device-authorization dialog, a countdown retry, or a message box. Sign-up validates the fields,
 * rejects weak passwords, asks for agreement and creates the account; a successful creation can
 * chain straight into login. Panels sharing one area are switched by z-order with BringToFront.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SecCamSystem.Resources;
using SecCamSystem.AppCode;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using System.Runtime.InteropServices;
using SecCamSystem.Controls;
using TALRORO.APILibrary;

namespace SecCamSystem {
    /// <summary>
    /// Closing this form in any way ends the whole process through LoginForm_FormClosed, so the
    /// logon paths hide it rather than close it.
    /// </summary>
    public class LoginForm : Forms.FormBase {
        /// <summary>
        /// Show/hide toggle placed inside tbPassword; LoginForm_Load adds it only when no stored
        /// password was decrypted.
        /// </summary>
        private ImageButton btn = new ImageButton();
        /// <summary>
        /// One-second timer; each tick pings the monitor. It is stopped just before MainForm is
        /// opened.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// Count of automatic retries so far; it sets the countdown before the next retry (see the
        /// invalid-password branch in login).
        /// </summary>
        private int retrynum = 0;
        /// <summary>
        /// Raw Win32 SendMessage. Its only use is to send a fixed message to a password text box,
        /// with an eye button's width in the high word of lParam.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        /// <summary>
        /// While true, the "new device" logon failures open WebDeviceAuthorizationForm.
        /// SourceVideoSourceError turns it off, which sends those failures to the generic error
        /// handling.
        /// </summary>
        private bool checkWebDeviceAuth = true;
        /// <summary>
        /// Eye toggles for the two sign-up password boxes, built in btnGotoSignUp_Click.
        /// </summary>
        private ImageButton btnPassword = new ImageButton();
        private ImageButton btnConfigPassword = new ImageButton();

        public LoginForm() {
            InitializeComponent();

            // Splits linkLabel3's text into three clickable ranges of "Watch Tutorial Video |
            // Introduction | About VSS". For example, "Watch Tutorial Video" is 0..19 (20 chars),
            // "Introduction" starts at 23 after " | " (12 chars), and "About VSS" starts at 38 (9
            // chars). The LinkData strings "1" to "3" are what linkLabel3_LinkClicked_1 switches
            // on.
            try {
                this.linkLabel3.Links.Clear();
                this.linkLabel3.Links.Add(0, 20, "1");
                this.linkLabel3.Links.Add(23, 12, "2");
                this.linkLabel3.Links.Add(38, 9, "3");
            }
            catch (Exception exp) {
                LogUtil.LogError(exp);
            }
            this.ShowInTaskbar = true;
            // The sign-in panel and the sign-up panel share pnlTable, so the one brought to front
            // is the one shown.
            this.pnlSignin.BringToFront();
            this.timer.Interval = 1000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.timer.Start();
            controlLog1.IBtn.Visible = true;
            controlLog1.IBtn.Click += new EventHandler(this.TutorialVideo_Click);

        }

        /// <summary>
        /// When set, the saved credentials are submitted on load. A failed logon then either
        /// retries or proceeds to MainForm. btnCancelLog_Click clears it.
        /// </summary>
        public bool AutoLogin { get; set; }
        private bool isCancelLog = false;

        private void timer_Tick(object sender, EventArgs e) {
            // The same fixed value is sent every second for as long as the timer runs.
            SecCamSystem.Program.SendMessageToMonitor(39169);
        }

        private void LoginForm_Load(object sender, EventArgs e) {
            this.TopMost = true;
            // Restores the Remember-me state, the user name and the decrypted password saved by
            // earlier logons.
            this.cbRememberme.Checked = Program.Conf.IsSavePasswordSelneTor;
            this.tbUsername.Text = Program.Conf.UsernameSelneTor;
            this.tbPassword.Text = Program.DecryptPassword();

            // The eye button is only added when the password box starts empty; a prefilled saved
            // password gets no toggle.
            if (string.IsNullOrEmpty(tbPassword.Text)) {
                btn.Size = new Size(20, this.tbPassword.ClientSize.Height + 2);
                btn.Location = new Point(tbPassword.ClientSize.Width - btn.Width, -1);
                btn.ImageNormal = Properties.Resources.closeeye;
                btn.Cursor = Cursors.Default;
                btn.Click += new EventHandler(btnEye_Click);
                tbPassword.Controls.Add(btn);
                // The button's width is packed into the high 16 bits of lParam: 20 << 16 =
                // 1310720.
                SendMessage(tbPassword.Handle, 0xd3, (IntPtr)2, (IntPtr)(btn.Width << 16));
            }

            // With a locked config and complete stored credentials, the form is disabled during
            // the automatic logon. Only the failure paths that see the literal "username or
            // password is incorrect" text enable it again.
            if (Program.Conf.Locked && AutoLogin && !string.IsNullOrEmpty(Program.Conf.UsernameSelneTor) && !string.IsNullOrEmpty(Program.DecryptPassword())) {
                this.Enabled = false;
            }

            if (Program.RunningInmin) {
                this.minimized();
            }

            if (AutoLogin) {
                checkAndLogin();
            }

        }

        private void btnEye_Click(object sender, System.EventArgs e) {
            // Flips masking and swaps the icon, so the open-eye image shows while the text is
            // readable.
            if (this.tbPassword.UseSystemPasswordChar) {
                this.tbPassword.UseSystemPasswordChar = false;
                btn.ImageNormal = Properties.Resources.eye;
            }
            else {
                this.tbPassword.UseSystemPasswordChar = true;
                btn.ImageNormal = Properties.Resources.closeeye;
            }
        }

        private void btnLogin_Click(object sender, EventArgs e) {
            isCancelLog = false;
            checkAndLogin();
        }
        /// <summary>
        /// Shared entry for the Logon button, the auto-logon on load, the retries and the
        /// device-authorization success. Nothing is sent when CheckLogInfo rejects the input.
        /// </summary>
        private void checkAndLogin() {
            this.TopMost = false;  //解决topmost属性影响MessageBox的问题。 
            if (CheckLogInfo()) {
                // The text is trimmed here, so leading or trailing spaces in either box never
                // reach the server.
                this.login(tbUsername.Text.Trim(), tbPassword.Text.Trim());
            }
        }
        /// <summary>
        /// Checks the name first, then the password. Only the first empty field is reported.
        /// </summary>
        private bool CheckLogInfo() {
            if (String.IsNullOrEmpty(this.tbUsername.Text.Trim())) {

                MessageBoxGalriTra.Show(this, AppResource.logonnameNull);
                return false;
            }
            if (String.IsNullOrEmpty(this.tbPassword.Text.Trim())) {
                MessageBoxGalriTra.Show(this, AppResource.logonpasswordNull);
                return false;
            }
            return true;
        }

        private void login(string ausername, string apassword) {
            // The checkbox state is saved before the server answers, so it persists even when the
            // logon fails.
            Program.Conf.IsSavePasswordSelneTor = this.cbRememberme.Checked;
            this.lblLoading.Text = AppResource.ConnectingToSelneTor;
            pnlLoading.Show();
            pnlLoading.BringToFront();
            controlLoadingCircle1.Start();

            // The redirect sync runs on the thread pool, and the logon starts only in the
            // continuation after it. The logon callback can run off the UI thread, which is why
            // every control access below goes through Invoke.
            Task.Factory.StartNew(() => {
                APIUtil.Instance.SyncAPIRedirect();
            }).ContinueWith((obj) => {
                APIUtil.Instance.ThreadAPILogon(ausername, apassword, false, (fres) => {
                    this.Invoke(new MethodInvoker(() => {
                        this.pnlLog.BringToFront();
                        this.controlLoadingCircle1.Stop();
                    }), null);
                    // On success the view model is reset and the config saved before MainForm
                    // opens. The form is hidden rather than closed, because closing would exit the
                    // process.
                    if (fres.Result) {
                        this.Invoke(new MethodInvoker(() => {
                            StaticViewModels.VmSettings = new UrlSettings { AutoDetectCamera = true };
                            Program.SaveConfig();

                            this.Hide();
                            this.timer.Stop();
                            MainForm mf = new MainForm();
                            mf.Show();

                        }), null);
                    }
                    else {
                        // Auto-logon never stops at a failed logon: it still opens MainForm.
                        // Before that it stores or wipes the credentials according to Remember me.
                        if (this.AutoLogin) {
                            this.Invoke(new MethodInvoker(() => {
                                lblLoading.Text = AppResource.FailedToGetAccountInfoFromServer;
                                Program.Conf.IsSavePasswordSelneTor = this.cbRememberme.Checked;

                                if (this.cbRememberme.Checked) {
                                    // A failed logon has no customer record: the name logged on
                                    // with is kept. Unchecking clears both the stored name and the
                                    // password.
                                    Program.Conf.UsernameSelneTor = ausername;
                                    Program.EncryptPassword(apassword);
                                }
                                else {
                                    Program.Conf.UsernameSelneTor = string.Empty;
                                    Program.Conf.PasswordSelneTor = string.Empty;
                                }

                                Program.SaveConfig();
                                this.Hide();
                                this.timer.Stop();
                                MainForm mf = new MainForm();
                                mf.Show();
                            }), null);
                            return;
                        }

                        // A device-authorization failure is recognised either by the literal text
                        // or by the localized API.NewDevicelogon resource. A fresh GUID identifies
                        // this computer's request.
                        if (this.checkWebDeviceAuth && (fres.Description == "No device authorization request found." || fres.Description.Equals(DictUtil.GetResource("API.NewDevicelogon")))) {
                            Invoke(new MethodInvoker(() => {
                                string webdeviceId = Guid.NewGuid().ToString();
                                // The request is sent on its own thread so the modal dialog below
                                // can open at once without waiting for it.
                                new System.Threading.Thread(() => {
                                    APIUtil.Instance.SyncAPIRequestWebDevicesId(ausername, webdeviceId);
                                }).Start();
                                WebDeviceAuthorizationForm form = new WebDeviceAuthorizationForm(ausername, apassword, webdeviceId);
                                if (form.ShowDialog() != DialogResult.OK) {
                                    this.pnlLog.BringToFront();
                                    this.controlLoadingCircle1.Stop();
                                }
                                else {
                                    // The computer is now authorised: the logon goes on.
                                    this.checkAndLogin();
                                }
                            }), null);
                        }
                        else {
                            // An invalid ID or password waits before control returns, and the wait
                            // grows with retrynum. For example, retrynum 0 gives 1000 ms, one tick
                            // showing "retry after 0s". retrynum 2 gives 5000 ms, with labels 4s,
                            // 3s, 2s, 1s and 0s.
                            if (fres.Description.Equals(DictUtil.GetResource("API.InvalidIDorPassword"))) {
                                int totalCount = 1000 + retrynum * 2000;
                                int step = 0;
                                // The countdown sleeps on a pool task, so the UI stays responsive;
                                // each label update is marshalled with Invoke.
                                Task.Factory.StartNew(() => {
                                    while (step < totalCount) {
                                        step += 1000;
                                        System.Threading.Thread.Sleep(1000);
                                        Invoke(new MethodInvoker(() => {
                                            this.lblLoading.Text = fres.Description + ", retry after " + ((totalCount - step) / 1000) + "s.";
                                            btnCancelLog.Visible = true;
                                        }), null);
                                    }
                                    Invoke(new MethodInvoker(() => {
                                        this.pnlLog.BringToFront();
                                        this.controlLoadingCircle1.Stop();
                                        // AutoLogin is read after the wait, so pressing Cancel
                                        // during the countdown shows the error instead of
                                        // retrying.
                                        if (this.AutoLogin) {
                                            this.retrynum++;
                                            this.checkAndLogin();
                                            return;
                                        }
                                        if (Program.Conf.Locked && fres.Description.Equals("The username or password is incorrect."))
                                            Enabled = true;
                                        MessageBoxGalriTra.Show(this, fres.Description);
                                    }), null);
                                });
                            }
                            else {
                                // Any other failure skips the countdown. Auto-logon retries
                                // immediately, bumping retrynum, so a later invalid-password
                                // failure waits longer.
                                this.Invoke(new MethodInvoker(() => {
                                    this.pnlLog.BringToFront();
                                    this.controlLoadingCircle1.Stop();
                                    if (this.AutoLogin) {
                                        this.retrynum++;
                                        this.checkAndLogin();
                                        return;
                                    }
                                    if (Program.Conf.Locked && fres.Description.Equals("The username or password is incorrect."))
                                        Enabled = true;
                                    MessageBoxGalriTra.Show(this, fres.Description);
                                }), null);
                            }
                        }
                    }

                });
            });
        }

        /// <summary>
        /// An "Access is denied" video-source error turns off the device-authorization branch for
        /// later logons on this form.
        /// </summary>
        private void SourceVideoSourceError(object sender, AForge.Video.VideoSourceErrorEventArgs eventArgs) {
            try {
                if (eventArgs.Description == "Access is denied") {
                    checkWebDeviceAuth = false;
                }
            }
            catch (Exception exp) {
                LogUtil.LogError(exp);
            }
        }

        private void btnSignUp_Click(object sender, EventArgs e) {
            this.TopMost = false;  //解决topmost属性影响MessageBox的问题。 
            this.Register();
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits: the weak-password check runs only on valid input,
        /// and the agreement dialog opens only after both checks pass. Each check shows its own
        /// message.
        /// </summary>
        private void Register() {
            if (this.CheckRegInfo() && !this.IsPasswordAbsolutelyWeak(tbRegName.Text.Trim(), tbRegPassword.Text.Trim()) && this.AgreeToSignup()) {
                btnSignUp.Enabled = false;
                lblLoading.Text = "Loading ...";
                pnlLoading.Show();
                pnlLoading.BringToFront();
                this.btnCancelLog.Visible = false;
                this.isCancelLog = false;
                controlLoadingCircle1.Start();
                // CreatComplete receives the result. btnSignUp stays disabled until then.
                APIUtil.Instance.ThreadAPISignUpNewUser(tbRegName.Text.Trim(), tbRegPassword.Text.Trim(), tbRegEmail.Text.Trim(), "", "", CreatComplete);
            }
        }
        /// <summary>The account is made only once the user agrees to the membership agreement and privacy policy.</summary>
        private bool AgreeToSignup() {
            bool agreed = false;
            using (FormAgreeSignup agree = new FormAgreeSignup(tbRegName.Text.Trim(), tbRegEmail.Text.Trim())) {
                // The flag is set only if the dialog invokes the callback; closing the dialog any
                // other way leaves it false.
                agree.Agreetosignup = s => agreed = true;
                agree.ShowDialog(this);
            }
            return agreed;
        }
        /// <summary>
        /// Checks run in field order and stop at the first failure: name, email, password,
        /// confirmation, then equality of the trimmed passwords.
        /// </summary>
        private bool CheckRegInfo() {
            if (String.IsNullOrEmpty(this.tbRegName.Text.Trim())) {
                MessageBoxGalriTra.Show(this, AppResource.NullForUserName);
                return false;
            }

            if (!LogUtil.IsIsAvailableUserName(this.tbRegName.Text.Trim())) {
                MessageBoxGalriTra.Show(this, AppResource.InvalidCreatName);
                return false;
            }
            if (tbRegEmail.Text.Trim() == "") {
                MessageBoxGalriTra.Show(this, AppResource.NullForEmail);
                return false;
            }
            if (!LogUtil.IsIsAvailableEmailAddress(this.tbRegEmail.Text.Trim())) {
                MessageBoxGalriTra.Show(this, AppResource.InvalidEmailAddress);
                return false;
            }
            if (tbRegPassword.Text.Trim() == "") {
                MessageBoxGalriTra.Show(this, AppResource.NullForPassword);
                return false;
            }
            if (tbRegConfirmPassword.Text.Trim() == "") {
                MessageBoxGalriTra.Show(this, AppResource.NullForConfirmPassword);
                return false;
            }
            if (!tbRegConfirmPassword.Text.Trim().Equals(tbRegPassword.Text.Trim())) {
                MessageBoxGalriTra.Show(this, AppResource.DifferentNewPassword);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Each entry is treated as a lowercase fragment: a password made of an entry plus at most
        /// one other character is rejected.
        /// </summary>
        public static string[] weakPasswords = new string[] { "password", "0123456", "1234567", "01234567", "12345678", "012345678", "1234567890", "0123456789", "username", "wellano", "hqdrive", "selnetor", "abcdefg", "abcdefgh", "abcdefghi", "abcdefghij", "qwertyu", "qwertyui", "qwertyuio", "qwertyuiop", "asdfghj", "asdfghjk", "asdfghjkl", "zxcvbnm", "passw0rd", "pa$$word", "test123", "test1234", "test12345", "test123456", "test1234567", "test12345678", "abc1234", "abc12345", "abc123456", "abc1234567", "abcd1234", "abcd12345", "abcd123456", "abcde12345", "demo123", "demo1234", "demo123456", "7654321" };
        /// <summary>
        /// Both strings are lowercased, so every comparison below ignores case. The checks run in
        /// order and return at the first match, and each match shows its own message. Returns true
        /// when the password must be rejected.
        /// </summary>
        public bool IsPasswordAbsolutelyWeak(string username, string password) {
            username = username.ToLower();
            password = password.ToLower();
            if (username == password) {
                MessageBoxGalriTra.Show(this, "The username and password are the same.");
                return true;
            }
            // This also catches an empty password, since IndexOf of "" is 0. CheckRegInfo rejects
            // that case earlier.
            if (username.IndexOf(password) >= 0) {
                MessageBoxGalriTra.Show(this, "The password is a substring of username.");
                return true;
            }

            // This check looks at the username, not the password: any name containing a dot is
            // refused here.
            if (username.Contains(".")) {
                MessageBoxGalriTra.Show(this, "The password can't contain '.',please enter new username.");
                return true;
            }

            // Removes every copy of the username and measures what is left. For example, user
            // "bob" with password "bob12" leaves "12", which is 2 characters, below 5.
            if (password.Replace(username, "").Length < 5) {
                MessageBoxGalriTra.Show(this, "The password is username + very simple string.");
                return true;
            }

            // Checked after the username test, so a short password that mostly repeats the name
            // gets the username message first.
            if (password.Length < 7) {
                MessageBoxGalriTra.Show(this, "The password requires at least 7 characters.");
                return true;
            }
            for (int i = 0; i < LoginForm.weakPasswords.Length; i++) {
                // Replace removes every occurrence. For example, "password1" leaves "1" and is
                // rejected, "passwordpassword" leaves "", and "password12" leaves "12", which
                // passes this test.
                if (password.Replace(LoginForm.weakPasswords[i], "").Length < 2) {
                    MessageBoxGalriTra.Show(this, "The new password is too weak. Please use a strong password.");
                    return true;
                }
            }
            if (GetNumberOfDifferentChars(password) < 5) {
                MessageBoxGalriTra.Show(this, "The password requires at least 5 different characters.");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Counts each character at its last occurrence. The final character always counts as the
        /// starting 1, and every earlier index counts when the character does not appear again to
        /// its right. For example, "aabbc" gives 1 + 'a' at index 1 + 'b' at index 3 = 3. An empty
        /// string gives 0.
        /// </summary>
        private static int GetNumberOfDifferentChars(string password) {
            if (password.Length <= 1) {
                return password.Length;
            }
            int num = 1;
            for (int i = 0; i < password.Length - 1; i++) {
                char c = password[i];
                if (password.IndexOf(c, i + 1) < 0) {
                    num++;
                }
            }
            return num;
        }
        /// <summary>
        /// The result is handled on the form through ControlInvokeUtil.Invoke. The account is
        /// reported as created only when both Result and ObjValue are true.
        /// </summary>
        private void CreatComplete(FuncResult<bool> fres) {
            ControlInvokeUtil.Invoke(this, new MethodInvoker(() => {
                btnSignUp.Enabled = true;
                controlLoadingCircle1.Stop();

                if (fres.Result) {
                    if (fres.ObjValue) {
                        MessageBoxGalriTra.Show(this, "Your account has been created successfully.");
                        LogUtil.LogInfo(string.Format(AppResource.InfoSignUp, tbRegName.Text.Trim(), tbRegEmail.Text.Trim()));
                        // Only this reply, localized as API.NotLogOn, continues into a logon;
                        // other descriptions on success are just shown. pnlLoading stays up here
                        // because login reuses it.
                        if (fres.Description.Equals(DictUtil.GetResource("API.NotLogOn"))) {
                            // The logon goes on from the log-on panel, under the new account.
                            this.btnCancelSignup_Click(null, EventArgs.Empty);
                            this.tbUsername.Text = tbRegName.Text.Trim();
                            this.tbPassword.Text = tbRegPassword.Text.Trim();
                            // login runs on the sign-up values that were just copied into the
                            // logon boxes, so Remember me will save those credentials.
                            this.login(tbRegName.Text.Trim(), tbRegPassword.Text.Trim());
                        }
                        else {
                            MessageBoxGalriTra.Show(this, fres.Description);
                        }
                    }
                    else {
                        pnlLoading.Hide();
                        MessageBoxGalriTra.Show(this, fres.Description);
                    }
                }
                else {
                    pnlLoading.Hide();
                    MessageBoxGalriTra.Show(this, fres.Description);
                }
            }));
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + TALRORO.APILibrary.API.APIURLsPool.API_FogotPassword);
        }

        private void LoginForm_FormClosing(object sender, FormClosingEventArgs e) {
            // A locked config makes the form impossible to close, including from the system close
            // box.
            if (Program.Conf.Locked) {
                e.Cancel = true;
                return;
            }
        }

        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e) {
            // Only a user close stops the VSSMonitor process; every close reason then ends the
            // process.
            if (e.CloseReason == CloseReason.UserClosing) {
                ProcessUtil.KillProcess("VSSMonitor");
            }
            System.Environment.Exit(0);
        }


        /// <summary>
        /// Wired to linkLabel2's Click event. Each call builds the eye buttons again and adds
        /// another Click handler to each.
        /// </summary>
        private void btnGotoSignUp_Click(object sender, EventArgs e) {
            this.pnlSignUp.BringToFront();
            // Enter now triggers Sign up; btnCancelSignup_Click restores the Logon button as the
            // accept button.
            this.AcceptButton = this.btnSignUp;
            this.Text = AppResource.SignupTitle;

            //new input style
            btnPassword.Size = new Size(20, this.tbRegPassword.ClientSize.Height + 2);
            btnPassword.Location = new Point(tbRegPassword.ClientSize.Width - btnPassword.Width, -1);
            btnPassword.ImageNormal = Properties.Resources.closeeye;
            btnPassword.Cursor = Cursors.Default;
            btnPassword.Click += new EventHandler(this.btnPasswordEye_Click);
            tbRegPassword.Controls.Add(btnPassword);
            SendMessage(tbRegPassword.Handle, 0xd3, (IntPtr)2, (IntPtr)(btnPassword.Width << 16));

            btnConfigPassword.Size = new Size(20, this.tbRegConfirmPassword.ClientSize.Height + 2);
            btnConfigPassword.Location = new Point(tbRegConfirmPassword.ClientSize.Width - btnConfigPassword.Width, -1);
            btnConfigPassword.ImageNormal = Properties.Resources.closeeye;
            btnConfigPassword.Cursor = Cursors.Default;
            btnConfigPassword.Click += new EventHandler(this.btnConfigPasswordEye_Click);
            tbRegConfirmPassword.Controls.Add(btnConfigPassword);
            SendMessage(tbRegConfirmPassword.Handle, 0xd3, (IntPtr)2, (IntPtr)(btnConfigPassword.Width << 16));
        }

        private void btnPasswordEye_Click(object sender, System.EventArgs e) {
            if (this.tbRegPassword.UseSystemPasswordChar) {
                this.tbRegPassword.UseSystemPasswordChar = false;
                btnPassword.ImageNormal = Properties.Resources.eye;
            }
            else {
                this.tbRegPassword.UseSystemPasswordChar = true;
                btnPassword.ImageNormal = Properties.Resources.closeeye;
            }
        }

        private void btnConfigPasswordEye_Click(object sender, System.EventArgs e) {
            if (this.tbRegConfirmPassword.UseSystemPasswordChar) {
                this.tbRegConfirmPassword.UseSystemPasswordChar = false;
                btnConfigPassword.ImageNormal = Properties.Resources.eye;
            }
            else {
                this.tbRegConfirmPassword.UseSystemPasswordChar = true;
                btnConfigPassword.ImageNormal = Properties.Resources.closeeye;
            }
        }

        /// <summary>
        /// Returns to the logon panel. CreatComplete also calls it directly, with a null sender,
        /// before logging on.
        /// </summary>
        private void btnCancelSignup_Click(object sender, EventArgs e) {
            this.pnlSignin.BringToFront();
            this.AcceptButton = this.btnLogin;
            this.Text = AppResource.LogOnTitle;
        }
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {

        }

        /// <summary>
        /// Only changes flags. A countdown that is running finishes, but then shows the error
        /// instead of retrying, and later failures are no longer treated as auto-logon.
        /// </summary>
        private void btnCancelLog_Click(object sender, EventArgs e) {
            AutoLogin = false;
            this.isCancelLog = true;
        }

        private void tbPassword_TextChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// These three link handlers go to the same targets as the matching segments of linkLabel3.
        /// </summary>
        private void lkvideo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            TutorialVideo_Click(sender, e);
        }
        private void lklintro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            ServiceIntroduction_Click(sender, e);
        }
        private void lklabout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Aboutus_Clicked(sender, e);

        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        }

        private void linkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Opens a new non-modal Form2test on every click.
            Form2test fm = new Form2test();
            fm.Show();
        }

        /// <summary>
        /// LinkData holds the "1" to "3" strings set in the constructor. Any other value does
        /// nothing.
        /// </summary>
        private void linkLabel3_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e) {
            string index = e.Link.LinkData.ToString();
            if (index.Equals("1")) {
                TutorialVideo_Click(sender, e);
            }
            if (index.Equals("2")) {
                ServiceIntroduction_Click(sender, e);
            }
            if (index.Equals("3")) {
                Aboutus_Clicked(sender, e);

            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. pnlLog and pnlLoading both fill the area below panel4, and the code
        /// switches between them with BringToFront. pnlSignin and pnlSignUp are stacked the same
        /// way inside pnlTable.
        /// </summary>
        private void InitializeComponent() {
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnLogin = new ChangeBackColorButton();
            this.cbRememberme = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.pnlSignUp = new SecCamSystem.Controls.BorderPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCancelSignup = new ChangeBackColorButton();
            this.btnSignUp = new ChangeBackColorButton();
            this.tbRegConfirmPassword = new System.Windows.Forms.TextBox();
            this.tbRegPassword = new System.Windows.Forms.TextBox();
            this.tbRegEmail = new System.Windows.Forms.TextBox();
            this.tbRegName = new System.Windows.Forms.TextBox();
            this.lbUsername = new System.Windows.Forms.Label();
            this.lbEmail = new System.Windows.Forms.Label();
            this.lbPassword = new System.Windows.Forms.Label();
            this.lbConfirmPassword = new System.Windows.Forms.Label();
            this.controlLoadingCircle1 = new SecCamSystem.Controls.ControlLoadingCircle();
            this.pnlLog = new SecCamSystem.Controls.BorderPanel();
            this.pnlTable = new SecCamSystem.Controls.BorderPanel();
            this.pnlSignin = new SecCamSystem.Controls.BorderPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.pnlLoading = new SecCamSystem.Controls.BorderPanel();
            this.btnCancelLog = new ChangeBackColorButton();
            this.lblLoading = new System.Windows.Forms.Label();
            this.controlLog1 = new SecCamSystem.Controls.ControlLog();
            this.panel4 = new SecCamSystem.Controls.BorderPanel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.pnlSignUp.SuspendLayout();
            this.pnlLog.SuspendLayout();
            this.pnlTable.SuspendLayout();
            this.pnlSignin.SuspendLayout();
            this.pnlLoading.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbUsername
            // 
            this.tbUsername.BackColor = System.Drawing.Color.White;
            this.tbUsername.Location = new System.Drawing.Point(243, 59);
            this.tbUsername.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new System.Drawing.Size(211, 26);
            this.tbUsername.TabIndex = 100;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(114, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Username/Email:";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel1.Location = new System.Drawing.Point(354, 147);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(118, 17);
            this.linkLabel1.TabIndex = 106;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Forgot Password?";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnLogin.DisableColor = System.Drawing.Color.Empty;
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.Location = new System.Drawing.Point(241, 180);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnLogin.OverColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(129)))), ((int)(((byte)(138)))));
            this.btnLogin.PressColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(162)))), ((int)(((byte)(171)))));
            this.btnLogin.Size = new System.Drawing.Size(120, 39);
            this.btnLogin.TabIndex = 105;
            this.btnLogin.Text = "Logon";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // cbRememberme
            // 
            this.cbRememberme.AutoSize = true;
            this.cbRememberme.Checked = true;
            this.cbRememberme.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRememberme.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbRememberme.Location = new System.Drawing.Point(243, 146);
            this.cbRememberme.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbRememberme.Name = "cbRememberme";
            this.cbRememberme.Size = new System.Drawing.Size(120, 21);
            this.cbRememberme.TabIndex = 103;
            this.cbRememberme.Text = "Remember me";
            this.cbRememberme.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(114, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.BackColor = System.Drawing.Color.White;
            this.tbPassword.Location = new System.Drawing.Point(243, 102);
            this.tbPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(211, 26);
            this.tbPassword.TabIndex = 101;
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            // 
            // pnlSignUp
            // 
            this.pnlSignUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSignUp.AutoScroll = true;
            this.pnlSignUp.BackColor = System.Drawing.Color.White;
            this.pnlSignUp.BorderColor = System.Drawing.Color.Black;
            this.pnlSignUp.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlSignUp.BottomColor = System.Drawing.Color.Empty;
            this.pnlSignUp.Controls.Add(this.label5);
            this.pnlSignUp.Controls.Add(this.btnCancelSignup);
            this.pnlSignUp.Controls.Add(this.btnSignUp);
            this.pnlSignUp.Controls.Add(this.tbRegConfirmPassword);
            this.pnlSignUp.Controls.Add(this.tbRegPassword);
            this.pnlSignUp.Controls.Add(this.tbRegEmail);
            this.pnlSignUp.Controls.Add(this.tbRegName);
            this.pnlSignUp.Controls.Add(this.lbUsername);
            this.pnlSignUp.Controls.Add(this.lbEmail);
            this.pnlSignUp.Controls.Add(this.lbPassword);
            this.pnlSignUp.Controls.Add(this.lbConfirmPassword);
            this.pnlSignUp.LeftColor = System.Drawing.Color.Empty;
            this.pnlSignUp.Location = new System.Drawing.Point(0, 0);
            this.pnlSignUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlSignUp.Name = "pnlSignUp";
            this.pnlSignUp.RightColor = System.Drawing.Color.Empty;
            this.pnlSignUp.Size = new System.Drawing.Size(614, 340);
            this.pnlSignUp.TabIndex = 3;
            this.pnlSignUp.TopColor = System.Drawing.Color.Empty;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(94, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(75, 21);
            this.label5.TabIndex = 111;
            this.label5.Text = "Sign up";
            // 
            // btnCancelSignup
            // 
            this.btnCancelSignup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnCancelSignup.DisableColor = System.Drawing.Color.Empty;
            this.btnCancelSignup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelSignup.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelSignup.ForeColor = System.Drawing.Color.White;
            this.btnCancelSignup.Location = new System.Drawing.Point(374, 244);
            this.btnCancelSignup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancelSignup.Name = "btnCancelSignup";
            this.btnCancelSignup.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnCancelSignup.OverColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(129)))), ((int)(((byte)(138)))));
            this.btnCancelSignup.PressColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(162)))), ((int)(((byte)(171)))));
            this.btnCancelSignup.Size = new System.Drawing.Size(120, 39);
            this.btnCancelSignup.TabIndex = 105;
            this.btnCancelSignup.Text = "Cancel";
            this.btnCancelSignup.UseVisualStyleBackColor = true;
            this.btnCancelSignup.Click += new System.EventHandler(this.btnCancelSignup_Click);
            // 
            // btnSignUp
            // 
            this.btnSignUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnSignUp.DisableColor = System.Drawing.Color.Empty;
            this.btnSignUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignUp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSignUp.ForeColor = System.Drawing.Color.White;
            this.btnSignUp.Location = new System.Drawing.Point(234, 244);
            this.btnSignUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSignUp.Name = "btnSignUp";
            this.btnSignUp.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnSignUp.OverColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(129)))), ((int)(((byte)(138)))));
            this.btnSignUp.PressColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(162)))), ((int)(((byte)(171)))));
            this.btnSignUp.Size = new System.Drawing.Size(120, 39);
            this.btnSignUp.TabIndex = 104;
            this.btnSignUp.Text = "Sign up";
            this.btnSignUp.UseVisualStyleBackColor = true;
            this.btnSignUp.Click += new System.EventHandler(this.btnSignUp_Click);
            // 
            // tbRegConfirmPassword
            // 
            this.tbRegConfirmPassword.Location = new System.Drawing.Point(235, 188);
            this.tbRegConfirmPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbRegConfirmPassword.MaxLength = 20;
            this.tbRegConfirmPassword.Name = "tbRegConfirmPassword";
            this.tbRegConfirmPassword.Size = new System.Drawing.Size(258, 26);
            this.tbRegConfirmPassword.TabIndex = 102;
            this.tbRegConfirmPassword.UseSystemPasswordChar = true;
            // 
            // tbRegPassword
            // 
            this.tbRegPassword.Location = new System.Drawing.Point(235, 148);
            this.tbRegPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbRegPassword.MaxLength = 20;
            this.tbRegPassword.Name = "tbRegPassword";
            this.tbRegPassword.Size = new System.Drawing.Size(258, 26);
            this.tbRegPassword.TabIndex = 101;
            this.tbRegPassword.UseSystemPasswordChar = true;
            // 
            // tbRegEmail
            // 
            this.tbRegEmail.Location = new System.Drawing.Point(235, 108);
            this.tbRegEmail.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbRegEmail.MaxLength = 120;
            this.tbRegEmail.Name = "tbRegEmail";
            this.tbRegEmail.Size = new System.Drawing.Size(258, 26);
            this.tbRegEmail.TabIndex = 100;
            // 
            // tbRegName
            // 
            this.tbRegName.Location = new System.Drawing.Point(235, 68);
            this.tbRegName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbRegName.MaxLength = 45;
            this.tbRegName.Name = "tbRegName";
            this.tbRegName.Size = new System.Drawing.Size(258, 26);
            this.tbRegName.TabIndex = 3;
            // 
            // lbUsername
            // 
            this.lbUsername.AutoSize = true;
            this.lbUsername.Location = new System.Drawing.Point(94, 72);
            this.lbUsername.Name = "lbUsername";
            this.lbUsername.Size = new System.Drawing.Size(80, 18);
            this.lbUsername.TabIndex = 2;
            this.lbUsername.Text = "Username:";
            // 
            // lbEmail
            // 
            this.lbEmail.AutoSize = true;
            this.lbEmail.Location = new System.Drawing.Point(94, 112);
            this.lbEmail.Name = "lbEmail";
            this.lbEmail.Size = new System.Drawing.Size(103, 18);
            this.lbEmail.TabIndex = 4;
            this.lbEmail.Text = "Email Address:";
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(94, 152);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(74, 18);
            this.lbPassword.TabIndex = 6;
            this.lbPassword.Text = "Password:";
            // 
            // lbConfirmPassword
            // 
            this.lbConfirmPassword.AutoSize = true;
            this.lbConfirmPassword.Location = new System.Drawing.Point(94, 192);
            this.lbConfirmPassword.Name = "lbConfirmPassword";
            this.lbConfirmPassword.Size = new System.Drawing.Size(129, 18);
            this.lbConfirmPassword.TabIndex = 8;
            this.lbConfirmPassword.Text = "Confirm Password:";
            // 
            // controlLoadingCircle1
            // 
            this.controlLoadingCircle1.Image = null;
            this.controlLoadingCircle1.IsLoading = false;
            this.controlLoadingCircle1.Location = new System.Drawing.Point(293, 122);
            this.controlLoadingCircle1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.controlLoadingCircle1.Name = "controlLoadingCircle1";
            this.controlLoadingCircle1.Size = new System.Drawing.Size(37, 41);
            this.controlLoadingCircle1.TabIndex = 104;
            this.controlLoadingCircle1.Visible = false;
            // 
            // pnlLog
            // 
            this.pnlLog.BorderColor = System.Drawing.Color.Black;
            this.pnlLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLog.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlLog.BottomColor = System.Drawing.Color.Empty;
            this.pnlLog.Controls.Add(this.pnlTable);
            this.pnlLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLog.LeftColor = System.Drawing.Color.Empty;
            this.pnlLog.Location = new System.Drawing.Point(2, 159);
            this.pnlLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlLog.Name = "pnlLog";
            this.pnlLog.RightColor = System.Drawing.Color.Empty;
            this.pnlLog.Size = new System.Drawing.Size(629, 353);
            this.pnlLog.TabIndex = 5;
            this.pnlLog.TopColor = System.Drawing.Color.Empty;
            // 
            // pnlTable
            // 
            this.pnlTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTable.BorderColor = System.Drawing.Color.Black;
            this.pnlTable.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlTable.BottomColor = System.Drawing.Color.Empty;
            this.pnlTable.Controls.Add(this.pnlSignin);
            this.pnlTable.Controls.Add(this.pnlSignUp);
            this.pnlTable.LeftColor = System.Drawing.Color.Empty;
            this.pnlTable.Location = new System.Drawing.Point(6, 6);
            this.pnlTable.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlTable.Name = "pnlTable";
            this.pnlTable.RightColor = System.Drawing.Color.Empty;
            this.pnlTable.Size = new System.Drawing.Size(614, 320);
            this.pnlTable.TabIndex = 106;
            this.pnlTable.TopColor = System.Drawing.Color.Empty;
            // 
            // pnlSignin
            // 
            this.pnlSignin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSignin.BackColor = System.Drawing.Color.White;
            this.pnlSignin.BorderColor = System.Drawing.Color.Black;
            this.pnlSignin.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlSignin.BottomColor = System.Drawing.Color.Empty;
            this.pnlSignin.Controls.Add(this.label4);
            this.pnlSignin.Controls.Add(this.linkLabel2);
            this.pnlSignin.Controls.Add(this.tbUsername);
            this.pnlSignin.Controls.Add(this.tbPassword);
            this.pnlSignin.Controls.Add(this.linkLabel1);
            this.pnlSignin.Controls.Add(this.btnLogin);
            this.pnlSignin.Controls.Add(this.cbRememberme);
            this.pnlSignin.Controls.Add(this.label1);
            this.pnlSignin.Controls.Add(this.label2);
            this.pnlSignin.LeftColor = System.Drawing.Color.Empty;
            this.pnlSignin.Location = new System.Drawing.Point(0, 6);
            this.pnlSignin.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSignin.Name = "pnlSignin";
            this.pnlSignin.RightColor = System.Drawing.Color.Empty;
            this.pnlSignin.Size = new System.Drawing.Size(614, 320);
            this.pnlSignin.TabIndex = 106;
            this.pnlSignin.TopColor = System.Drawing.Color.Empty;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(114, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 21);
            this.label4.TabIndex = 110;
            this.label4.Text = "Please Logon";
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel2.Location = new System.Drawing.Point(240, 231);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(174, 17);
            this.linkLabel2.TabIndex = 109;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "No Account? Sign Up FREE";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            this.linkLabel2.Click += new System.EventHandler(this.btnGotoSignUp_Click);
            // 
            // pnlLoading
            // 
            this.pnlLoading.BackColor = System.Drawing.Color.White;
            this.pnlLoading.BorderColor = System.Drawing.Color.Black;
            this.pnlLoading.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlLoading.BottomColor = System.Drawing.Color.Empty;
            this.pnlLoading.Controls.Add(this.btnCancelLog);
            this.pnlLoading.Controls.Add(this.lblLoading);
            this.pnlLoading.Controls.Add(this.controlLoadingCircle1);
            this.pnlLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLoading.LeftColor = System.Drawing.Color.Empty;
            this.pnlLoading.Location = new System.Drawing.Point(2, 159);
            this.pnlLoading.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlLoading.Name = "pnlLoading";
            this.pnlLoading.RightColor = System.Drawing.Color.Empty;
            this.pnlLoading.Size = new System.Drawing.Size(629, 353);
            this.pnlLoading.TabIndex = 105;
            this.pnlLoading.TopColor = System.Drawing.Color.Empty;
            // 
            // btnCancelLog
            // 
            this.btnCancelLog.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnCancelLog.DisableColor = System.Drawing.Color.Empty;
            this.btnCancelLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelLog.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelLog.ForeColor = System.Drawing.Color.White;
            this.btnCancelLog.Location = new System.Drawing.Point(256, 247);
            this.btnCancelLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancelLog.Name = "btnCancelLog";
            this.btnCancelLog.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(95)))), ((int)(((byte)(105)))));
            this.btnCancelLog.OverColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(129)))), ((int)(((byte)(138)))));
            this.btnCancelLog.PressColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(162)))), ((int)(((byte)(171)))));
            this.btnCancelLog.Size = new System.Drawing.Size(120, 39);
            this.btnCancelLog.TabIndex = 106;
            this.btnCancelLog.Text = "Cancel";
            this.btnCancelLog.UseVisualStyleBackColor = true;
            this.btnCancelLog.Click += new System.EventHandler(this.btnCancelLog_Click);
            // 
            // lblLoading
            // 
            this.lblLoading.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading.Location = new System.Drawing.Point(0, 194);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(617, 22);
            this.lblLoading.TabIndex = 105;
            this.lblLoading.Text = "Connecting to SelneTor ...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // controlLog1
            // 
            this.controlLog1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.controlLog1.AutoSize = true;
            this.controlLog1.BackColor = System.Drawing.Color.Transparent;
            this.controlLog1.FontTitle = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controlLog1.FontVersion = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.controlLog1.Location = new System.Drawing.Point(36, 0);
            this.controlLog1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.controlLog1.Name = "controlLog1";
            this.controlLog1.Size = new System.Drawing.Size(556, 129);
            this.controlLog1.TabIndex = 6;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(58)))), ((int)(((byte)(105)))), ((int)(((byte)(179)))));
            this.panel4.BorderColor = System.Drawing.Color.Black;
            this.panel4.BorderThickness = new System.Windows.Forms.Padding(0);
            this.panel4.BottomColor = System.Drawing.Color.Empty;
            this.panel4.Controls.Add(this.linkLabel3);
            this.panel4.Controls.Add(this.controlLog1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.LeftColor = System.Drawing.Color.Empty;
            this.panel4.Location = new System.Drawing.Point(2, 30);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.RightColor = System.Drawing.Color.Empty;
            this.panel4.Size = new System.Drawing.Size(629, 129);
            this.panel4.TabIndex = 7;
            this.panel4.TopColor = System.Drawing.Color.Empty;
            // 
            // linkLabel3
            // 
            this.linkLabel3.ActiveLinkColor = System.Drawing.Color.Silver;
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Font = new System.Drawing.Font("Tahoma", 9F);
            this.linkLabel3.ForeColor = System.Drawing.Color.White;
            this.linkLabel3.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel3.LinkColor = System.Drawing.Color.White;
            this.linkLabel3.Location = new System.Drawing.Point(277, 107);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(321, 18);
            this.linkLabel3.TabIndex = 7;
            this.linkLabel3.Text = "Watch Tutorial Video | Introduction | About VSS";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked_1);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.btnLogin;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.ClientSize = new System.Drawing.Size(633, 514);
            this.Controls.Add(this.pnlLog);
            this.Controls.Add(this.pnlLoading);
            this.Controls.Add(this.panel4);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "LoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please log in SelneTor Virtual Security System";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoginForm_FormClosed);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.Controls.SetChildIndex(this.pnlLoading, 0);
            this.Controls.SetChildIndex(this.pnlLog, 0);
            this.pnlSignUp.ResumeLayout(false);
            this.pnlSignUp.PerformLayout();
            this.pnlLog.ResumeLayout(false);
            this.pnlTable.ResumeLayout(false);
            this.pnlSignin.ResumeLayout(false);
            this.pnlSignin.PerformLayout();
            this.pnlLoading.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Controls created in InitializeComponent. The logon code reads tbUsername and tbPassword;
        /// the sign-up code reads the tbReg* boxes.
        /// </summary>
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPassword;
        private SecCamSystem.Controls.BorderPanel pnlSignUp;
        private System.Windows.Forms.TextBox tbRegConfirmPassword;
        private System.Windows.Forms.Label lbConfirmPassword;
        private System.Windows.Forms.TextBox tbRegPassword;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox tbRegEmail;
        private System.Windows.Forms.Label lbEmail;
        private System.Windows.Forms.TextBox tbRegName;
        private System.Windows.Forms.Label lbUsername;
        private System.Windows.Forms.CheckBox cbRememberme;
        private SecCamSystem.Controls.BorderPanel pnlLog;
        private SecCamSystem.Controls.ControlLoadingCircle controlLoadingCircle1;
        private SecCamSystem.Controls.BorderPanel pnlLoading;
        private System.Windows.Forms.Label lblLoading;
        private SecCamSystem.Controls.ControlLog controlLog1;
        private SecCamSystem.Controls.BorderPanel pnlTable;
        private SecCamSystem.Controls.BorderPanel panel4;
        private ChangeBackColorButton btnLogin;
        private ChangeBackColorButton btnSignUp;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private SecCamSystem.Controls.BorderPanel pnlSignin;
        private ChangeBackColorButton btnCancelSignup;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private ChangeBackColorButton btnCancelLog;
        private System.Windows.Forms.LinkLabel linkLabel3;
    }
}
