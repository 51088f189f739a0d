using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    /// <summary>The main window's information strip: the signed-in account.</summary>
    public class HeaderInfo : UserControl
    {
        private readonly Label lblAccount = new Label();

        public HeaderInfo()
        {
            this.Size = new Size(260, 24);
            lblAccount.AutoSize = false;
            lblAccount.Dock = DockStyle.Fill;
            lblAccount.TextAlign = ContentAlignment.MiddleLeft;
            lblAccount.ForeColor = Color.FromArgb(102, 102, 102);
            // A click on the text counts as a click on the strip.
            lblAccount.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(lblAccount);
        }

        /// <summary>The account name shown; empty shows nothing.</summary>
        public string AccountName
        {
            get { return lblAccount.Tag as string ?? ""; }
            set
            {
                lblAccount.Tag = value;
                lblAccount.Text = string.IsNullOrEmpty(value) ? "" : "Account: " + value;
            }
        }
    }
}
