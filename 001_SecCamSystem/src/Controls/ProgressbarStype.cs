/*
 * Wraps an existing ProgressBar and sends message 0x0410 to its window handle, with the given
 * value as wParam. The nested ForeColor class names the values 1, 2 and 3 used for that argument.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SecCamSystem.Controls
{
    public class ProgressbarStype
    {
        private ProgressBar progressBar;
        public ProgressbarStype(ProgressBar progressbar)
        {
            this.progressBar = progressbar;
        }

        public  void changeStyle(int fore)
        {
            // Reading Handle creates the window handle if the bar has none yet.
            SendMessage(progressBar.Handle, 0x0410, fore, 0);
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern bool SendMessage(IntPtr hWnd, int msg, //hWnd：要处理该消息的控件的句柄
                                                int obj, //wParam：附加的消息信息
                                                int nParam//lParm：附加的消息信息
                                                );
        public class ForeColor
        {
            public ForeColor()
            {
            }
            public static int Red = 2;
            public static int Yellow = 3;
            public static int Green = 1;
        }
    }
}
