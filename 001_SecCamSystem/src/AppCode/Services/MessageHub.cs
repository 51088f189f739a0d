/*
 * Shows text in a Windows Forms message box. For an exception it shows the inner exception's
 * message when there is one, going only one level deep.
 */
using System;
using System.Windows.Forms;

namespace SecCamSystem.AppCode.Services
{
    public static class MessageHub
    {
        public static void ShowMsg(string aMsg)
        {
            MessageBox.Show(aMsg);
        }
        public static void ShowMsg(Exception ex)
        {
            string msg = ex.Message;
            if (ex.InnerException != null)
            {
                msg = ex.InnerException.Message;
            }

            MessageBox.Show(msg);
        }
    }
}
