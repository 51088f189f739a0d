using System;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.Common;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Asks for the SelneTor account password before a camera and its recordings are deleted from
    /// the cloud. Once it was entered right, Checked stays set for the rest of the run, so later
    /// deletions do not ask again (FormDeleteCloudCamera).
    /// </summary>
    public partial class FormSecurePassword : FormBase
    {
        /// <summary>Set once the password was confirmed in this run.</summary>
        public static bool Checked;

        private string cameraName = "";

        public FormSecurePassword()
        {
            InitializeComponent();
            lblInfo.Text = AppResource.InputSelneTorPassword;
        }

        /// <summary>The camera to delete, named in the question.</summary>
        public string CameraName
        {
            get { return cameraName; }
            set
            {
                cameraName = value ?? "";
                lblInfo.Text = AppResource.InputSelneTorPassword + Environment.NewLine
                    + "The camera '" + cameraName + "' and its recordings in the cloud will be deleted.";
            }
        }

        /// <summary>
        /// Whether the text is the password of the signed-in account: the program's current one
        /// (set by the logon and by a password change), else the one the logon used.
        /// </summary>
        public static bool IsAccountPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }
            string current = Program.CurretnPassword;
            if (string.IsNullOrEmpty(current))
            {
                current = WellaNoSystem.Instance.password;
            }
            return password == current;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string password = tbPassword.Text;
            if (string.IsNullOrEmpty(password))
            {
                MessageBoxGalriTra.Show(this, AppResource.NullForSecurePassword);
                return;
            }
            if (!IsAccountPassword(password))
            {
                MessageBoxGalriTra.Show(this, AppResource.SecurePasswordError);
                tbPassword.SelectAll();
                tbPassword.Focus();
                return;
            }
            Checked = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
