using System;
using System.Windows.Forms;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// The program's message box. It is shown over the owner form and on the owner's UI thread,
    /// so callers on worker threads and the WPF player (which passes MainForm.CurrentMainForm)
    /// get a box owned by the right window. An empty caption becomes the product name.
    /// </summary>
    public static class MessageBoxGalriTra
    {
        public static DialogResult Show(Form owner, string text)
        {
            return Show(owner, text, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(Form owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(Form owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(Form owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(Form owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (string.IsNullOrEmpty(caption))
            {
                caption = Application.ProductName;
            }
            // A closed or not yet created owner cannot own the box: it is then shown unowned.
            if (owner == null || owner.IsDisposed || !owner.IsHandleCreated)
            {
                return MessageBox.Show(text, caption, buttons, icon, defaultButton);
            }
            if (owner.InvokeRequired)
            {
                return (DialogResult)owner.Invoke(new Func<DialogResult>(() => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton)));
            }
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }
}
