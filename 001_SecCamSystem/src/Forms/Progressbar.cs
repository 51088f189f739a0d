/*
 * Shows an upload's file name and percentage, with a Cancel button that cancels the given token
 * source and closes the window. Setting progressInfo stores the value and, once the window has a
 * handle, posts the label and bar update to the UI thread through BeginInvoke. Callers on worker
 * threads therefore need no marshalling of their own.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Progress of an upload (the event log sent to support). progressInfo may be set from any
    /// thread; Cancel cancels the upload's token, when there is one.
    /// </summary>
    public class Progressbar : FormBase
    {
        private readonly CancellationTokenSource cancellation;
        private readonly ProgressBar bar = new ProgressBar();
        private readonly Label lblFile = new Label();
        private readonly Button btnCancel = new Button();
        private ProgressInfo info;

        public Progressbar(CancellationTokenSource cts)
        {
            cancellation = cts;
            this.Text = "Uploading";
            this.AllowResize = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 140);
            lblFile.Location = new Point(16, 44);
            lblFile.Size = new Size(388, 20);
            bar.Location = new Point(16, 68);
            bar.Size = new Size(388, 20);
            bar.Minimum = 0;
            bar.Maximum = 100;
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(329, 100);
            // Without a token source there is nothing to cancel, so the button stays disabled.
            btnCancel.Enabled = cts != null;
            btnCancel.Click += (s, e) =>
            {
                cancellation?.Cancel();
                Close();
            };
            this.Controls.Add(lblFile);
            this.Controls.Add(bar);
            this.Controls.Add(btnCancel);
        }

        public ProgressInfo progressInfo
        {
            get { return info; }
            set
            {
                info = value;
                // Before the handle exists, or after disposal, the value is only stored; the
                // display catches up on the next set.
                if (value == null || this.IsDisposed || !this.IsHandleCreated)
                {
                    return;
                }
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    lblFile.Text = value.FileName;
                    // Clamped because ProgressBar.Value throws outside Minimum to Maximum: 120
                    // shows 100 and -5 shows 0.
                    bar.Value = Math.Max(0, Math.Min(100, value.Percent));
                }));
            }
        }
    }
}
