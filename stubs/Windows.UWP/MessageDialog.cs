// Stand-in for Windows.UI.Popups (UWP): the dialog is shown as a WinForms window with a button per command.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Windows.UI.Popups
{
    public interface IUICommand
    {
        string Label { get; set; }
        object Id { get; set; }
    }

    public class UICommand : IUICommand
    {
        public UICommand(string label)
        {
            Label = label;
        }

        public string Label { get; set; }
        public object Id { get; set; }
    }

    public class MessageDialog
    {
        private readonly string content;
        private readonly string title;

        public MessageDialog(string content, string title)
        {
            this.content = content;
            this.title = title;
        }

        public IList<IUICommand> Commands { get; } = new List<IUICommand>();
        public uint DefaultCommandIndex { get; set; }
        public uint CancelCommandIndex { get; set; }

        /// <summary>Shows the dialog modally; closing it without a button gives the cancel command.</summary>
        public Task<IUICommand> ShowAsync()
        {
            IUICommand chosen = Commands.Count > CancelCommandIndex ? Commands[(int)CancelCommandIndex] : null;
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, AutoSize = true, StartPosition = FormStartPosition.CenterScreen })
            {
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
                panel.Controls.Add(new Label { Text = content, AutoSize = true });
                // With no commands this window shows no button and closing it answers null, unlike
                // UWP, which adds a Close command of its own.
                foreach (IUICommand command in Commands)
                {
                    var button = new Button { Text = command.Label, AutoSize = true };
                    button.Click += (s, e) => { chosen = command; form.Close(); };
                    panel.Controls.Add(button);
                    if (Commands.IndexOf(command) == DefaultCommandIndex)
                        form.AcceptButton = button;
                }
                form.Controls.Add(panel);
                form.ShowDialog();
            }
            // The result is an already finished Task because ShowDialog blocks until the window
            // closes, whereas UWP's ShowAsync returns at once.
            return Task.FromResult(chosen);
        }
    }
}
