using System;
using System.IO;

namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>One file to upload; FileStreamReader is read from its current position.</summary>
    public class UploadFileInfo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long Filesize { get; set; }
        public DateTime CreateTime { get; set; }
        /// <summary>True when the stream holds the file gzip compressed.</summary>
        public bool FileContentCompressed { get; set; }
        public FileStream FileStreamReader { get; set; }
    }

    /// <summary>How far an upload has come.</summary>
    public class ProgressInfo
    {
        public string FileName { get; set; }
        public long SentBytes { get; set; }
        public long TotalBytes { get; set; }

        public int Percent
        {
            get { return TotalBytes <= 0 ? 100 : (int)(SentBytes * 100 / TotalBytes); }
        }
    }
}
