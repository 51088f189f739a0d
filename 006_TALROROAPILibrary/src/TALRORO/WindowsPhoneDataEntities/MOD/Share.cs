namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>A published (shared) folder as the share list returns it.</summary>
    public class ShareListDetail
    {
        /// <summary>The shared folder's id.</summary>
        public long ObjID { get; set; }
        public long ShareID { get; set; }
        /// <summary>The folder path with a trailing backslash ("\Gate\").</summary>
        public string ObjPath { get; set; }
        public string ShareName { get; set; }
        public string ShareDescr { get; set; }
        public int permissionID { get; set; }
    }

    /// <summary>Every stored field of one share.</summary>
    public class Sharedetails
    {
        public string CatID { get; set; }
        public string SubCatID { get; set; }
        public string FolderID { get; set; }
        public string FolderPath { get; set; }
        public string ShareName { get; set; }
        public string SharePassword { get; set; }
        /// <summary>"Y" or "N".</summary>
        public string Searchable { get; set; }
        /// <summary>"1" or "0".</summary>
        public string Enablecomment { get; set; }
        /// <summary>"Y" or "N".</summary>
        public string isShareToAllMembers { get; set; }
        public string Users { get; set; }
        public long PermissionID { get; set; }
        public long PricePerFile { get; set; }
        public bool SendChgNotification { get; set; }
    }

    public class Category
    {
        public string CategoryID { get; set; }
    }

    /// <summary>The id of the share a publish made or updated.</summary>
    public class EditShare
    {
        public string ShareID { get; set; }
    }

    public class DeleteShare
    {
        public long ShareID { get; set; }
    }

    public class PublishURL
    {
        public string PublishUrl { get; set; }
        public string SharedID { get; set; }
    }
}
