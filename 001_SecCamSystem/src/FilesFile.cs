using System;
using System.Xml.Serialization;
using TALRORO.Common.ServiceFTP;

namespace SecCamSystem
{
    /// <summary>
    /// One recorded clip or snapshot of a camera, as kept in the camera's file list and queued for
    /// upload.
    /// </summary>
    [Serializable]
    public class FilesFile : IFtpFile
    {
        public int CameraID { get; set; }

        /// <summary>Path relative to the camera's video or image cache folder.</summary>
        public string FileName { get; set; }

        /// <summary>Full local path at the time of recording.</summary>
        public string Filefold { get; set; }

        public long CreatedDateTicks { get; set; }
        public long SizeBytes { get; set; }

        /// <summary>0 for a snapshot.</summary>
        public int DurationSeconds { get; set; }

        public bool IsNeedUpload { get; set; }
        public bool IsUploaded { get; set; }
        public bool IsDeleteAfterUpload { get; set; }

        /// <summary>Remote folder, filled in just before the upload.</summary>
        [XmlIgnore]
        public string FTPFolder { get; set; }

        [XmlIgnore]
        public bool IsUploading { get; set; }
    }
}
