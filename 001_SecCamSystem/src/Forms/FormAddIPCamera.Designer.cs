namespace SecCamSystem.Forms
{
    partial class FormAddIPCamera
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
            this.pnlManual = new System.Windows.Forms.Panel();
            this.lblType = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.lblUsername = new System.Windows.Forms.Label();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.myLabelNote = new SecCamSystem.Controls.MyLabel(this.components);
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.gbScan = new System.Windows.Forms.GroupBox();
            this.btnScan = new System.Windows.Forms.Button();
            this.lblScan = new System.Windows.Forms.Label();
            this.lbFound = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlManual.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.gbScan.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlManual
            // 
            this.pnlManual.BackColor = System.Drawing.Color.White;
            this.pnlManual.Controls.Add(this.lblType);
            this.pnlManual.Controls.Add(this.cbType);
            this.pnlManual.Controls.Add(this.lblAddress);
            this.pnlManual.Controls.Add(this.tbAddress);
            this.pnlManual.Controls.Add(this.lblPort);
            this.pnlManual.Controls.Add(this.numPort);
            this.pnlManual.Controls.Add(this.lblUsername);
            this.pnlManual.Controls.Add(this.tbUsername);
            this.pnlManual.Controls.Add(this.lblPassword);
            this.pnlManual.Controls.Add(this.tbPassword);
            this.pnlManual.Controls.Add(this.myLabelNote);
            this.pnlManual.Controls.Add(this.btnConnect);
            this.pnlManual.Controls.Add(this.lblStatus);
            this.pnlManual.Controls.Add(this.picPreview);
            this.pnlManual.Controls.Add(this.gbScan);
            this.pnlManual.Controls.Add(this.btnOK);
            this.pnlManual.Controls.Add(this.btnCancel);
            this.pnlManual.Location = new System.Drawing.Point(2, 30);
            this.pnlManual.Name = "pnlManual";
            this.pnlManual.Size = new System.Drawing.Size(656, 488);
            this.pnlManual.TabIndex = 0;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(12, 15);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(79, 14);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Camera type:";
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Items.AddRange(new object[] {
            "ONVIF camera (IP address)",
            "IP camera (IP address, search its stream URL)",
            "Stream URL (http:// or rtsp://)"});
            this.cbType.Location = new System.Drawing.Point(130, 12);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(300, 22);
            this.cbType.TabIndex = 1;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(12, 48);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(67, 14);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "IP address:";
            // 
            // tbAddress
            // 
            this.tbAddress.Location = new System.Drawing.Point(130, 45);
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(300, 22);
            this.tbAddress.TabIndex = 3;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 81);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(32, 14);
            this.lblPort.TabIndex = 4;
            this.lblPort.Text = "Port:";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(130, 79);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(80, 22);
            this.numPort.TabIndex = 5;
            this.numPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(12, 114);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(65, 14);
            this.lblUsername.TabIndex = 6;
            this.lblUsername.Text = "Username:";
            // 
            // tbUsername
            // 
            this.tbUsername.Location = new System.Drawing.Point(130, 111);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.Size = new System.Drawing.Size(150, 22);
            this.tbUsername.TabIndex = 7;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 147);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(62, 14);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Password:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(130, 144);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Size = new System.Drawing.Size(150, 22);
            this.tbPassword.TabIndex = 9;
            // 
            // myLabelNote
            // 
            this.myLabelNote.ForeColor = System.Drawing.Color.Red;
            this.myLabelNote.LineDistance = 5;
            this.myLabelNote.Location = new System.Drawing.Point(12, 176);
            this.myLabelNote.Name = "myLabelNote";
            this.myLabelNote.Size = new System.Drawing.Size(420, 16);
            this.myLabelNote.TabIndex = 10;
            this.myLabelNote.Text = "The camera's own username and password, not your SelneTor account.";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(130, 205);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(100, 25);
            this.btnConnect.TabIndex = 11;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 240);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(420, 40);
            this.lblStatus.TabIndex = 12;
            // 
            // picPreview
            // 
            this.picPreview.BackColor = System.Drawing.Color.Black;
            this.picPreview.Location = new System.Drawing.Point(440, 12);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(200, 150);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreview.TabIndex = 13;
            this.picPreview.TabStop = false;
            // 
            // gbScan
            // 
            this.gbScan.Controls.Add(this.btnScan);
            this.gbScan.Controls.Add(this.lblScan);
            this.gbScan.Controls.Add(this.lbFound);
            this.gbScan.Location = new System.Drawing.Point(12, 290);
            this.gbScan.Name = "gbScan";
            this.gbScan.Size = new System.Drawing.Size(628, 150);
            this.gbScan.TabIndex = 14;
            this.gbScan.TabStop = false;
            this.gbScan.Text = "Cameras on the local network";
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(10, 20);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(180, 25);
            this.btnScan.TabIndex = 0;
            this.btnScan.Text = "Scan the local network";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // lblScan
            // 
            this.lblScan.Location = new System.Drawing.Point(200, 25);
            this.lblScan.Name = "lblScan";
            this.lblScan.Size = new System.Drawing.Size(410, 16);
            this.lblScan.TabIndex = 1;
            // 
            // lbFound
            // 
            this.lbFound.FormattingEnabled = true;
            this.lbFound.ItemHeight = 14;
            this.lbFound.Location = new System.Drawing.Point(10, 52);
            this.lbFound.Name = "lbFound";
            this.lbFound.Size = new System.Drawing.Size(608, 88);
            this.lbFound.TabIndex = 2;
            this.lbFound.SelectedIndexChanged += new System.EventHandler(this.lbFound_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(440, 452);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 25);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(545, 452);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 25);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormAddIPCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 520);
            this.Controls.Add(this.pnlManual);
            this.MinimizeBox = false;
            this.Name = "FormAddIPCamera";
            this.ShowInTaskbar = false;
            this.Text = "Add an IP camera";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddIPCamera_FormClosing);
            this.Controls.SetChildIndex(this.pnlManual, 0);
            this.pnlManual.ResumeLayout(false);
            this.pnlManual.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.gbScan.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlManual;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private SecCamSystem.Controls.MyLabel myLabelNote;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.GroupBox gbScan;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Label lblScan;
        private System.Windows.Forms.ListBox lbFound;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
