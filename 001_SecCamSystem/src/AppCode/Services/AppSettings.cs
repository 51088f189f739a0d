using System;
using System.Configuration;

namespace SecCamSystem.AppCode.Services
{
    /// <summary>
    /// Singleton for user-scoped settings. Each property reads and writes the inherited indexer
    /// under its own name, and changes persist only after Save is called.
    /// </summary>
    class AppSettings : System.Configuration.ApplicationSettingsBase
    {
        // Singleton instance
        public static readonly AppSettings Instance = new AppSettings();

        // Private constructor
        private AppSettings()
        {
        }

        // Define settings
        [UserScopedSettingAttribute()] //usier scoped settings allow us to save changes made at run-time by the user
        public String UID
        {
            get
            {
                return ((String)(this["UID"]));
            }
            set
            {
                this["UID"] = value;
            }
        }

        // Define settings
        [UserScopedSettingAttribute()] //usier scoped settings allow us to save changes made at run-time by the user
        public String PWD
        {
            get
            {
                return ((String)(this["PWD"]));
            }
            set
            {
                this["PWD"] = value;
            }
        }
    }
}
