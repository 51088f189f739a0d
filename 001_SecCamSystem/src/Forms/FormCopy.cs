/*
 * Builds the dialog in code as three stacked rows of caption, read-only text box and Copy button,
 * plus a Close button. AddRow places each row at the given top and returns where the next one
 * starts.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The addresses of a published camera (its live page, its share page and the HTML that
    /// embeds it), each with a button that copies it.
    /// </summary>
    public class FormCopy : FormBase
    {
        /// <summary>
        /// Takes the three addresses of the published camera; FormCopyurl reuses the protected
        /// constructor with its own title.
        /// </summary>
        public FormCopy(PublishCamera publish)
            : this("Camera published", publish.url, publish.shareurl, publish.embeddedhtml)
        {
        }

        protected FormCopy(string title, string url, string shareurl, string embeddedhtml)
        {
            this.Text = title;
            this.AllowResize = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(520, 250);
            // Rows start at y 40: the first returns 88, the second 136, and the HTML row fills 136
            // to 222, so its return value is not needed.
            int y = 40;
            y = AddRow("Live page:", url, y, false);
            y = AddRow("Share page:", shareurl, y, false);
            AddRow("Embedded HTML:", embeddedhtml, y, true);
            // DialogResult OK closes the modal dialog, and AcceptButton lets Enter do the same.
            var btnClose = new Button { Text = "Close", Location = new Point(429, 214), DialogResult = DialogResult.OK };
            this.Controls.Add(btnClose);
            this.AcceptButton = btnClose;
        }

        private int AddRow(string caption, string value, int y, bool multiline)
        {
            var label = new Label { Text = caption, Location = new Point(12, y), Size = new Size(496, 18) };
            // A null value is shown as empty text, which the Copy handler then skips.
            var text = new TextBox
            {
                Text = value ?? "",
                ReadOnly = true,
                Multiline = multiline,
                Location = new Point(12, y + 20),
                Size = new Size(410, multiline ? 60 : 22)
            };
            var copy = new Button { Text = "Copy", Location = new Point(429, y + 19), Size = new Size(79, 24) };
            copy.Click += (s, e) =>
            {
                // Clipboard.SetText throws on an empty string, so an empty box copies nothing.
                if (text.Text.Length > 0)
                {
                    Clipboard.SetText(text.Text);
                }
            };
            this.Controls.Add(label);
            this.Controls.Add(text);
            this.Controls.Add(copy);
            // A single-line row takes 48 (20 caption, 22 box, 6 gap); a multiline row takes 86
            // (20, 60, 6).
            return y + (multiline ? 86 : 48);
        }
    }
}
