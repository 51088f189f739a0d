using System;
using System.Threading;
using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    /// <summary>
    /// Runs actions on the UI thread of a control. Init is called on that thread (it captures the
    /// thread's WinForms synchronization context). An action is skipped once the control is
    /// disposed; an exception in an action is logged.
    /// </summary>
    public class UISync
    {
        private SynchronizationContext context;
        private Thread uiThread;
        private Control control;

        public void Init(Control owner)
        {
            control = owner;
            uiThread = Thread.CurrentThread;
            context = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
        }

        /// <summary>Runs the action on the UI thread without waiting (at once when already on it).</summary>
        public void Execute(Action action)
        {
            if (context == null || Thread.CurrentThread == uiThread)
                Run(action);
            else
                context.Post(_ => Run(action), null);
        }

        /// <summary>Runs the action on the UI thread and waits for it to finish.</summary>
        public void ExecuteSync(Action action)
        {
            if (context == null || Thread.CurrentThread == uiThread)
                Run(action);
            else
                context.Send(_ => Run(action), null);
        }

        private void Run(Action action)
        {
            if (control != null && control.IsDisposed)
                return;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
