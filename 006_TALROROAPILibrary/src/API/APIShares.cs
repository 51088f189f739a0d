/*
 * Each class wraps one share call over a GET with the session id: two read shares, one reads the
 * default category, and two change a share. The list call reads repeated records through
 * GetRecordCount and GetRecordValue, which map record 0 to unsuffixed keys and record n to "_n".
 * The other calls read single keys of a status-0 reply.
 */
using System;
using System.Collections.Generic;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>The shares (published camera folders) of the account under a path.</summary>
    public class APIGetShareListDetail : APIBase<List<ShareListDetail>>
    {
        String mPath;

        public APIGetShareListDetail(string path)
        {
            mPath = path;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetShareList);
            this.BeginSendRequest(url + "&path=" + UriUtil.EscapeDataString(mPath), "");
        }

        override protected void GetValueFromServer(FuncResult<List<ShareListDetail>> fres)
        {
            base.GetValueFromServer(fres);
            List<ShareListDetail> list = new List<ShareListDetail>();
            // The count is RETURN_SHAREID_NUM when present, else 1 when RETURN_SHAREID exists,
            // else 0. With NUM=3 the loop reads suffixes "", "_1" and "_2"; with 0 records
            // ObjValue is an empty list, not null.
            int count = GetRecordCount("SHAREID");
            for (int i = 0; i < count; i++)
            {
                // All fields of record i use the same index, so a key missing from one record
                // gives null for that string field.
                list.Add(new ShareListDetail()
                {
                    ObjID = StringUtil.StrToLong(GetRecordValue("OBJID", i)),
                    ShareID = StringUtil.StrToLong(GetRecordValue("SHAREID", i)),
                    ObjPath = GetRecordValue("OBJPATH", i),
                    ShareName = GetRecordValue("SHARENAME", i),
                    ShareDescr = GetRecordValue("SHAREDESCR", i),
                    permissionID = StringUtil.StrToInt(GetRecordValue("PERMISSIONID", i))
                });
            }
            // Set only after every record is read, so an exception in the loop leaves ObjValue
            // unset and endRequestToServer reports a server error.
            fres.ObjValue = list;
        }
    }

    /// <summary>The category a new publish goes into unless the user picks another.</summary>
    public class APIGetCategoryID : APIBase<Category>
    {
        public override void SendRequestToServer()
        {
            this.BeginSendRequest(this.GetBaseUrlWithSessionID(APIURLsPool.API_GetCategoryID), "");
        }

        override protected void GetValueFromServer(FuncResult<Category> fres)
        {
            base.GetValueFromServer(fres);
            // The id is kept as the string the service sent.
            fres.ObjValue = new Category() { CategoryID = GetReturnValue("CATEGORYID") };
        }
    }

    /// <summary>Every stored field of one share.</summary>
    public class APIGetShareDetails : APIBase<Sharedetails>
    {
        long mShareID;

        public APIGetShareDetails(long shareID)
        {
            mShareID = shareID;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetShareDetails);
            // A long formats as plain digits, so it needs no escaping.
            this.BeginSendRequest(url + "&shareID=" + mShareID.ToString(), "");
        }

        override protected void GetValueFromServer(FuncResult<Sharedetails> fres)
        {
            base.GetValueFromServer(fres);
            // Most flags stay as the strings sent; only PermissionID, PricePerFile and
            // SendChgNotification are converted.
            fres.ObjValue = new Sharedetails()
            {
                CatID = GetReturnValue("CATID"),
                SubCatID = GetReturnValue("SUBCATID"),
                FolderID = GetReturnValue("FOLDERID"),
                FolderPath = GetReturnValue("FOLDERPATH"),
                ShareName = GetReturnValue("SHARENAME"),
                SharePassword = GetReturnValue("SHAREPASSWORD"),
                Searchable = GetReturnValue("SEARCHABLE"),
                Enablecomment = GetReturnValue("ENABLECOMMENT"),
                isShareToAllMembers = GetReturnValue("ISSHARETOALLMEMBERS"),
                Users = GetReturnValue("USERS"),
                PermissionID = StringUtil.StrToLong(GetReturnValue("PERMISSIONID")),
                PricePerFile = StringUtil.StrToLong(GetReturnValue("PRICEPERFILE")),
                SendChgNotification = StringUtil.StrToBool(GetReturnValue("SENDCHGNOTIFICATION"), false)
            };
        }
    }

    /// <summary>
    /// Makes (shareID=0) or updates a share; query is the caller's "&amp;folderPath=...&amp;shareID=..."
    /// list, values already escaped.
    /// </summary>
    public class APIEditShare : APIBase<EditShare>
    {
        String mQuery;

        public APIEditShare(string query)
        {
            mQuery = query;
        }

        public override void SendRequestToServer()
        {
            // mQuery is appended unescaped and must begin with "&", since the URL already holds
            // "?sesID=...".
            this.BeginSendRequest(this.GetBaseUrlWithSessionID(APIURLsPool.API_EditShare) + mQuery, "");
        }

        override protected void GetValueFromServer(FuncResult<EditShare> fres)
        {
            base.GetValueFromServer(fres);
            // The share id comes from the reply, so after a create (shareID=0) the caller learns
            // the id the service gave.
            fres.ObjValue = new EditShare() { ShareID = GetReturnValue("SHAREID") };
        }
    }

    /// <summary>Withdraws a share.</summary>
    public class APIDeleteShare : APIBase<DeleteShare>
    {
        long mShareID;

        public APIDeleteShare(long shareID)
        {
            mShareID = shareID;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_DeleteShare);
            this.BeginSendRequest(url + "&shareID=" + mShareID.ToString(), "");
        }

        override protected void GetValueFromServer(FuncResult<DeleteShare> fres)
        {
            base.GetValueFromServer(fres);
            // Echoes the requested id; no reply keys are read.
            fres.ObjValue = new DeleteShare() { ShareID = mShareID };
        }
    }
}
