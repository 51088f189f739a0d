namespace SecCamSystem.Forms
{
    partial class FormSelectCameraType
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
            this.pnlTypes = new System.Windows.Forms.Panel();
            this.btnWebcam = new System.Windows.Forms.Button();
            this.btnIPCamera = new System.Windows.Forms.Button();
            this.btnScan = new System.Windows.Forms.Button();
            this.btnScreen = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTypes
            // 
            this.pnlTypes.BackColor = System.Drawing.Color.White;
            this.pnlTypes.Controls.Add(this.btnWebcam);
            this.pnlTypes.Controls.Add(this.btnIPCamera);
            this.pnlTypes.Controls.Add(this.btnScan);
            this.pnlTypes.Controls.Add(this.btnScreen);
            this.pnlTypes.Controls.Add(this.btnCancel);
            this.pnlTypes.Location = new System.Drawing.Point(2, 30);
            this.pnlTypes.Name = "pnlTypes";
            this.pnlTypes.Size = new System.Drawing.Size(476, 298);
            this.pnlTypes.TabIndex = 0;
            // 
            // btnWebcam
            // 
            this.btnWebcam.Location = new System.Drawing.Point(18, 15);
            this.btnWebcam.Name = "btnWebcam";
            this.btnWebcam.Size = new System.Drawing.Size(440, 50);
            this.btnWebcam.TabIndex = 0;
            this.btnWebcam.Text = "Webcam (a USB or built-in camera of this computer)";
            this.btnWebcam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnWebcam.UseVisualStyleBackColor = true;
            this.btnWebcam.Click += new System.EventHandler(this.btnWebcam_Click);
            // 
            // btnIPCamera
            // 
            this.btnIPCamera.Location = new System.Drawing.Point(18, 75);
            this.btnIPCamera.Name = "btnIPCamera";
            this.btnIPCamera.Size = new System.Drawing.Size(440, 50);
            this.btnIPCamera.TabIndex = 1;
            this.btnIPCamera.Text = "IP camera: enter its IP address or URL";
            this.btnIPCamera.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnIPCamera.UseVisualStyleBackColor = true;
            this.btnIPCamera.Click += new System.EventHandler(this.btnIPCamera_Click);
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(18, 135);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(440, 50);
            this.btnScan.TabIndex = 2;
            this.btnScan.Text = "IP cameras: scan the local network and add the cameras found";
            this.btnScan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // btnScreen
            // 
            this.btnScreen.Location = new System.Drawing.Point(18, 195);
            this.btnScreen.Name = "btnScreen";
            this.btnScreen.Size = new System.Drawing.Size(440, 50);
            this.btnScreen.TabIndex = 3;
            this.btnScreen.Text = "Screen: record this computer's screen (with an optional webcam)";
            this.btnScreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnScreen.UseVisualStyleBackColor = true;
            this.btnScreen.Click += new System.EventHandler(this.btnScreen_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(363, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelectCameraType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 330);
            this.Controls.Add(this.pnlTypes);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectCameraType";
            this.ShowInTaskbar = false;
            this.Text = "Add a camera";
            this.Controls.SetChildIndex(this.pnlTypes, 0);
            this.pnlTypes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlTypes;
        private System.Windows.Forms.Button btnWebcam;
        private System.Windows.Forms.Button btnIPCamera;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Button btnScreen;
        private System.Windows.Forms.Button btnCancel;
    }
}
