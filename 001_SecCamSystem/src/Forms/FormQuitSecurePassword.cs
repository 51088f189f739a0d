using System;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Asks for the SelneTor account password where quitting is protected by it: to turn that
    /// protection off in the settings, or to quit while it is on. OK only with the right password.
    /// </summary>
    public partial class FormQuitSecurePassword : FormBase
    {
        public FormQuitSecurePassword()
        {
            InitializeComponent();
            lblInfo.Text = AppResource.InputSelneTorPassword;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string password = tbPassword.Text;
            if (string.IsNullOrEmpty(password))
            {
                MessageBoxGalriTra.Show(this, AppResource.logonpasswordNull);
                return;
            }
            if (!FormSecurePassword.IsAccountPassword(password))
            {
                MessageBoxGalriTra.Show(this, "The password is incorrect.");
                tbPassword.SelectAll();
                tbPassword.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
