using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

/*
 * ParentPath - String:Parent folder path;
 * FileFolderList - Object Array
 ObjName - String: the name of the file or folder
 ObjPath - String: the name path of the file or folder
 ObjType - Int(2): the type of the object 0=a file; 1=a folder; 2=a shared file; 3=a shared folder; -1=root folder; 128=cloud file; 129=cloud folder; 130=Cloud root media folder (EX Box/f)
 ObjSize - Long: the file size or -1 for folder
 SubFilecount - Integer: sub files count
 SubFoldersCount - Integer: sub folders count
 Modifytime - Date: file or folder's modified time
 ShareID - long: ShareID for public shared files, CustomerID for shared folder
 PermissionID - int. Only used for share
 Md5Code - String: The md5 hash code of the file, or an empty value for folders
 CreateID - long. The user who has the Folder owner right.
 CreateTime - Date: folder's created time;
 */

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// Lists the children of one folder; the server returns flat RETURN_* keys, with the first
    /// record unsuffixed and later records suffixed "_1", "_2" and so on.
    /// </summary>
    public class APIGetFileFolderList : APIBase<List<ObjItemBase>>
    {
        String mParentpath;
        int Recursive;
        bool GetMoreLevel;

        bool _returnParentFolder;

        /// <summary>
        /// 1: fetch page by page; 2: fetch all files directly; 
        /// </summary>
        int fetchMethod = 2;
        int FetchNumber = 3000;
        DateTime LastModifyTimeUTC = DateTime.MinValue;

        /// <summary>
        /// Callers that pass only parentpath and fetchMethod match this overload and the ones at 56
        /// and 67 alike, so such calls need a named or extra argument to compile.
        /// </summary>
        public APIGetFileFolderList(string parentpath, int _fetchMethod = 2, bool getMoreLevel = false, int recursive = 0, int fetchNumber = 3000)
        {
            mParentpath = parentpath;
            fetchMethod = _fetchMethod;
            GetMoreLevel = getMoreLevel;
            Recursive = recursive;
            FetchNumber = fetchNumber;
        }

        public APIGetFileFolderList(string parentpath, int _fetchMethod = 2, bool getMoreLevel = false, int recursive = 0, int fetchNumber = 3000, System.DateTime lastModifyTimeInUTC = new DateTime(), bool returnParentFolder = false)
        {
            mParentpath = parentpath;
            fetchMethod = _fetchMethod;
            GetMoreLevel = getMoreLevel;
            Recursive = recursive;
            FetchNumber = fetchNumber;
            LastModifyTimeUTC = lastModifyTimeInUTC;
            _returnParentFolder = returnParentFolder;
        }

        /// <summary>
        /// This overload leaves GetMoreLevel false, so Recursive and FetchNumber are never sent.
        /// </summary>
        public APIGetFileFolderList(string parentpath, int _fetchMethod = 2, System.DateTime lastModifyTimeInUTC = new DateTime())
        {
            mParentpath = parentpath;
            fetchMethod = _fetchMethod;
            LastModifyTimeUTC = lastModifyTimeInUTC;
        }


        public override void SendRequestToServer()
        {

            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetFileFolderList);
            string subURL = string.Format("parentpath={0}&fetchMethod=" + fetchMethod.ToString(),
                UriUtil.EscapeDataString(mParentpath));

            url += "&" + subURL;

            // "1=1" is a placeholder pair so the later "&..." appends never start the query with a
            // bare '&'; when GetMoreLevel is set it is replaced by a string that begins with '&',
            // which yields "&&" in the final URL.
            subURL = "1=1";
            if (GetMoreLevel == true)
            {
                subURL = String.Format("&recursive={0}&fetchNumber={1}",
                    Recursive, FetchNumber);
            }
            // DateTime.MinValue means no filter; the server may then answer status 5, which means
            // not modified.
            if (LastModifyTimeUTC != DateTime.MinValue)
            {
                // The format is month first, with a 24 hour clock, for example 03/07/2024
                // 14:05:09.
                subURL = subURL + "&lastModifyTimeInUTC=" + UriUtil.EscapeDataString(LastModifyTimeUTC.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            }

            subURL += "&wellanozip=true" + "&Base64Encode=false";

            // The request start time, kept so EndRequestToServer can log calls that take over 5
            // seconds.
            dtReqStart = System.DateTime.Now;
            this.BeginSendRequest(url + "&" + subURL, "");
        }

        /// <summary>
        /// The response may or may not be gzip compressed, so StreamBridge sniffs the first two
        /// bytes before anyone reads the body.
        /// </summary>
        override protected System.IO.Stream GetCustStream(System.IO.Stream resStream)
        {
            StreamBridge sb = new StreamBridge(resStream);
            return sb.GetStream();
        }

        DateTime dtReqStart = DateTime.Now;

        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            var dt1 = DateTime.Now.Subtract(dtReqStart);
            if (dt1.TotalSeconds > 5)
            {
                TALRORO.Common.Util.LogUtil.LogPerf($"API-GetFileFolderList - path={mParentpath}, method={fetchMethod}, cost={dt1.TotalMilliseconds}ms");
            }

            FuncResult<List<ObjItemBase>> retValue = new FuncResult<List<ObjItemBase>>();
            if (fRet.Result == true)
            {
                String val = "";
                if (mapResults.TryGetValue("RETURN_STATUS", out val))
                {
                    // int.Parse throws on a non-numeric status; only statuses 1, 3 and 5 get
                    // specific text, and any other failure leaves Description unset.
                    retValue.status = int.Parse(val);
                    fRet.status = int.Parse(val);
                    if (val != "0")
                    {
                        retValue.Result = false;
                        if (val == "1")
                        {
                            retValue.Description = DictUtil.GetResource("API.NotLogOn");  //"Not LogOn";
                        }
                        else if (val == "3")
                        {
                            retValue.Description = DictUtil.GetResource("API.FolderList_NullParent"); //"The parent path is null.";
                        } else if (val == "5")
                        {
                            retValue.Description = "Folder not modified.";
                        }
                    }
                    else
                    {
                        GetValueFromServer(retValue);
                    }
                }
                else
                {
                    retValue.Result = false;
                    retValue.Description = DictUtil.GetResource("API.ServerUnknowError"); //"Server unknow error.";
                }
            }
            else
            {
                retValue.Description = DictUtil.GetResource("API.Network.Error"); //"Network connection error.";
                retValue.Result = false;
            }

            if (this.ActionCallback != null)
            {
                this.ActionCallback(retValue);
            }

        }
   
        /// <summary>
        /// Builds ObjItemBase entries from the indexed keys and leaves out the parent folder itself
        /// unless _returnParentFolder is set.
        /// </summary>
        override protected void GetValueFromServer(FuncResult<List<ObjItemBase>> fres)
        {
            DateTime dt1 = DateTime.Now;

            base.GetValueFromServer(fres);

            int recordCount = 0;
            String strCount = "RETURN_OBJNAME_NUM";
            if (mapResults.ContainsKey(strCount))
            {
                recordCount = StringUtil.StrToInt(this.mapResults[strCount]);
            }

            String sub = "";
            String urlBase = "RETURN_";

            List<ObjItemBase> results = new List<ObjItemBase>();
            // The loop runs to recordCount inclusive, so a count of 2 reads the unsuffixed record,
            // then "_1" and "_2".
            for (int i = 0; i <= recordCount; i++)
            {
                /*
                    ObjName - String: the name of the file or folder
                    ObjPath - String: the name path of the file or folder
                    ObjType - Int(2): the type of the object 0=a file; 1=a folder; 2=a shared file; 3=a shared folder; -1=root folder
                    ObjSize - Long: the file size or -1 for folder
                    SubFilecount - Integer: sub files count
                    SubFoldersCount - Integer: sub folders count
                    Modifytime - Date: file or folder's modified time
                    ShareID - long: ShareID for public shared files, CustomerID for shared folder
                    PermissionID - int. Only used for share
                    Md5Code - String: The md5 hash code of the file, or an empty value for folders
                    CreateID - long. The user who has the Folder owner right.
                    CreateTime - Date: folder's created time;
                    */
                if (i == 0)
                {
                    sub = "";
                }
                else
                {
                    sub = "_" + i.ToString();
                }

                String tmpVal;
                // Records with no OBJPATH key are skipped without any entry being added.
                if (mapResults.TryGetValue(urlBase + "OBJPATH" + sub, out tmpVal) == true)
                {
                    // Paths are compared with spaces removed, and a trailing backslash is allowed,
                    // so "A\B" and "A\B\" both count as the parent. Blank paths are dropped unless
                    // the parent is requested.
                    if (this._returnParentFolder || 
                        (tmpVal.Replace(" ", "") != "" 
                         && tmpVal.Replace(" ", "").CompareTo(mParentpath.Replace(" ","")) != 0 
                         && tmpVal.Replace(" ", "").CompareTo(mParentpath.Replace(" ", "") + "\\") != 0))
                    {
                        var fil = new ObjItemBase();
                        // The finally block adds fil on every path out of the try, including the
                        // continue at 258 and any exception, so a record that fails to parse is
                        // still added with only some fields filled.
                        try
                        {
                            //ObjID 
                            fil.ObjID = StringUtil.StrToLong(mapResults[urlBase + "OBJID" + sub]);
                            String val;
                            // This continue also runs the finally block, so a record missing
                            // OBJNAME is still added with only its ObjID set.
                            if (mapResults.TryGetValue(urlBase + "OBJNAME" + sub, out val) == false)
                                continue;

                            fil.ObjName = val;

                            // A single trailing backslash is removed, except for the root forms
                            // "\" and "\\", so "A\B\" becomes "A\B".
                            if (tmpVal != "\\" && tmpVal != "\\\\" && tmpVal.EndsWith("\\"))
                            {
                                fil.ObjPath = tmpVal.Remove(tmpVal.Length - 1);
                            }
                            else
                            {
                                fil.ObjPath = tmpVal;
                            }

                            fil.ObjType = StringUtil.StrToInt(mapResults[urlBase + "OBJTYPE" + sub]);
                            fil.ObjSize = StringUtil.StrToLong(mapResults[urlBase + "OBJSIZE" + sub]);

                            fil.SubFilesCount = StringUtil.StrToInt(mapResults[urlBase + "SUBFILESCOUNT" + sub]);
                            fil.SubFolderCount = StringUtil.StrToInt(mapResults[urlBase + "SUBFOLDERSCOUNT" + sub]);

                            fil.ModifyTime = StringUtil.UTCStringFullToDate(mapResults[urlBase + "MODIFYTIME" + sub]);

                            fil.ShareID = StringUtil.StrToLong(mapResults[urlBase + "SHAREID" + sub]);
                            fil.Permission = StringUtil.StrToDouble(mapResults[urlBase + "PERMISSIONID" + sub]);
                            // The indexer throws KeyNotFoundException when the key is missing;
                            // that exception is traced and the partly filled record is kept.
                            fil.Md5Code = mapResults[urlBase + "MD5CODE" + sub] ?? "";
                            fil.CreatorID = StringUtil.StrToLong(mapResults[urlBase + "CREATEID" + sub]);
                            fil.CreateTime = StringUtil.UTCStringFullToDate(mapResults[urlBase + "CREATETIME" + sub]);
                            string parentFolderPath = "";
                            if (!String.IsNullOrEmpty(fil.ObjPath))
                            {
                                parentFolderPath = FileSystemUtil.GetParnetFolderPath(fil.ObjPath);
                            }

                            // ParentID is the string hash of the parent path, and an empty path
                            // hashes "". It only matches other IDs made the same way within one
                            // process, since string hashes can differ between runs.
                            fil.ParentID = parentFolderPath.GetHashCode();

                            fil.RefTime = DateTime.Now;
                            fil.Uid = WellaNoSystem.Instance.Customer != null ? WellaNoSystem.Instance.Customer.CustomerID : 0;

                            continue;
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Trace(ex);
                        }
                        finally
                        {
                            results.Add(fil);
                        }
                    }
                }
            }

            var dt1e = DateTime.Now.Subtract(dt1);
            if (dt1e.TotalSeconds > 1)
            {
                TALRORO.Common.Util.LogUtil.LogPerf($"API GetFolderFileList-GetValueFromServer-Records: {recordCount}; cost={dt1e.TotalMilliseconds}ms");
            }

            fres.ObjValue = results;
        }
    }

    /// <summary>
    /// A read-only forward stream that replays the two sniffed header bytes ahead of the rest of
    /// the source, so GZipStream or the caller sees the full body.
    /// </summary>
    internal class StreamBridge : System.IO.Stream
    {

        private System.IO.Stream definedStream;
        private System.IO.Stream origiStream;

        private byte[] header = new byte[2];
        private int headerLength;

        public StreamBridge(System.IO.Stream _origiStream)
        {
            this.origiStream = _origiStream;
        }

        public System.IO.Stream GetStream()
        {
            
            // A single Read call may return fewer than 2 bytes even when more data follows; in
            // that case the stream is treated as uncompressed.
            int len = this.origiStream.Read(this.header, 0, this.header.Length);
            this.headerLength = len;
            if (len == 2)
            {
                // 0x1F 0x8B is the gzip magic number. The GZipStream wraps this bridge, not the
                // raw stream, so the header bytes still reach the decompressor.
                if (header[0] == 0x1F && header[1] == 0x8B)
                {
                    this.definedStream = new GZipStream(this, CompressionMode.Decompress, true);
                    return this.definedStream;
                }
                else
                {
                    return this;
                }
            }
            else
            {
                return this;
            }
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            int retLen = 0;

            if (this.header != null)
            {
                // The first Read call returns the buffered header bytes (0 to 2 of them), then
                // fills the rest of the buffer from the source. This assumes count is at least
                // headerLength.
                Array.Copy(this.header, 0, buffer, offset, this.headerLength);
                retLen = this.headerLength;
                this.header = null;
            }

            // When the source is at its end, this returns only the header count, so it never
            // returns 0 while header bytes are still pending.
            return retLen + this.origiStream.Read(buffer, offset + retLen, count - retLen);
        }


        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
