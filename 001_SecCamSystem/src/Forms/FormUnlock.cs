/*
 * Builds a password dialog in code and accepts it only for the right password. The constructor
 * lays out a label, a masked box and OK/Cancel buttons. OK passes the trimmed text to
 * IsRightPassword; a match sets DialogResult to OK, and a mismatch shows a message and reselects
 * the text. Cancel, and Escape through CancelButton, close the dialog with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SecCamSystem.AppCode;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Asks for the password that unlocks the program (or, with security, allows locking by
    /// the program): the lock password when one is set in the settings, otherwise the password
    /// of the signed-in account. OK only for the right password.
    /// </summary>
    public class FormUnlock : FormBase
    {
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public FormUnlock(bool security)
        {
            this.Text = security ? "Security Password" : "Unlock SelneTor VSS";
            this.AllowResize = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ClientSize = new Size(360, 150);
            var label = new Label
            {
                Text = security ? "Enter your security password:" : "Enter your password to unlock:",
                Location = new Point(16, 42),
                Size = new Size(328, 20)
            };
            txtPassword.Location = new Point(16, 66);
            txtPassword.Size = new Size(328, 22);
            txtPassword.UseSystemPasswordChar = true;
            btnOk.Text = "OK";
            btnOk.Location = new Point(188, 108);
            btnOk.Click += btnOk_Click;
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(269, 108);
            btnCancel.DialogResult = DialogResult.Cancel;
            // Enter runs btnOk_Click, so a wrong password typed with Enter keeps the dialog open.
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.Add(label);
            this.Controls.Add(txtPassword);
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
        }

        /// <summary>The password that unlocks: the lock password, else the account's.</summary>
        internal static bool IsRightPassword(string password)
        {
            string lockPassword = MainForm.Conf != null ? MainForm.Conf.LockPassword : null;
            string expected = !string.IsNullOrEmpty(lockPassword) ? lockPassword : Program.CurretnPassword;
            // With no lock password and no current account password, nothing unlocks, not even
            // empty text. If the lock password is empty and the account password is "abc", only
            // "abc" matches.
            return !string.IsNullOrEmpty(expected) && password == expected;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped, so " abc " matches "abc".
            if (IsRightPassword(txtPassword.Text.Trim()))
            {
                // On a modal dialog, setting DialogResult closes it. The return skips the error
                // message.
                this.DialogResult = DialogResult.OK;
                return;
            }
            MessageBoxGalriTra.Show(this, "The password is incorrect.");
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
