using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    public static class ControlInvokeUtil
    {
        /// <summary>Runs the method on the control's thread and waits for it; nothing when the control is disposed.</summary>
        public static void Invoke(Control control, MethodInvoker method)
        {
            if (control == null || control.IsDisposed || control.Disposing)
                return;
            if (control.InvokeRequired)
                control.Invoke(method);
            else
                method();
        }
    }
}
