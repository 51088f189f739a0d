using System;

namespace SecCamSystem
{
    /// <summary>
    /// The program's own settings (Program.Conf), kept as XML in XML\config.xml of the data folder
    /// through XMLUtil; Program.SaveConfig writes them back. A value missing from the file keeps
    /// the default given here.
    /// </summary>
    [Serializable]
    public class ProgramConfig
    {
        #region Log-on
        public string UsernameSelneTor = string.Empty;
        /// <summary>AES-encrypted (Program.EncryptPassword).</summary>
        public string PasswordSelneTor = string.Empty;
        public bool IsSavePasswordSelneTor = true;
        /// <summary>Set by log-off for the rest of this run; not saved (the restart after it shows the log-on window
        /// through its /logoff switch).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool islogoff = false;
        #endregion

        #region Start and run
        /// <summary>How many times the program has been started; 0 shows the introduction.</summary>
        public int RunTimes = 0;
        /// <summary>Starts with Windows.</summary>
        public bool AutoRun = true;
        /// <summary>Starts minimised when started with Windows.</summary>
        public bool Enablemin = false;
        /// <summary>The service keeps the program running.</summary>
        public bool ServiceRun = false;
        public bool RunningInBack = false;
        public bool AutoUpdate = true;
        public string AutoAddStatus = "0";
        #endregion

        #region Locking
        public bool Locked = false;
        public bool lockwithpassword = false;
        public bool Quitwithpassword = false;
        #endregion

        #region Cameras and connections
        public bool EnableLive = true;
        public bool EnableCall = false;
        public bool EnableRemoteCameraControl = false;
        public bool EnableRebootCamera = false;
        public bool CheckCameraNetwork = true;
        public bool HWAccelEncode = false;
        public bool EnableSSL = true;
        #endregion
    }
}
