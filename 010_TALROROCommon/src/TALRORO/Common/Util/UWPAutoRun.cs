using System;
using System.Reflection;
using Microsoft.Win32;

namespace TALRORO.Common.Util
{
    /// <summary>
    /// Turns starting with the user's sign-in on or off for the Store edition. Outside a Store
    /// package (always here) the startup task is the per-user Run entry named after the task,
    /// which starts this program with "autorun".
    /// </summary>
    public static class UWPAutoRun
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        public static void UpdateStartupTaskState(bool enable, string taskId)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    if (enable)
                    {
                        Assembly entry = Assembly.GetEntryAssembly();
                        string exe = entry != null ? entry.Location : AppDomain.CurrentDomain.BaseDirectory;
                        key.SetValue(taskId, "\"" + exe + "\" autorun");
                    }
                    else if (key.GetValue(taskId) != null)
                    {
                        key.DeleteValue(taskId);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
