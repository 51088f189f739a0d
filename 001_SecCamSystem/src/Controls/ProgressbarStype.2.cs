/*
 * Changes the bar state of an existing ProgressBar by sending message 1040 straight to its native
 * handle. The value sent is one of the ints in the nested ForeColor class, whose comments name
 * red, yellow and green. The wrapper keeps only a reference to the bar, so the bar must have a
 * handle when changeStyle is called.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SecCamSystem.Controls
{
    public class ProgressbarStype
    {
        ProgressBar progressBar;
        public ProgressbarStype(ProgressBar progressbar)
        {
            progressBar = progressbar;
        }
       
        public void changeStyle(int fore)
        {
            // The chosen value goes in wParam, and lParam is 0.
            SendMessage(progressBar.Handle, 1040, fore, 0);
        }
        public class ForeColor
        {
            public ForeColor()
            { }
            /// <summary>
            /// 红色
            /// </summary>
            public static int Red = 0x0002;
            /// <summary>
            /// 黄色
            /// </summary>
            public static int Yellow = 0x0003;
            /// <summary>
            /// 绿色
            /// </summary>
            public static int Green = 0x0001;
        }
        [DllImport("user32.dll")]
        private static extern bool SendMessage(IntPtr hWnd, int msg, int wParam, int lParm);
    }
}
