using System;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The small window shown while the settings window records the screen for a problem report:
    /// the seconds recorded so far, "Stop and send" (ends the recording, the report goes out with
    /// it) and "Cancel" (ends it and sends nothing). It closes itself when the recording ends on
    /// its own after a minute.
    /// </summary>
    public partial class ScreenRecording : FormBase
    {
        private readonly ControllerSettings settings;
        private readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();

        public ScreenRecording(ControllerSettings owner)
        {
            InitializeComponent();
            settings = owner;
            TopMost = true;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
        }

        private void ScreenRecording_Load(object sender, EventArgs e)
        {
            clock.Start();
            timerState.Start();
        }

        /// <summary>Shows the seconds recorded so far; closes once the recording has stopped.</summary>
        private void timerState_Tick(object sender, EventArgs e)
        {
            if (settings.IsStopWrite)
            {
                timerState.Stop();
                Close();
                return;
            }
            lblTime.Text = "Recording the screen: " + (int)clock.Elapsed.TotalSeconds + " s (at most 60 s)";
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            settings.IsStopWrite = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The settings window then drops the files and sends nothing (sendemailprogress).
            settings.stopsendemail = true;
            settings.IsStopWrite = true;
            Close();
        }

        private void ScreenRecording_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerState.Stop();
        }
    }
}
