using TALRORO.Common;
using TALRORO.Common.Data;
using TALRORO.Common.Util;
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace SecCamSystem
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class FormPurchase : SecCamSystem.Forms.FormBase
    {
        string licensesetting = "";
        public FormPurchase()
        {
            InitializeComponent();

            this.Width = 920;
            this.Height = 620;
            this.Text = "Please select a service plan";
            this.ShowInTaskbar = false;
            this.AllowResize = false;

            this.CenterToParent();

            // Defaults used when no camera is given, with the same keys as the camera-based
            // constructor.
            licensesetting = string.Format("&width=1280&height=720&framerate=5&numofCams=1&motionenabled=true&reteniondays=3&source=vss");
        }

        public FormPurchase(CameraParm cameraParam)
        {
            InitializeComponent();

            this.Width = 920;
            this.Height = 620;
            this.Text = "Please select a service plan";
            this.ShowInTaskbar = false;
            this.AllowResize = false;

            this.CenterToParent();

            string xml = string.Format("&width="); ;

            // Written out by hand because bool.ToString would give "True" or "False".
            string motionenabled = cameraParam.Motionenabled ? "true" : "false";
            xml = xml + cameraParam.Width + "&height=" + cameraParam.Height + "&framerate=";
            xml = xml + cameraParam.Framerate + "&numofCams=" + cameraParam.NumofCams;
            xml= xml + "&motionenabled=" + motionenabled;
            xml = xml + "&reteniondays=" + cameraParam.reteniondays + "&source=vss";

            licensesetting = string.Format(xml);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.wbPurchase.ScriptErrorsSuppressed = false;
            this.wbPurchase.AllowWebBrowserDrop = false;
            this.wbPurchase.IsWebBrowserContextMenuEnabled = false;
            this.wbPurchase.WebBrowserShortcutsEnabled = false;
            this.wbPurchase.ScriptErrorsSuppressed = true;
            this.wbPurchase.ContextMenu = null;
            this.wbPurchase.ProgressChanged += WbPurchase_ProgressChanged;
            // Page script reaches the public methods below through window.external, which needs
            // the class-level ComVisible attribute.
            this.wbPurchase.ObjectForScripting = this;
            this.wbPurchase.ScrollBarsEnabled = false;

            // licensesetting starts with "&", so it continues the query right after the session ID
            // value.
            string url = $"{WellaNoSystem.Instance.UrlBase}/secure/camera/embed/subscribeforVSS.aspx?sesID={WellaNoSystem.Instance.SessionID}{licensesetting}";
            wbPurchase.Navigate(url);
        }

        private void WbPurchase_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            try
            {
                // Stays at 5 when MaximumProgress is 0. Otherwise, for example, 30 of 120 gives
                // 25, and the result is clamped to 5..100.
                int percentage = 5;
                if (e.MaximumProgress != 0)
                    percentage = (int)(e.CurrentProgress * 100.0 / e.MaximumProgress);

                if (percentage < 5)
                    percentage = 5;
                else if (percentage > 100)
                    percentage = 100;

                // Once the bar has reached 100, the next event resets it to 0 and hides it instead
                // of updating it.
                if (this.pbWebLoading.Value < 100)
                {
                    this.pbWebLoading.Height = 5;
                    this.pbWebLoading.Width = this.Width;
                    this.pbWebLoading.Visible = true;
                    this.pbWebLoading.Value = percentage;
                }
                else
                {
                    percentage = 0;
                    this.pbWebLoading.Value = percentage;
                    this.pbWebLoading.Visible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        public void CloseWindow()
        {
            this.Close();
        }

        /// <summary>
        /// Called from page script. On success the dialog stays open and only the main form's
        /// account and license are refreshed, with any refresh error logged. On failure the dialog
        /// closes with DialogResult.No.
        /// </summary>
        public void Finished(bool purchaseResult)
        {
            if (purchaseResult)
            {
                try
                {
                    MainForm.CurrentMainForm.RefreshAccount();

                    MainForm.CurrentMainForm.RefreshLicense();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
            else
            {
                this.DialogResult = DialogResult.No;
                this.Close();
            }
        }

        private void FormPurchase_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Called from page script, and the link is passed on as given.
        /// </summary>
        public void OpenLink(string externalLink)
        {
            BrowserUtil.Navigate(externalLink);
        }

        public void ReLogon()
        {
        }

        private void webBrowser3_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }
    }
}
