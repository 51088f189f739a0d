/*
 * Confirms how a camera should record by showing the schedule entry that covers the current time
 * or, if none does, the next one. Load builds the message from the camera control's schedule. OK
 * keeps the schedules, Record immediately turns the whole schedule off, and Change schedules hands
 * over to the camera settings dialog. FormClosing asks before the window is dismissed any other
 * way, and the buttons avoid that prompt by setting DialogResult to OK or by hiding the form
 * first.
 */
using System;
using System.Windows.Forms;
using SecCamSystem.AppCode;

namespace SecCamSystem.Forms
{
    public class FormConfirmRecord : FormBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnRecordNow;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnChangeSchedules;
        private System.Windows.Forms.Label lblInfo;

        /// <summary>
        /// Set from the constructor argument; Load dereferences it and its Camobject schedule
        /// without a null check.
        /// </summary>
        public SecCamSystem.Controls.CameraWindow CameraControl { get; set; }

        public FormConfirmRecord(Controls.CameraWindow camerawindow)
        {
            InitializeComponent();   
            this.CameraControl = camerawindow;           

            this.btnOK.Focus();
        }

        private void FormConfirmRecord_Load(object sender, EventArgs e)
        {
            objectsCameraScheduleEntry entry = null;
            DateTime now = DateTime.Now;
            // Picks the first active entry whose time window contains now, skipping entries whose
            // event is the FTP-enable resource; break lets list order decide between overlapping
            // entries.
            foreach (objectsCameraScheduleEntry e2 in CameraControl.Camobject.schedule.entries)
            {
                if (e2.active && e2.EventContent != SecCamSystem.Resources.AppResource.ScheduleEvent_FtpEnable
                    && CameraControl.TimeInSchedule(e2, now))
                {
                    entry = e2;
                    break;
                }
            }
            string nexttime = "The next recording schedule time is: ";
            // When no entry covers now, the next entry from GetNextSchedule is shown; if that is
            // null too, the text stays the bare prefix with nothing after the colon.
            if (entry == null)
            {
                entry = CameraControl.GetNextSchedule(now);
                if (entry != null)
                    nexttime += entry.daysofweek + " " + entry.start + "->" + entry.stop;
            }
            else
            {
                // Example: an entry with start 08:00 and stop 18:00 that covers now gives a line
                // ending in 08:00->18:00 (Now is in this time).
                nexttime += entry.daysofweek + " " + entry.start + "->" + entry.stop + " (Now is in this time)";
            }
            string info = nexttime + "\n" + "\n" + "\n" + "If you want to record by schedules , click \"OK\""
                + "\n" + "If you want to change shcedules , click \"Change schedules\""
                + "\n" + "If you want to record immediately, click \"Record immediately and disable schedules\",then schedules will be invalid";
            this.lblInfo.Text = info;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {                        
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnRecordNow_Click(object sender, EventArgs e)
        {
            // Turns off the schedule as a whole, not single entries; the result is the same OK as
            // the OK button gives, so the caller can tell the two apart only by this flag.
            this.CameraControl.Camobject.schedule.active = false;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnChangeSchedules_Click(object sender, EventArgs e)
        {
            // Hiding first makes Visible false, so the closing prompt is skipped whatever the
            // settings dialog returns, and its result becomes this dialog's result.
            this.Hide();
            CameraSettings camerasettings = new CameraSettings(this.CameraControl, 3);
            DialogResult = camerasettings.ShowDialog(MainForm.CurrentMainForm);
            this.Close();
        }

        private void FormConfirmRecord_FormClosed(object sender, FormClosedEventArgs e)
        {
            
            
        }

        private void FormConfirmRecord_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a visible form closed without an OK result asks; answering No, the default
            // button, cancels the close.
            if (this.Visible && this.DialogResult != DialogResult.OK)
            {
                if (MessageBoxGalriTra.Show(this, SecCamSystem.Resources.AppResource.AreyousureCloseConfirmRecord, "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    e.Cancel = true;
                }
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
            this.btnRecordNow = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnChangeSchedules = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.btnRecordNow.Anchor = AnchorStyles.Bottom;
            this.btnRecordNow.AutoSize = true;
            this.btnRecordNow.Location = new System.Drawing.Point(260, 173);
            this.btnRecordNow.Name = "btnRecordNow";
            this.btnRecordNow.Size = new System.Drawing.Size(244, 24);
            this.btnRecordNow.TabIndex = 3;
            this.btnRecordNow.Text = "Record immediately and disable schedules";
            this.btnRecordNow.UseVisualStyleBackColor = true;
            this.btnRecordNow.Click += new System.EventHandler(this.btnRecordNow_Click);

            this.btnOK.Anchor = AnchorStyles.Bottom;
            this.btnOK.AutoSize = true;
            this.btnOK.Location = new System.Drawing.Point(20, 173);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnChangeSchedules.Anchor = AnchorStyles.Bottom;
            this.btnChangeSchedules.AutoSize = true;
            this.btnChangeSchedules.Location = new System.Drawing.Point(120, 173);
            this.btnChangeSchedules.Name = "btnChangeSchedules";
            this.btnChangeSchedules.Size = new System.Drawing.Size(115, 24);
            this.btnChangeSchedules.TabIndex = 2;
            this.btnChangeSchedules.Text = "Change schedules";
            this.btnChangeSchedules.UseVisualStyleBackColor = true;
            this.btnChangeSchedules.Click += new System.EventHandler(this.btnChangeSchedules_Click);

            this.lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblInfo.Location = new System.Drawing.Point(18, 43);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(485, 114);
            this.lblInfo.TabIndex = 7;
            this.lblInfo.Text = "label1";

            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 216);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnChangeSchedules);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnRecordNow);
            this.Name = "FormConfirmRecord";
            this.Text = "Confirm Record";
            this.FormClosing += new FormClosingEventHandler(this.FormConfirmRecord_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormConfirmRecord_FormClosed);
            this.Load += new System.EventHandler(this.FormConfirmRecord_Load);
            this.Controls.SetChildIndex(this.btnRecordNow, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnChangeSchedules, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
