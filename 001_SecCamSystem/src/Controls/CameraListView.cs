/*
 * A toolbar strip of layout radio buttons and a full-screen button that reports the user's choice
 * through two delegate fields instead of events. Each radio button's Tag holds "rows,cols", and
 * checking one (by click or through SetLayout) calls LayoutChanged with the parsed pair. The
 * constructor uses reflection to make every child non-selectable, and WndProc refuses mouse
 * activation, so clicking the strip leaves keyboard focus where it was.
 */
using TALRORO.Common.Util;
using System;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public partial class CameraListView : UserControl
    {
        // WM_MOUSEACTIVATE is sent when the user clicks the control, but before it receives focus.
        // You can control whether the window receives focus by checking this message's return code.
        const int WM_MOUSEACTIVATE = 0x21;
        // Return code: Do not activate the window, but process the message normally.
        const int MA_NOACTIVATE = 3;
        public CameraListView()
        {
            InitializeComponent();

            //set button no focus, just support button 
            SetControlStyleMethod = typeof(Control).GetMethod("SetStyle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.InvokeMethod);
            // Must run after InitializeComponent and after the reflection lookup, because it walks
            // the child controls created there and invokes that MethodInfo on each.
            SetChildControlNoFocus(this);
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.Selectable, false);
        }
        /// <summary>
        /// SetStyle is protected on Control, so it is fetched by reflection to call it on child
        /// controls that this class does not own.
        /// </summary>
        System.Reflection.MethodInfo SetControlStyleMethod;
        /// <summary>
        /// One argument array, shared by every Invoke call, that clears ControlStyles.Selectable.
        /// </summary>
        object[] SetControlStyleArgs = new object[] { ControlStyles.Selectable, false };
        /// <summary>
        /// Recurses through SetControlNoFocus, so children at any depth are reached, not only
        /// direct ones.
        /// </summary>
        private void SetChildControlNoFocus(Control ctrl)
        {
            if (ctrl.HasChildren)
            {
                foreach (Control item in ctrl.Controls)
                {
                    SetControlNoFocus(item);
                }
            }
        }
        private void SetControlNoFocus(Control ctrl)
        {
            SetControlStyleMethod.Invoke(ctrl, SetControlStyleArgs);

            SetChildControlNoFocus(ctrl);
        }

        /// <summary>
        /// 设置layout
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="cols"></param>
        public void SetLayout(int rows, int cols)
        {
            // Example: SetLayout(3, 3) builds "3,3", which matches rbtn8; setting Checked fires
            // rbtn_CheckedChanged, so LayoutChanged is raised as if the user had clicked. With no
            // matching Tag nothing changes.
            var rows_cols = rows + "," + cols;
            foreach (var item in this.Controls)
            {
                RadioButton rbtn;
                if ((rbtn = (item as RadioButton)) != null
                    && rbtn.Tag?.ToString() == rows_cols)
                {
                    rbtn.Checked = true;
                }
            }
        }

        /// <summary>
        /// Wired to rbtnAuto only; Left and Right are marked handled, all other keys keep default
        /// processing.
        /// </summary>
        private void Controls_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // skip left/right arrow key
                case Keys.Left:
                case Keys.Right:
                    // Prevent process.
                    e.Handled = true;
                    break;
                default:
                    // Default process.
                    break;
            }
        }

        /// <summary>
        /// layout is changed by the user
        /// </summary>
        public System.Action<int, int> LayoutChanged;
        public System.Action<int> FullScreenClicked;

        /// <summary>
        /// Shared by all five radio buttons; CheckedChanged fires on both the button being
        /// unchecked and the one being checked, so the Checked test gives one callback per switch.
        /// Example: Tag "4,4" gives LayoutChanged(4, 4); rbtnAuto gives (0, 0).
        /// </summary>
        private void rbtn_CheckedChanged(object sender, EventArgs e)
        {
            if (this.LayoutChanged == null)
            {
                return;
            }

            RadioButton rbtn;
            if ((rbtn = sender as RadioButton) != null
                && rbtn.Checked)
            {
                var rows_cols = StringUtil.StrToIntArray(rbtn.Tag?.ToString() ?? "", ',');

                this.LayoutChanged(rows_cols[0], rows_cols[1]);
            }
        }

        private void imageButton1_Clicked(object sender, EventArgs e)
        {
            if (FullScreenClicked != null)
            {
                // The argument passed is always 0.
                FullScreenClicked(0);
            }
        }

        public string run;
        private void imageButton2_Clicked(object sender, EventArgs e)
        {
            MainForm.CurrentMainForm.FormRunInBackground(this);
            // Launch and quit happen only when run is exactly "true"; the form is sent to
            // background in either case.
            if(run == "true")
            {
                Program.ServiceClient.ToLaunchServiceVSS();
                MainForm.CurrentMainForm.QuitApp();
            }

        }

        /// <summary>
        /// Answering MA_NOACTIVATE and returning before base.WndProc keeps the default handler from
        /// replacing the result.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_MOUSEACTIVATE)
            {
                m.Result = (IntPtr)MA_NOACTIVATE;
                return;
            }
            base.WndProc(ref m);
        }

    }
}
