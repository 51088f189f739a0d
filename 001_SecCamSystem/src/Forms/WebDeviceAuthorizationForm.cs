/*
 * Lets the user finish signing in after the service asked for this computer to be authorised. The
 * constructor keeps the credentials and device id and builds the window. The link resends the
 * authorisation request on a background thread, and Continue logs on again through ThreadAPILogon.
 * Both report back through BeginInvoke on the UI thread. A successful log-on closes the dialog
 * with OK; a failure shows the service's description and leaves the dialog open for another try,
 * while Cancel or Escape closes it with Cancel.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SecCamSystem.Resources;
using TALRORO.APILibrary;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Shown when the service refuses a logon from a computer it does not know yet. A request to
    /// authorise this computer (webDeviceId) has been sent for the account; once the user has
    /// approved it, Continue logs on again and closes with OK. Cancel gives up.
    /// </summary>
    public class WebDeviceAuthorizationForm : FormBase
    {
        /// <summary>
        /// Kept for resending the request and for each repeated log-on attempt.
        /// </summary>
        private readonly string username;
        private readonly string password;
        private readonly string webDeviceId;
        private readonly Label lblInfo = new Label();
        private readonly Label lblStatus = new Label();
        private readonly LinkLabel lkResend = new LinkLabel();
        private readonly Button btnContinue = new Button();
        private readonly Button btnCancel = new Button();

        public WebDeviceAuthorizationForm(string username, string password, string webDeviceId)
        {
            this.username = username;
            this.password = password;
            this.webDeviceId = webDeviceId;

            this.Text = "Authorize this computer";
            this.ClientSize = new Size(480, 250);
            this.StartPosition = FormStartPosition.CenterParent;
            this.AllowResize = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Font = new Font("Tahoma", 9F);

            lblInfo.Location = new Point(20, 45);
            lblInfo.Size = new Size(440, 80);
            lblInfo.Text = "This computer is not yet authorized for the account \"" + username + "\". "
                + "A request to authorize it has been sent to the account's email address. "
                + "Open the link in that email, then click Continue.";

            lkResend.AutoSize = true;
            lkResend.Location = new Point(20, 130);
            lkResend.Text = "Send the request again";
            // The link can be clicked again and again; each click starts its own thread and
            // request.
            lkResend.LinkClicked += (s, e) => SendRequest();

            lblStatus.Location = new Point(20, 155);
            lblStatus.Size = new Size(440, 40);
            lblStatus.ForeColor = Color.FromArgb(192, 0, 0);

            btnContinue.Text = "Continue";
            btnContinue.Size = new Size(100, 30);
            btnContinue.Location = new Point(250, 205);
            btnContinue.Click += (s, e) => CheckLogon();

            btnCancel.Text = "Cancel";
            btnCancel.Size = new Size(100, 30);
            btnCancel.Location = new Point(360, 205);
            // With this DialogResult a click closes the modal dialog as Cancel without a handler.
            btnCancel.DialogResult = DialogResult.Cancel;

            this.Controls.Add(lblInfo);
            this.Controls.Add(lkResend);
            this.Controls.Add(lblStatus);
            this.Controls.Add(btnContinue);
            this.Controls.Add(btnCancel);
            // Enter triggers Continue and Escape triggers Cancel.
            this.AcceptButton = btnContinue;
            this.CancelButton = btnCancel;
        }

        private void SendRequest()
        {
            lblStatus.Text = "Sending the request ...";
            // A background thread, so a pending request does not keep the process alive at exit.
            new Thread(() =>
            {
                var fres = APIUtil.Instance.SyncAPIRequestWebDevicesId(username, webDeviceId);
                // On failure the service's own description is shown; ShowStatus moves the text
                // onto the UI thread.
                ShowStatus(fres.Result ? "The request has been sent again." : fres.Description);
            }) { IsBackground = true }.Start();
        }

        /// <summary>Logs on again: it succeeds once the computer has been authorised.</summary>
        private void CheckLogon()
        {
            // Disabled until the answer arrives so log-ons cannot overlap; both outcomes enable it
            // again.
            btnContinue.Enabled = false;
            lblStatus.Text = AppResource.Connecting;
            APIUtil.Instance.ThreadAPILogon(username, password, false, (fres) =>
            {
                // The answer may arrive after the dialog was closed with Cancel, and then nothing
                // is shown.
                if (this.IsDisposed)
                {
                    return;
                }
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    btnContinue.Enabled = true;
                    if (fres.Result)
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        lblStatus.Text = fres.Description;
                        LogUtil.LogInfo("Device authorization not confirmed: " + fres.Description);
                    }
                }));
            });
        }

        private void ShowStatus(string text)
        {
            // BeginInvoke needs a created handle, and a disposed form can take no more updates, so
            // both are checked before posting.
            if (!this.IsDisposed && this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(() => lblStatus.Text = text));
            }
        }
    }
}
