using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// The main window's tool bar: add camera, viewer, PTZ, settings, account, introduction, lock
    /// and log off. LockStateChanged is raised with the requested state as sender (true = lock) and a
    /// CancelEventArgs the handler may cancel.
    /// </summary>
    public class Header : UserControl
    {
        public ImageButton ibAdd;

        public event EventHandler AddCameraClick;
        public event EventHandler ViewClick;
        public event EventHandler PTZClick;
        public event EventHandler SettingsClick;
        public event EventHandler AccountClick;
        public event EventHandler ShowPTZ;
        public event EventHandler LockStateChanged;
        public event EventHandler LogoffClick;

        public Header()
        {
            this.BackColor = Color.FromArgb(45, 45, 48);
            this.Size = new Size(900, 56);
            ibAdd = NewButton("Add Camera", (s, e) => AddCameraClick?.Invoke(this, e));
            NewButton("Viewer", (s, e) => ViewClick?.Invoke(this, e));
            NewButton(SecCamSystem.Resources.AppResource.HeaderButtonPTZ, (s, e) => PTZClick?.Invoke(this, e));
            NewButton("Settings", (s, e) => SettingsClick?.Invoke(this, e));
            NewButton("Account", (s, e) => AccountClick?.Invoke(this, e));
            NewButton("Introduction", (s, e) => ShowPTZ?.Invoke(this, e));
            NewButton("Lock", (s, e) => LockStateChanged?.Invoke(true, new CancelEventArgs()));
            NewButton("Log Off", (s, e) => LogoffClick?.Invoke(this, e));
            // The buttons sit from left to right in the order they were made.
            int x = 8;
            foreach (Control c in this.Controls)
            {
                c.Location = new Point(x, 8);
                x += c.Width + 6;
            }
        }

        private ImageButton NewButton(string text, EventHandler click)
        {
            ImageButton b = new ImageButton();
            b.TextContent = text;
            b.TextBoxHint = text;
            b.Size = new Size(96, 40);
            b.ForeColor = Color.White;
            b.BackColor = Color.FromArgb(63, 63, 70);
            b.Font = new Font("Tahoma", 9F);
            b.Cursor = Cursors.Hand;
            b.Click += click;
            this.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Enables or disables the buttons of the bar. The add button keeps its state: the main
        /// window disables it while an add waits for the account (FreshBeforeAddCamera).
        /// </summary>
        public void SetButtonEnables(bool enable)
        {
            foreach (Control c in this.Controls)
            {
                if (c != ibAdd)
                {
                    c.Enabled = enable;
                }
            }
        }
    }
}
