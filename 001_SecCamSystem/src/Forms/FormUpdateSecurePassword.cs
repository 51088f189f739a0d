/*
 * Collects a new password twice, checks it locally, then sends it to the server through
 * APIUtil.Instance.APIUpdatePassword, with the isLock constructor flag choosing the logon or the
 * team password type. While the request runs, the input panel is swapped for a loading panel with
 * a spinner. The reply is handled through ControlInvokeUtil.Invoke before any control is touched.
 * On success it records the flag in MainForm.Conf, saves the config and sets DialogResult to OK.
 * The static Checked property reports the last success for a limited time.
 */
using TALRORO.APILibrary;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
    public class FormUpdateSecurePassword : FormBase
    {
        /// <summary>
        /// Fixed at construction; it selects the label texts, the password type sent and which
        /// config flag is set on success.
        /// </summary>
        private bool isLock;
        /// <summary>
        /// Static, so it is shared by every instance of the dialog; it is set only in the success
        /// branch of the callback and never reset here.
        /// </summary>
        private static bool _checked;
        private static DateTime _lastCheckTime;
        private IContainer components;
        private BorderPanel bordersecure;
        private MyLabel lbDescription;
        private MyLabel myLabel2;
        private Label label2;
        private TextBox txtCurrentPswd;
        private Label label3;
        private TextBox tbConfirm;
        private Button btnCancel;
        private Button btnOk;
        private Label lblError;
        private BorderPanel borderloading;
        private Button btloadingcancle;
        private ControlLoadingCircle controlLoadingCircle;
        /// <summary>
        /// Gives false once more than 30 minutes have passed since the last server reply, whether
        /// that reply succeeded or failed. For example, a reply at 10:00 read at 10:31 gives false.
        /// Before any reply the time is DateTime.MinValue, so the result is also false.
        /// </summary>
        public static bool Checked
        {
            get
            {
                if (DateTime.Now.Subtract(_lastCheckTime).TotalMinutes > 30)
                {
                    return false;
                }
                return _checked;
            }
        }
        public string CameraName
        {
            get;set;
        }
        /// <summary>
        /// Must run InitializeComponent first, because that sets the default camera-password texts
        /// which islock true then replaces.
        /// </summary>
        public FormUpdateSecurePassword(bool islock = false)
        {
            this.InitializeComponent();
            this.isLock = islock;
            if (this.isLock)
            {
                this.lbDescription.Text = "Your SelneTor password has not been set.";
                this.myLabel2.Text = "Please reset your SelneTor password.";
                this.Text = "Set SelneTor Password";

                this.label2.Text = "SelneTor password";
                this.label3.Text = "Confirm SelneTor password:";
            }
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The trimmed value is what gets sent, while confirmPassword below compares the raw,
            // untrimmed text of both boxes.
            string text = this.txtCurrentPswd.Text.Trim();
            if (this.txtCurrentPswd.Text.Trim() == "")
            {
                MessageBoxGalriTra.Show(this, "Password cannot be empty.");
                return;
            }
            if (this.tbConfirm.Text.Trim() == "")
            {
                MessageBoxGalriTra.Show(this, "Password cannot be empty.");
                return;
            }
            if (!this.confirmPassword(this.txtCurrentPswd, this.tbConfirm))
            {
                MessageBoxGalriTra.Show(this, "Passwords don’t match!");
                return;
            }
            // This is the last check. For example, "abcd" (4 characters) is rejected and "abcde"
            // passes.
            if (this.txtCurrentPswd.Text.Trim().Length < 5)
            {
                MessageBoxGalriTra.Show(this, "Your password is too simple. Please use a strong password with at least 8 characters.");
                return;
            }
            // The OK button stays disabled until the callback runs or the loading Cancel button
            // re-enables it.
            this.btnOk.Enabled = false;
            this.borderloading.Visible = true;
            this.bordersecure.Visible = false;
            this.controlLoadingCircle.Start();
            EnumPasswordType passwordType = EnumPasswordType.TeamPassword;
            if (this.isLock)
            {
                passwordType = EnumPasswordType.LogonPassword;
            }
            // An empty string goes as the second argument and the new password as the third.
            APIUtil.Instance.APIUpdatePassword(passwordType, "", text, delegate (FuncResult<bool> r)
            {
                ControlInvokeUtil.Invoke(this, delegate
                {
                    this.controlLoadingCircle.Stop();
                    this.btnOk.Enabled = true;
                    // Stamped on both outcomes, which restarts the 30-minute window that Checked
                    // uses.
                    _lastCheckTime = DateTime.Now;
                    if (r.Result)
                    {
                        _checked = true;
                        if (this.isLock)
                        {
                            MainForm.Conf.HasLogonPassword = true;
                        }
                        else
                        {
                            MainForm.Conf.HasSecurityPassword = true;
                        }
                        MainForm.SaveConfig();
                        this.lblError.Text = "";
                        // On a form shown with ShowDialog, setting DialogResult closes it.
                        base.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // On failure the input panel comes back and the server's Description is
                        // shown.
                        this.borderloading.Visible = false;
                        this.bordersecure.Visible = true;
                        MessageBox.Show(r.Description);
                    }
                });
            });
        }
        /// <summary>
        /// Ordinal, case-sensitive comparison; on a mismatch it moves focus to the confirm box.
        /// </summary>
        private bool confirmPassword(TextBox txtnew, TextBox txtconfirm)
        {
            if (txtconfirm.Text != txtnew.Text)
            {
                txtconfirm.Focus();
                return false;
            }
            return true;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Only restores the input panel and stops the spinner; the request already sent is not
        /// touched, and if its callback arrives later it still runs.
        /// </summary>
        private void btloadingcancle_Click(object sender, EventArgs e)
        {
            this.btnOk.Enabled = true;
            this.borderloading.Visible = false;
            this.bordersecure.Visible = true;
            this.controlLoadingCircle.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels share the location (3, 32) and size 470x300, so the code toggles Visible to
        /// show one at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUpdateSecurePassword));
            this.bordersecure = new BorderPanel();
            this.lblError = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.tbConfirm = new TextBox();
            this.label3 = new Label();
            this.txtCurrentPswd = new TextBox();
            this.label2 = new Label();
            this.myLabel2 = new MyLabel(this.components);
            this.lbDescription = new MyLabel(this.components);
            this.borderloading = new BorderPanel();
            this.controlLoadingCircle = new ControlLoadingCircle();
            this.btloadingcancle = new Button();
            this.bordersecure.SuspendLayout();
            this.borderloading.SuspendLayout();
            this.SuspendLayout();
            // 
            // bordersecure
            // 
            this.bordersecure.BorderColor = Color.FromArgb(169, 172, 177);
            this.bordersecure.BorderThickness = new Padding(0);
            this.bordersecure.BottomColor = Color.Empty;
            this.bordersecure.Controls.Add(this.lblError);
            this.bordersecure.Controls.Add(this.btnOk);
            this.bordersecure.Controls.Add(this.btnCancel);
            this.bordersecure.Controls.Add(this.tbConfirm);
            this.bordersecure.Controls.Add(this.label3);
            this.bordersecure.Controls.Add(this.txtCurrentPswd);
            this.bordersecure.Controls.Add(this.label2);
            this.bordersecure.Controls.Add(this.myLabel2);
            this.bordersecure.Controls.Add(this.lbDescription);
            this.bordersecure.LeftColor = Color.Empty;
            this.bordersecure.Location = new Point(3, 32);
            this.bordersecure.Name = "bordersecure";
            this.bordersecure.RightColor = Color.Empty;
            this.bordersecure.Size = new Size(470, 300);
            this.bordersecure.TabIndex = 0;
            this.bordersecure.TopColor = Color.Empty;
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(29, 213);
            this.lblError.Name = "lblError";
            this.lblError.Size = new Size(0, 14);
            this.lblError.TabIndex = 44;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.AutoSize = true;
            this.btnOk.Location = new Point(362, 234);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(87, 29);
            this.btnOk.TabIndex = 43;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.AutoSize = true;
            this.btnCancel.Location = new Point(225, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 29);
            this.btnCancel.TabIndex = 42;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // tbConfirm
            // 
            this.tbConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.tbConfirm.Location = new Point(225, 177);
            this.tbConfirm.Margin = new Padding(7, 6, 7, 6);
            this.tbConfirm.Name = "tbConfirm";
            this.tbConfirm.PasswordChar = '.';
            this.tbConfirm.Size = new Size(224, 22);
            this.tbConfirm.TabIndex = 41;
            this.tbConfirm.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(23, 180);
            this.label3.Name = "label3";
            this.label3.Size = new Size(186, 14);
            this.label3.TabIndex = 40;
            this.label3.Text = "Confirm camera admin password:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtCurrentPswd
            // 
            this.txtCurrentPswd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtCurrentPswd.Location = new Point(225, 150);
            this.txtCurrentPswd.Margin = new Padding(7, 6, 7, 6);
            this.txtCurrentPswd.Name = "txtCurrentPswd";
            this.txtCurrentPswd.PasswordChar = '.';
            this.txtCurrentPswd.Size = new Size(224, 22);
            this.txtCurrentPswd.TabIndex = 39;
            this.txtCurrentPswd.UseSystemPasswordChar = true;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(23, 153);
            this.label2.Name = "label2";
            this.label2.Size = new Size(142, 14);
            this.label2.TabIndex = 38;
            this.label2.Text = "Camera admin password:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // myLabel2
            // 
            this.myLabel2.LineDistance = 5;
            this.myLabel2.Location = new Point(23, 41);
            this.myLabel2.Name = "myLabel2";
            this.myLabel2.Size = new Size(426, 79);
            this.myLabel2.TabIndex = 37;
            this.myLabel2.Text = resources.GetString("myLabel2.Text");
            // 
            // lbDescription
            // 
            this.lbDescription.LineDistance = 2;
            this.lbDescription.Location = new Point(23, 18);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new Size(426, 16);
            this.lbDescription.TabIndex = 36;
            this.lbDescription.Text = "Your secure camera admin password has not been set.";
            // 
            // borderloading
            // 
            this.borderloading.BorderColor = Color.FromArgb(169, 172, 177);
            this.borderloading.BorderThickness = new Padding(0);
            this.borderloading.BottomColor = Color.Empty;
            this.borderloading.Controls.Add(this.controlLoadingCircle);
            this.borderloading.Controls.Add(this.btloadingcancle);
            this.borderloading.LeftColor = Color.Empty;
            this.borderloading.Location = new Point(3, 32);
            this.borderloading.Name = "borderloading";
            this.borderloading.RightColor = Color.Empty;
            this.borderloading.Size = new Size(470, 300);
            this.borderloading.TabIndex = 4;
            this.borderloading.TopColor = Color.Empty;
            this.borderloading.Visible = false;
            // 
            // controlLoadingCircle
            // 
            this.controlLoadingCircle.Image = null;
            this.controlLoadingCircle.IsLoading = false;
            this.controlLoadingCircle.Location = new Point(210, 98);
            this.controlLoadingCircle.Name = "controlLoadingCircle";
            this.controlLoadingCircle.Size = new Size(50, 50);
            this.controlLoadingCircle.TabIndex = 44;
            this.controlLoadingCircle.Visible = false;
            // 
            // btloadingcancle
            // 
            this.btloadingcancle.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btloadingcancle.AutoSize = true;
            this.btloadingcancle.Location = new Point(195, 212);
            this.btloadingcancle.Name = "btloadingcancle";
            this.btloadingcancle.Size = new Size(80, 30);
            this.btloadingcancle.TabIndex = 43;
            this.btloadingcancle.Text = "Cancel";
            this.btloadingcancle.UseVisualStyleBackColor = true;
            this.btloadingcancle.Click += new EventHandler(this.btloadingcancle_Click);
            // 
            // FormUpdateSecurePassword
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(475, 334);
            this.Controls.Add(this.bordersecure);
            this.Controls.Add(this.borderloading);
            this.MinimizeBox = false;
            this.Name = "FormUpdateSecurePassword";
            this.Text = "Set Camera Admin Password";
            this.Controls.SetChildIndex(this.borderloading, 0);
            this.Controls.SetChildIndex(this.bordersecure, 0);
            this.bordersecure.ResumeLayout(false);
            this.bordersecure.PerformLayout();
            this.borderloading.ResumeLayout(false);
            this.borderloading.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
