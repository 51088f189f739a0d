namespace SecCamSystem
{
    partial class FormPurchase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.WebBrowser wbPurchase;
        private System.Windows.Forms.ProgressBar pbWebLoading;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wbPurchase = new System.Windows.Forms.WebBrowser();
            this.pbWebLoading = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // wbPurchase
            // 
            this.wbPurchase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbPurchase.IsWebBrowserContextMenuEnabled = false;
            this.wbPurchase.Location = new System.Drawing.Point(0, 0);
            this.wbPurchase.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbPurchase.Name = "wbPurchase";
            this.wbPurchase.ScriptErrorsSuppressed = true;
            this.wbPurchase.Size = new System.Drawing.Size(1254, 649);
            this.wbPurchase.TabIndex = 2;
            this.wbPurchase.Url = new System.Uri("", System.UriKind.Relative);
            this.wbPurchase.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser3_DocumentCompleted);
            // 
            // pbWebLoading
            // 
            this.pbWebLoading.Location = new System.Drawing.Point(0, 30);
            this.pbWebLoading.Name = "pbWebLoading";
            this.pbWebLoading.Size = new System.Drawing.Size(609, 649);
            this.pbWebLoading.TabIndex = 3;
            this.pbWebLoading.Visible = false;
            // 
            // FormPurchase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1254, 649);
            this.Controls.Add(this.pbWebLoading);
            this.Controls.Add(this.wbPurchase);
            this.MinimizeBox = false;
            this.Name = "FormPurchase";
            this.Text = "Form1";
            this.Controls.SetChildIndex(this.wbPurchase, 10);
            this.Controls.SetChildIndex(this.pbWebLoading, 0);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormPurchase_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
