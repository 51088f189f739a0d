/*
 * Shows a browser window that opens one of two preset pages, chosen by whether the operation
 * passed in is Set or any other value. Once a page finishes loading, the browser is sent on to the
 * script string paired with that page's address.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.Common;

namespace SecCamSystem.Forms
{
    [ComVisible(true)]
    public class FormEncryptPassword : FormBase
    {
        public const string SCRIPTSET = "";
        public const string SCRIPTCHANGE = "";
        public const string URLSET = "http://www.vendor.example";
        public const string URLCHANGE = "http://www.vendor.example";


        /// <summary>
        /// Kept from the constructor and read once, when Load chooses the starting page.
        /// </summary>
        private EnumOperations passwordOperation;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser1;

        public FormEncryptPassword(EnumOperations operation)
        {
            InitializeComponent();
            passwordOperation = operation;
        }

        private void FormEncryptPassword_Load(object sender, EventArgs e)
        {
            if (passwordOperation == EnumOperations.Set)
            {
                webBrowser1.Url = new Uri(URLSET);
            }
            else
            {
                webBrowser1.Url = new Uri(URLCHANGE);
            }
        }

        /// <summary>
        /// Compares the finished page's full address text exactly, so a redirect or any other
        /// loaded address triggers no further navigation.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.ToString() == URLSET)
            {
                webBrowser1.Navigate(SCRIPTSET);
            }
            else if (e.Url.ToString() == URLCHANGE)
            {
                webBrowser1.Navigate(SCRIPTCHANGE);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();

            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(5, 30);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(709, 396);
            this.webBrowser1.TabIndex = 4;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(719, 431);
            this.Controls.Add(this.webBrowser1);
            this.Name = "FormEncryptPassword";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Encrypt Password";
            this.Load += new System.EventHandler(this.FormEncryptPassword_Load);
            this.Controls.SetChildIndex(this.webBrowser1, 0);
            this.ResumeLayout(false);
        }
    }
}
