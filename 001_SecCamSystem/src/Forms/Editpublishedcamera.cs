using System;
using System.Windows.Forms;
using TALRORO.Common;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// A camera just published (PublishCamera): its live page, its share page and the HTML that
    /// embeds it in a web page, to open or copy (MainForm.Formcopyurl), and the page where the
    /// account's publishes are managed.
    /// </summary>
    public partial class Editpublishedcamera : FormBase
    {
        public string name;
        public string url;
        public string shareurl;
        public string embeddedhtml;

        public Editpublishedcamera(PublishCamera published)
        {
            InitializeComponent();
            name = published.name;
            url = published.url;
            shareurl = published.shareurl;
            embeddedhtml = published.embeddedhtml;
            Text = "Published camera " + Uri.UnescapeDataString(name ?? "");
            tbUrl.Text = url;
            tbShareUrl.Text = shareurl;
            tbEmbedded.Text = embeddedhtml;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(url);
        }

        /// <summary>Puts the live page's address on the clipboard and shows all three to copy.</summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(url ?? "");
            MainForm.CurrentMainForm.Formcopyurl(this);
        }

        private void lkManage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetManagePublishesUrl());
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
