namespace SecCamSystem.Forms
{
    partial class Editpublishedcamera
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblUrl = new System.Windows.Forms.Label();
            this.tbUrl = new System.Windows.Forms.TextBox();
            this.lblShareUrl = new System.Windows.Forms.Label();
            this.tbShareUrl = new System.Windows.Forms.TextBox();
            this.lblEmbedded = new System.Windows.Forms.Label();
            this.tbEmbedded = new System.Windows.Forms.TextBox();
            this.lkManage = new System.Windows.Forms.LinkLabel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblUrl);
            this.pnlMain.Controls.Add(this.tbUrl);
            this.pnlMain.Controls.Add(this.lblShareUrl);
            this.pnlMain.Controls.Add(this.tbShareUrl);
            this.pnlMain.Controls.Add(this.lblEmbedded);
            this.pnlMain.Controls.Add(this.tbEmbedded);
            this.pnlMain.Controls.Add(this.lkManage);
            this.pnlMain.Controls.Add(this.btnOpen);
            this.pnlMain.Controls.Add(this.btnCopy);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Location = new System.Drawing.Point(2, 30);
            this.pnlMain.Size = new System.Drawing.Size(516, 318);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Name = "pnlMain";
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new System.Drawing.Point(15, 15);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = "Live page:";
            this.lblUrl.Name = "lblUrl";
            // 
            // tbUrl
            // 
            this.tbUrl.Location = new System.Drawing.Point(120, 12);
            this.tbUrl.Size = new System.Drawing.Size(380, 22);
            this.tbUrl.TabIndex = 1;
            this.tbUrl.ReadOnly = true;
            this.tbUrl.Name = "tbUrl";
            // 
            // lblShareUrl
            // 
            this.lblShareUrl.AutoSize = true;
            this.lblShareUrl.Location = new System.Drawing.Point(15, 48);
            this.lblShareUrl.TabIndex = 2;
            this.lblShareUrl.Text = "Share page:";
            this.lblShareUrl.Name = "lblShareUrl";
            // 
            // tbShareUrl
            // 
            this.tbShareUrl.Location = new System.Drawing.Point(120, 45);
            this.tbShareUrl.Size = new System.Drawing.Size(380, 22);
            this.tbShareUrl.TabIndex = 3;
            this.tbShareUrl.ReadOnly = true;
            this.tbShareUrl.Name = "tbShareUrl";
            // 
            // lblEmbedded
            // 
            this.lblEmbedded.AutoSize = true;
            this.lblEmbedded.Location = new System.Drawing.Point(15, 81);
            this.lblEmbedded.TabIndex = 4;
            this.lblEmbedded.Text = "HTML to embed:";
            this.lblEmbedded.Name = "lblEmbedded";
            // 
            // tbEmbedded
            // 
            this.tbEmbedded.Location = new System.Drawing.Point(120, 78);
            this.tbEmbedded.Multiline = true;
            this.tbEmbedded.ReadOnly = true;
            this.tbEmbedded.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbEmbedded.Size = new System.Drawing.Size(380, 150);
            this.tbEmbedded.TabIndex = 5;
            this.tbEmbedded.Name = "tbEmbedded";
            // 
            // lkManage
            // 
            this.lkManage.AutoSize = true;
            this.lkManage.Location = new System.Drawing.Point(15, 245);
            this.lkManage.TabIndex = 6;
            this.lkManage.TabStop = true;
            this.lkManage.Text = "Manage the published cameras";
            this.lkManage.Name = "lkManage";
            this.lkManage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkManage_LinkClicked);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(195, 280);
            this.btnOpen.Size = new System.Drawing.Size(95, 25);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(300, 280);
            this.btnCopy.Size = new System.Drawing.Size(95, 25);
            this.btnCopy.TabIndex = 8;
            this.btnCopy.Text = "Copy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(405, 280);
            this.btnClose.Size = new System.Drawing.Size(95, 25);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // Editpublishedcamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 350);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "Published camera";
            this.Controls.Add(this.pnlMain);
            this.Name = "Editpublishedcamera";
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.TextBox tbUrl;
        private System.Windows.Forms.Label lblShareUrl;
        private System.Windows.Forms.TextBox tbShareUrl;
        private System.Windows.Forms.Label lblEmbedded;
        private System.Windows.Forms.TextBox tbEmbedded;
        private System.Windows.Forms.LinkLabel lkManage;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnClose;
    }
}
