/*
 * A borderless flat Button inside a UserControl that implements IButtonControl. Text hides the
 * inherited property and forwards to the inner button, DialogResult always returns None and
 * ignores writes, and NotifyDefault and PerformClick do nothing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public partial class ControlButton : UserControl, IButtonControl
    {
        public ControlButton()
        {
            InitializeComponent();

            //设置完全透明
            btnContent.FlatStyle = FlatStyle.Flat;
            btnContent.FlatAppearance.BorderSize = 0;
        }

        public string Text
        {
            get
            {
                return btnContent.Text;
            }
            set
            {
                btnContent.Text = value;
            }
        }

        /// <summary>
        /// Stored only; it is not passed to the inner button.
        /// </summary>
        public ContentAlignment TextAlign { get; set; }

        public bool UseVisualStyleBackColor { get; set; }

        public DialogResult DialogResult
        {
            get
            {
                return DialogResult.None;
            }

            set
            {
            }
        }

        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
        }
    }
}
