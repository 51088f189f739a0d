namespace SecCamSystem.Forms
{
    partial class ScreenRecording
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
            this.lblTime = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timerState = new System.Windows.Forms.Timer(this.components);
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.lblTime);
            this.pnlMain.Controls.Add(this.btnStop);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Location = new System.Drawing.Point(2, 30);
            this.pnlMain.Size = new System.Drawing.Size(356, 88);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Name = "pnlMain";
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(12, 12);
            this.lblTime.Size = new System.Drawing.Size(330, 18);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "Recording the screen ...";
            this.lblTime.Name = "lblTime";
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(125, 50);
            this.btnStop.Size = new System.Drawing.Size(110, 25);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop and send";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(245, 50);
            this.btnCancel.Size = new System.Drawing.Size(95, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // timerState
            // 
            this.timerState.Interval = 500;
            this.timerState.Tick += new System.EventHandler(this.timerState_Tick);
            // 
            // ScreenRecording
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 120);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "Screen recording";
            this.Controls.Add(this.pnlMain);
            this.Name = "ScreenRecording";
            this.Load += new System.EventHandler(this.ScreenRecording_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScreenRecording_FormClosed);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timerState;
    }
}
