namespace TALRORO.Common.ServiceFTP
{
    /// <summary>
    /// What FTPService needs to know of a queued file. The caller's SetFileInfo fills FTPFolder
    /// (and may set IsUploading to keep the file back) before each upload.
    /// </summary>
    public interface IFtpFile
    {
        /// <summary>Name of the file, possibly with a relative folder; only the last part is the remote name.</summary>
        string FileName { get; }

        /// <summary>Remote folder, '\' or '/' separated.</summary>
        string FTPFolder { get; }

        bool IsUploaded { get; set; }

        /// <summary>True while the file is being uploaded, or when it must not be uploaded now.</summary>
        bool IsUploading { get; set; }
    }
}
