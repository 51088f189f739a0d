using System.Windows.Forms;
using Microsoft.Win32;

namespace SecCamSystem.AppCode
{
    /// <summary>Starts the program with Windows through the current user's Run key.</summary>
    public static class RegistryHelper
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// With isChecked the entry name starts the program's executable followed by args (for
        /// example " autorun"); without it the entry is removed.
        /// </summary>
        public static void RegisterInStartup(string name, bool isChecked, string args)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (isChecked)
                {
                    key.SetValue(name, "\"" + Application.ExecutablePath + "\"" + args);
                }
                else
                {
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
