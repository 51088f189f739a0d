namespace SecCamSystem.Forms
{
    partial class FormAddWebCamera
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
            this.bdWebcam = new SecCamSystem.Controls.BorderPanel();
            this.lbsetting = new System.Windows.Forms.LinkLabel();
            this.ckbRotate = new System.Windows.Forms.CheckBox();
            this.ckbFlipY = new System.Windows.Forms.CheckBox();
            this.ckbFlipX = new System.Windows.Forms.CheckBox();
            this.ckbtimestamp = new System.Windows.Forms.CheckBox();
            this.btnReconnect = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.comboVideoDevice = new System.Windows.Forms.ComboBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbCapabilities = new System.Windows.Forms.ComboBox();
            this.comboAudioDevice = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.picBox = new System.Windows.Forms.PictureBox();
            this.lblConected = new System.Windows.Forms.Label();
            this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
            this.pnlBackNext = new SecCamSystem.Controls.BorderPanel();
            this.pnlBack = new SecCamSystem.Controls.BorderPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlNext = new SecCamSystem.Controls.BorderPanel();
            this.btnNext = new System.Windows.Forms.Button();
            this.bdWebcam.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.pnlBackNext.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.pnlNext.SuspendLayout();
            this.SuspendLayout();
            // 
            // bdWebcam
            // 
            this.bdWebcam.BackColor = System.Drawing.Color.White;
            this.bdWebcam.BorderColor = System.Drawing.Color.FromArgb(169, 172, 177);
            this.bdWebcam.BorderThickness = new System.Windows.Forms.Padding(0);
            this.bdWebcam.BottomColor = System.Drawing.Color.Empty;
            this.bdWebcam.Controls.Add(this.lbsetting);
            this.bdWebcam.Controls.Add(this.ckbRotate);
            this.bdWebcam.Controls.Add(this.ckbFlipY);
            this.bdWebcam.Controls.Add(this.ckbFlipX);
            this.bdWebcam.Controls.Add(this.ckbtimestamp);
            this.bdWebcam.Controls.Add(this.btnReconnect);
            this.bdWebcam.Controls.Add(this.tableLayoutPanel2);
            this.bdWebcam.Controls.Add(this.btnRefresh);
            this.bdWebcam.Controls.Add(this.label17);
            this.bdWebcam.Controls.Add(this.picBox);
            this.bdWebcam.Controls.Add(this.lblConected);
            this.bdWebcam.Controls.Add(this.myLabel2);
            this.bdWebcam.Controls.Add(this.pnlBackNext);
            this.bdWebcam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bdWebcam.LeftColor = System.Drawing.Color.Empty;
            this.bdWebcam.Location = new System.Drawing.Point(2, 30);
            this.bdWebcam.Name = "bdWebcam";
            this.bdWebcam.RightColor = System.Drawing.Color.Empty;
            this.bdWebcam.Size = new System.Drawing.Size(662, 494);
            this.bdWebcam.TabIndex = 51;
            this.bdWebcam.TopColor = System.Drawing.Color.Empty;
            // 
            // lbsetting
            // 
            this.lbsetting.AutoSize = true;
            this.lbsetting.Location = new System.Drawing.Point(379, 350);
            this.lbsetting.Name = "lbsetting";
            this.lbsetting.Size = new System.Drawing.Size(173, 14);
            this.lbsetting.TabIndex = 58;
            this.lbsetting.TabStop = true;
            this.lbsetting.Text = "System privacy camera setting";
            this.lbsetting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbsetting_LinkClicked);
            // 
            // ckbRotate
            // 
            this.ckbRotate.AutoSize = true;
            this.ckbRotate.Location = new System.Drawing.Point(372, 380);
            this.ckbRotate.Name = "ckbRotate";
            this.ckbRotate.Size = new System.Drawing.Size(194, 18);
            this.ckbRotate.TabIndex = 57;
            this.ckbRotate.Text = SecCamSystem.Resources.AppResource.ControlRes_AddCam_Rotate90;
            this.ckbRotate.UseVisualStyleBackColor = true;
            this.ckbRotate.CheckedChanged += new System.EventHandler(this.ckbproperty_CheckedChanged);
            // 
            // ckbFlipY
            // 
            this.ckbFlipY.AutoSize = true;
            this.ckbFlipY.Location = new System.Drawing.Point(372, 414);
            this.ckbFlipY.Name = "ckbFlipY";
            this.ckbFlipY.Size = new System.Drawing.Size(168, 18);
            this.ckbFlipY.TabIndex = 56;
            this.ckbFlipY.Text = SecCamSystem.Resources.AppResource.ControlRes_AddCam_FlipY;
            this.ckbFlipY.UseVisualStyleBackColor = true;
            this.ckbFlipY.CheckedChanged += new System.EventHandler(this.ckbproperty_CheckedChanged);
            // 
            // ckbFlipX
            // 
            this.ckbFlipX.AutoSize = true;
            this.ckbFlipX.Location = new System.Drawing.Point(118, 414);
            this.ckbFlipX.Name = "ckbFlipX";
            this.ckbFlipX.Size = new System.Drawing.Size(167, 18);
            this.ckbFlipX.TabIndex = 55;
            this.ckbFlipX.Text = SecCamSystem.Resources.AppResource.ControlRes_AddCam_FlipX;
            this.ckbFlipX.UseVisualStyleBackColor = true;
            this.ckbFlipX.CheckedChanged += new System.EventHandler(this.ckbproperty_CheckedChanged);
            // 
            // ckbtimestamp
            // 
            this.ckbtimestamp.AutoSize = true;
            this.ckbtimestamp.Checked = true;
            this.ckbtimestamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbtimestamp.Location = new System.Drawing.Point(118, 380);
            this.ckbtimestamp.Name = "ckbtimestamp";
            this.ckbtimestamp.Size = new System.Drawing.Size(225, 18);
            this.ckbtimestamp.TabIndex = 54;
            this.ckbtimestamp.Text = SecCamSystem.Resources.AppResource.ControlRes_AddCam_AddTimestamp;
            this.ckbtimestamp.UseVisualStyleBackColor = true;
            // 
            // btnReconnect
            // 
            this.btnReconnect.Location = new System.Drawing.Point(379, 191);
            this.btnReconnect.Name = "btnReconnect";
            this.btnReconnect.Size = new System.Drawing.Size(161, 23);
            this.btnReconnect.TabIndex = 27;
            this.btnReconnect.Text = "Reconnect the camera";
            this.btnReconnect.UseVisualStyleBackColor = true;
            this.btnReconnect.Click += new System.EventHandler(this.btnReconnect_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.comboVideoDevice, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label39, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label25, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cbCapabilities, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.comboAudioDevice, 2, 4);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(27, 86);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 5;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(332, 85);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // comboVideoDevice
            // 
            this.comboVideoDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVideoDevice.FormattingEnabled = true;
            this.comboVideoDevice.Location = new System.Drawing.Point(94, 3);
            this.comboVideoDevice.Name = "comboVideoDevice";
            this.comboVideoDevice.Size = new System.Drawing.Size(235, 22);
            this.comboVideoDevice.TabIndex = 9;
            this.comboVideoDevice.SelectedIndexChanged += new System.EventHandler(this.devicesCombo_SelectedIndexChanged_1);
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(6, 6);
            this.label39.Margin = new System.Windows.Forms.Padding(6);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(59, 14);
            this.label39.TabIndex = 11;
            this.label39.Text = "Webcam:";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 63);
            this.label25.Margin = new System.Windows.Forms.Padding(6);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(74, 14);
            this.label25.TabIndex = 15;
            this.label25.Text = "Microphone:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 34);
            this.label1.Margin = new System.Windows.Forms.Padding(6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 14);
            this.label1.TabIndex = 16;
            this.label1.Text = "Capabilities:";
            // 
            // cbCapabilities
            // 
            this.cbCapabilities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCapabilities.FormattingEnabled = true;
            this.cbCapabilities.Location = new System.Drawing.Point(94, 31);
            this.cbCapabilities.Name = "cbCapabilities";
            this.cbCapabilities.Size = new System.Drawing.Size(235, 22);
            this.cbCapabilities.TabIndex = 17;
            this.cbCapabilities.SelectedIndexChanged += new System.EventHandler(this.cbCapabilities_SelectedIndexChanged);
            // 
            // comboAudioDevice
            // 
            this.comboAudioDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAudioDevice.FormattingEnabled = true;
            this.comboAudioDevice.Location = new System.Drawing.Point(94, 60);
            this.comboAudioDevice.Name = "comboAudioDevice";
            this.comboAudioDevice.Size = new System.Drawing.Size(235, 22);
            this.comboAudioDevice.TabIndex = 4;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(366, 89);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 26;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.ForeColor = System.Drawing.Color.Silver;
            this.label17.Location = new System.Drawing.Point(369, 150);
            this.label17.Margin = new System.Windows.Forms.Padding(6);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(55, 13);
            this.label17.TabIndex = 14;
            this.label17.Text = "(Optional)";
            // 
            // picBox
            // 
            this.picBox.BackColor = System.Drawing.Color.Transparent;
            this.picBox.Image = global::SecCamSystem.Properties.Resources.notfound;
            this.picBox.Location = new System.Drawing.Point(118, 191);
            this.picBox.Margin = new System.Windows.Forms.Padding(10);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(238, 176);
            this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBox.TabIndex = 18;
            this.picBox.TabStop = false;
            // 
            // lblConected
            // 
            this.lblConected.ForeColor = System.Drawing.Color.Red;
            this.lblConected.Location = new System.Drawing.Point(376, 217);
            this.lblConected.Name = "lblConected";
            this.lblConected.Size = new System.Drawing.Size(226, 128);
            this.lblConected.TabIndex = 25;
            this.lblConected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblConected.Visible = false;
            // 
            // myLabel2
            // 
            this.myLabel2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.myLabel2.LineDistance = 5;
            this.myLabel2.Location = new System.Drawing.Point(33, 31);
            this.myLabel2.Name = "myLabel2";
            this.myLabel2.Size = new System.Drawing.Size(592, 37);
            this.myLabel2.TabIndex = 28;
            this.myLabel2.Text = "Please select a webcam (or video capture card) and its video parameters. You can also select a microphone for audio recording.";
            // 
            // pnlBackNext
            // 
            this.pnlBackNext.BackColor = System.Drawing.Color.FromArgb(225, 232, 245);
            this.pnlBackNext.BackgroundImage = global::SecCamSystem.Properties.Resources.ButtonBg;
            this.pnlBackNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlBackNext.BorderColor = System.Drawing.Color.FromArgb(173, 178, 190);
            this.pnlBackNext.BorderThickness = new System.Windows.Forms.Padding(1);
            this.pnlBackNext.BottomColor = System.Drawing.Color.Empty;
            this.pnlBackNext.Controls.Add(this.pnlBack);
            this.pnlBackNext.Controls.Add(this.pnlNext);
            this.pnlBackNext.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBackNext.LeftColor = System.Drawing.Color.Empty;
            this.pnlBackNext.Location = new System.Drawing.Point(0, 436);
            this.pnlBackNext.Name = "pnlBackNext";
            this.pnlBackNext.RightColor = System.Drawing.Color.Empty;
            this.pnlBackNext.Size = new System.Drawing.Size(662, 58);
            this.pnlBackNext.TabIndex = 53;
            this.pnlBackNext.TopColor = System.Drawing.Color.White;
            // 
            // pnlBack
            // 
            this.pnlBack.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBack.BackColor = System.Drawing.Color.White;
            this.pnlBack.BorderColor = System.Drawing.Color.FromArgb(169, 172, 177);
            this.pnlBack.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlBack.BottomColor = System.Drawing.Color.Empty;
            this.pnlBack.Controls.Add(this.btnCancel);
            this.pnlBack.LeftColor = System.Drawing.Color.Empty;
            this.pnlBack.Location = new System.Drawing.Point(366, 16);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.RightColor = System.Drawing.Color.Empty;
            this.pnlBack.Size = new System.Drawing.Size(109, 25);
            this.pnlBack.TabIndex = 49;
            this.pnlBack.TopColor = System.Drawing.Color.Empty;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(109, 25);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlNext
            // 
            this.pnlNext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNext.BackColor = System.Drawing.Color.White;
            this.pnlNext.BorderColor = System.Drawing.Color.FromArgb(169, 172, 177);
            this.pnlNext.BorderThickness = new System.Windows.Forms.Padding(0);
            this.pnlNext.BottomColor = System.Drawing.Color.Empty;
            this.pnlNext.Controls.Add(this.btnNext);
            this.pnlNext.LeftColor = System.Drawing.Color.Empty;
            this.pnlNext.Location = new System.Drawing.Point(523, 16);
            this.pnlNext.Name = "pnlNext";
            this.pnlNext.RightColor = System.Drawing.Color.Empty;
            this.pnlNext.Size = new System.Drawing.Size(103, 25);
            this.pnlNext.TabIndex = 50;
            this.pnlNext.TopColor = System.Drawing.Color.Empty;
            // 
            // btnNext
            // 
            this.btnNext.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNext.Location = new System.Drawing.Point(0, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(103, 25);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "OK";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // FormAddWebCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 526);
            this.Controls.Add(this.bdWebcam);
            this.MinimizeBox = false;
            this.Name = "FormAddWebCamera";
            this.Text = "Select a webcam and/or microphone";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddWebCamera_FormClosing);
            this.Load += new System.EventHandler(this.FormAddWebCamera_Load);
            this.Controls.SetChildIndex(this.bdWebcam, 0);
            this.bdWebcam.ResumeLayout(false);
            this.bdWebcam.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.pnlBackNext.ResumeLayout(false);
            this.pnlBack.ResumeLayout(false);
            this.pnlNext.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private SecCamSystem.Controls.BorderPanel bdWebcam;
        private SecCamSystem.Controls.MyLabel myLabel2;
        private System.Windows.Forms.Button btnReconnect;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ComboBox comboVideoDevice;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox comboAudioDevice;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.Label lblConected;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNext;
        private SecCamSystem.Controls.BorderPanel pnlBackNext;
        private SecCamSystem.Controls.BorderPanel pnlBack;
        private SecCamSystem.Controls.BorderPanel pnlNext;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox ckbFlipY;
        private System.Windows.Forms.CheckBox ckbFlipX;
        private System.Windows.Forms.CheckBox ckbtimestamp;
        private System.Windows.Forms.CheckBox ckbRotate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbCapabilities;
        private System.Windows.Forms.LinkLabel lbsetting;
    }
}
