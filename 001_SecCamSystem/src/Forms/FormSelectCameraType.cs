using System;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.ViewModels;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// First step of adding a camera: the kind of camera, each opening its own dialog on the
    /// objectsCamera given (a webcam, an IP camera by its address, a screen). DialogResult is OK
    /// once that dialog has filled the camera, and MainForm.AddCamera goes on with it. The network
    /// scan (FormAutoScanandAdd) adds the cameras it finds itself, so it ends with Cancel.
    /// </summary>
    public partial class FormSelectCameraType : FormBase
    {
        public objectsCamera Camobject;

        public FormSelectCameraType(objectsCamera oc)
        {
            InitializeComponent();
            Camobject = oc;
        }

        private void btnWebcam_Click(object sender, EventArgs e)
        {
            using (var form = new FormAddWebCamera(Camobject))
            {
                Done(form.ShowDialog(this));
            }
        }

        private void btnIPCamera_Click(object sender, EventArgs e)
        {
            using (var form = new FormAddIPCamera(Camobject))
            {
                Done(form.ShowDialog(this));
            }
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            // The scan adds its cameras one by one without coming back here, so the account's
            // licences are checked first, as MainForm.AddCamera does for one camera.
            var cameraAccount = StaticViewModels.VMCameraAccount.CameraAccount;
            if (cameraAccount == null)
            {
                MessageBoxGalriTra.Show(this, "You are not logged in. Please log in first to continue.");
                return;
            }
            if (cameraAccount.LicenceUsed >= cameraAccount.LicenceSum + 2)
            {
                MessageBoxGalriTra.Show(this, $"You don't have enough camera licenses (used {cameraAccount.LicenceUsed} of max {cameraAccount.LicenceSum} camera licenses), Please order more camera licenses on SelneTor.com.");
                return;
            }
            using (var form = new FormAutoScanandAdd(Camobject))
            {
                form.ShowDialog(this);
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnScreen_Click(object sender, EventArgs e)
        {
            using (var form = new FormSecureScreen(Camobject, true))
            {
                Done(form.ShowDialog(this));
            }
        }

        /// <summary>A cancelled dialog leaves the choice open.</summary>
        private void Done(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
