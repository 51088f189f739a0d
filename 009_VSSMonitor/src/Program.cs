using System;
using System.Windows.Forms;

namespace VSSMonitor
{
    static class Program
    {
        /// <summary>
        /// Runs the hidden monitor window (FormMain) until the program is closed.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
