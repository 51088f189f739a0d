using System;
using System.Globalization;

namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>A file or folder of the cloud storage as the folder list returns it.</summary>
    public class ObjItemBase
    {
        public long ObjID { get; set; }
        public string ObjName { get; set; }
        public string ObjPath { get; set; }
        /// <summary>0 a file, 1 a folder (see APIGetFileFolderList).</summary>
        public int ObjType { get; set; }
        /// <summary>Bytes; -1 for a folder.</summary>
        public long ObjSize { get; set; }
        public int SubFilesCount { get; set; }
        public int SubFolderCount { get; set; }
        public DateTime ModifyTime { get; set; }
        public DateTime CreateTime { get; set; }
        public long ShareID { get; set; }
        public double Permission { get; set; }
        public string Md5Code { get; set; }
        public long CreatorID { get; set; }
        public int ParentID { get; set; }
        public DateTime RefTime { get; set; }
        public long Uid { get; set; }
        public string ObjDescr { get; set; }
        public string ObjCaption { get; set; }
    }

    /// <summary>An ObjItemBase with the texts the camera lists show.</summary>
    public class ObjItem : ObjItemBase
    {
        public ObjItem()
        {
        }

        public ObjItem(ObjItemBase b)
        {
            ObjID = b.ObjID; ObjName = b.ObjName; ObjPath = b.ObjPath; ObjType = b.ObjType; ObjSize = b.ObjSize;
            SubFilesCount = b.SubFilesCount; SubFolderCount = b.SubFolderCount; ModifyTime = b.ModifyTime;
            CreateTime = b.CreateTime; ShareID = b.ShareID; Permission = b.Permission; Md5Code = b.Md5Code;
            CreatorID = b.CreatorID; ParentID = b.ParentID; RefTime = b.RefTime; Uid = b.Uid;
            ObjDescr = b.ObjDescr; ObjCaption = b.ObjCaption;
        }

        /// <summary>"512 B", "1.5 KB", "2.25 MB"...; empty for a folder (negative size).</summary>
        public string FormatedSize
        {
            get
            {
                if (ObjSize < 0)
                    return "";
                string[] units = { "B", "KB", "MB", "GB", "TB" };
                double size = ObjSize;
                int u = 0;
                while (size >= 1024 && u < units.Length - 1)
                {
                    size /= 1024;
                    u++;
                }
                return size.ToString(u == 0 ? "0" : "0.##", CultureInfo.InvariantCulture) + " " + units[u];
            }
        }

        /// <summary>The modify time (sent in UTC) in local time; empty when unknown.</summary>
        public string FormatedModifyTime
        {
            get { return ModifyTime == DateTime.MinValue ? "" : ModifyTime.ToLocalTime().ToString("g"); }
        }
    }
}
