using System;
using System.Drawing;
using System.Windows.Forms;
using SecCamSystem.Controls;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// One camera window over the whole screen the main window is on. The camera window is
    /// lent to this form and given back, with its old place and size, when the form closes
    /// (Escape or a double click).
    /// </summary>
    public class FormCameraFullscreen : Form
    {
        private CameraWindow cameraWindow;
        private Rectangle oldBounds;
        private DockStyle oldDock;

        public FormCameraFullscreen()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.Black;
            this.KeyPreview = true;
            this.ShowInTaskbar = false;
            this.Text = "Camera";
            this.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            };
            this.DoubleClick += (s, e) => Close();
        }

        public void SetCameraWindow(CameraWindow cw)
        {
            Screen screen = MainForm.CurrentMainForm != null ? Screen.FromControl(MainForm.CurrentMainForm) : Screen.PrimaryScreen;
            this.Bounds = screen.Bounds;
            cameraWindow = cw;
            oldBounds = cw.Bounds;
            oldDock = cw.Dock;
            cw.Dock = DockStyle.Fill;
            this.Controls.Add(cw);
            cw.MouseDoubleClick += CameraDoubleClick;
        }

        private void CameraDoubleClick(object sender, MouseEventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (cameraWindow != null)
            {
                cameraWindow.MouseDoubleClick -= CameraDoubleClick;
                this.Controls.Remove(cameraWindow);
                cameraWindow.Dock = oldDock;
                cameraWindow.Bounds = oldBounds;
                cameraWindow = null;
            }
            base.OnFormClosed(e);
        }
    }
}
