/*
 * Builds the log-on banner in code: a bold title, a version line filled from Program.GetVersion
 * when the control is created, and a hidden image button. Both labels size themselves to their
 * text. ArrangeItems therefore places the version and the button from the title's bounds, once at
 * construction and again whenever either font changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// The banner of the log-on window: the product name (FontTitle), the version (FontVersion)
    /// and a play button (IBtn, hidden until the window shows it) for the tutorial video.
    /// </summary>
    public class ControlLog : UserControl
    {
        private readonly Label lblTitle = new Label();
        private readonly Label lblVersion = new Label();
        /// <summary>
        /// Nothing in this control makes it visible; the window reaches it through IBtn.
        /// </summary>
        private readonly ImageButton ibtn = new ImageButton();

        public ControlLog()
        {
            this.BackColor = Color.Transparent;
            this.ForeColor = Color.White;

            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Location = new Point(0, 28);
            lblTitle.Text = "SelneTor Virtual Security System";
            lblTitle.Font = new Font("Tahoma", 16F, FontStyle.Bold);

            lblVersion.AutoSize = true;
            lblVersion.BackColor = Color.Transparent;
            lblVersion.Text = "Version " + Program.GetVersion();
            lblVersion.Font = new Font("Tahoma", 9F, FontStyle.Bold);

            ibtn.Size = new Size(83, 42);
            ibtn.BackColor = Color.Transparent;
            ibtn.Cursor = Cursors.Hand;
            ibtn.ImageNormal = Properties.Resources.playvideo_normal;
            ibtn.ImageMouseOver = Properties.Resources.playvideo_focus;
            ibtn.ImagePress = Properties.Resources.playvideo_focus;
            ibtn.TextBoxHint = "Watch Tutorial Video";
            ibtn.Visible = false;

            this.Controls.Add(lblTitle);
            this.Controls.Add(lblVersion);
            this.Controls.Add(ibtn);
            ArrangeItems();
        }

        /// <summary>The tutorial video button.</summary>
        public ImageButton IBtn
        {
            get { return ibtn; }
        }

        public Font FontTitle
        {
            get { return lblTitle.Font; }
            // The auto-sized title changes size with its font, so the version and the button are
            // placed again.
            set { lblTitle.Font = value; ArrangeItems(); }
        }

        public Font FontVersion
        {
            get { return lblVersion.Font; }
            set { lblVersion.Font = value; ArrangeItems(); }
        }

        /// <summary>The version sits under the title, the button right of the title.</summary>
        private void ArrangeItems()
        {
            lblVersion.Location = new Point(lblTitle.Left + 2, lblTitle.Bottom + 4);
            // The button is centred on the title vertically. A 26-pixel title and the 42-pixel
            // button give Top + (26 - 42) / 2 = Top - 8, so the button reaches above the title.
            ibtn.Location = new Point(lblTitle.Right + 12, lblTitle.Top + (lblTitle.Height - ibtn.Height) / 2);
        }
    }
}
