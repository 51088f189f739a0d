/*
 * Builds a small fixed window whose one read-only text box, filling the client area, lists the
 * program's version, folders, user and whether it runs as a service or store edition.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// A check window for testers: the program's version, folders and start mode.
    /// </summary>
    public class Form2test : FormBase
    {
        public Form2test()
        {
            this.Text = "Test";
            this.ClientSize = new Size(520, 200);
            this.StartPosition = FormStartPosition.CenterScreen;
            TextBox info = new TextBox();
            info.Multiline = true;
            info.ReadOnly = true;
            info.Dock = DockStyle.Fill;
            // The values are read once, here, so the window shows them as they were when it
            // opened.
            info.Text = "Version: " + Program.GetVersion() + Environment.NewLine
                + "Program folder: " + Program.AppPath + Environment.NewLine
                + "Data folder: " + Program.AppDataPath + Environment.NewLine
                + "User: " + Program.CurrentUserName + Environment.NewLine
                + "Service mode: " + Program.RunningInService + ", store edition: " + Program.RunningInStore;
            this.Controls.Add(info);
        }
    }
}
