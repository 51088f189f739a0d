using System;

namespace SecCamSystem
{
    /// <summary>
    /// The main window's settings of one camera account (MainForm.Conf), kept as XML in
    /// XML\&lt;account&gt;\config.xml of the data folder; MainForm.SaveConfig writes them back. A value
    /// missing from the file keeps the default given here.
    /// </summary>
    [Serializable]
    public class configuration
    {
        #region Storage
        /// <summary>Folder that holds "SelneTor Cache"; ends with a backslash.</summary>
        public string MediaDirectory = string.Empty;
        /// <summary>Recordings older than this are deleted from the cache.</summary>
        public int DeleteFilesOlderThanDays = 7;
        /// <summary>Free space the cache drive keeps, in MB.</summary>
        public int MinDriveSpaceMB = 1024;
        public bool IsDeleteToRecycleBin = false;
        public string UploadedVideos = string.Empty;
        #endregion

        #region Layout
        /// <summary>An EnumLayout value; 6 is rows x columns.</summary>
        public int LayoutMode = 6;
        public int LayoutMode_rows = 2;
        public int LayoutMode_cols = 2;
        #endregion

        #region Locking and passwords
        public bool Locked = false;
        /// <summary>Locked by "lock the program" (the tray keeps an unlock item).</summary>
        public bool LockedApp = false;
        public string LockPassword = string.Empty;
        public bool HasLogonPassword = false;
        public bool HasSecurityPassword = false;
        public bool IsEncryptEnabled = false;
        public string EncryptPasswordAnswer = string.Empty;
        #endregion

        #region Computer
        public bool EnableAutoTurnOffMonitor = false;
        public int MonitorTurnedOffInMins = 5;
        public bool IsEnableLog = true;
        public int RunTimes = 0;
        public string Language = "en";
        /// <summary>"IPv4"; the address the program listens on is IPv4Address.</summary>
        public string IPMode = "IPv4";
        public string IPv4Address = string.Empty;
        #endregion

        #region YouTube
        public string YouTubeUsername = string.Empty;
        public string YouTubePassword = string.Empty;
        public string YouTubeAccount = string.Empty;
        public string YouTubeKey = string.Empty;
        public string YouTubeCategories = "Film,Autos,Music,Animals,Sports,Travel,Games,Comedy,People,News,Entertainment,Education,Howto,Nonprofit,Tech";
        public string YouTubeDefaultCategory = "People";
        #endregion
    }
}
