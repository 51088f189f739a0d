namespace TALRORO.Common.ServiceFTP
{
    /// <summary>One transfer to the FTP host: where to, as whom, and how.</summary>
    public class FTPTask
    {
        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>Remote path, '/' separated.</summary>
        public string FileName { get; set; }

        /// <summary>Append to the remote file instead of replacing it.</summary>
        public bool IsFileAppend { get; set; }

        public bool UsePassive { get; set; }
    }
}
