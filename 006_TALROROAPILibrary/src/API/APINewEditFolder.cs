/*
 * Creates or renames a folder, depending on whether a sub-folder name was given. With a name, the
 * request sends the new folder's full path, built from the given object's path. Without one, it
 * sends the object's current path and its ObjName as the new name. An optional description and
 * caption are added when they are not null. EndRequestToServer builds a fresh result, maps the
 * numeric status to a localized message and passes it to the callback.
 */
using System;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    public class APINewEditFolder : APIBase<Boolean>
    {
        /// <summary>
        /// The folder being worked on: the parent for a create, the folder itself for an edit.
        /// </summary>
        ObjItemBase editObj;
        string subName = string.Empty;

        /// <summary>
        /// A null or empty subFolderName means the call renames editObj instead of creating a
        /// folder under it.
        /// </summary>
        public APINewEditFolder(ObjItemBase obj, String subFolderName)
        {
            editObj = obj;
            subName = subFolderName;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_NewEditFolder);

            string subURL;
            if (!String.IsNullOrEmpty(this.subName))
            {
                // A backslash is added only when the parent path lacks one, so parent \A with name
                // B and parent \A\ with name B both give \A\B.
                if (editObj.ObjPath.EndsWith(@"\"))
                {
                    subURL = string.Format("folderPath={0}",
                        UriUtil.EscapeDataString(editObj.ObjPath + subName));
                }
                else
                {
                    subURL = string.Format("folderPath={0}",
                        UriUtil.EscapeDataString(editObj.ObjPath + @"\" + subName));
                }
            }
            else//for EDIT
            {
                // For an edit, ObjName must already hold the new name, while ObjPath still
                // identifies the folder to rename.
                subURL = string.Format("folderPath={0}&newFolderName={1}",
                    UriUtil.EscapeDataString(editObj.ObjPath),
                    UriUtil.EscapeDataString(editObj.ObjName));
            }

            // A null value leaves the field out of the request, but an empty string is sent as an
            // empty value.
            if (editObj.ObjDescr != null)
            {
                subURL = subURL + "&folderDescr=" + UriUtil.EscapeDataString(editObj.ObjDescr);
            }
            if (editObj.ObjCaption != null)
            {
                subURL = subURL + "&folderCaption=" + UriUtil.EscapeDataString(editObj.ObjCaption);
            }

            this.BeginSendRequest(url + "&" + subURL, "");
        }


        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            FuncResult<Boolean> retValue = new FuncResult<Boolean>();
            if (fRet.Result == true)
            {
                String val = "";
                if (mapResults.TryGetValue("RETURN_STATUS", out val))
                {
                    // The status is copied onto fRet as well as retValue, but only retValue is
                    // passed to the callback.
                    retValue.status = int.Parse(val);
                    fRet.status = int.Parse(val);
                    if (val == "0")
                    {
                        retValue.Result = true;
                        retValue.Description = DictUtil.GetResource("API.Successful");
                    }
                    else
                    {
                        retValue.Result = false;
                        // Each known failure code picks its own resource message. Codes 7 and 8
                        // share the permission message, and 6, like any unknown code, falls
                        // through to the generic error.
                        if (val == "1")
                        {
                            retValue.Description = DictUtil.GetResource("API.NotLogOn");  //"Not LogOn";
                        }
                        else if (val == "2")
                        {
                            retValue.Description = DictUtil.GetResource("API.EditFolder_Parent");
                        }
                        else if (val == "3")
                        {
                            retValue.Description = DictUtil.GetResource("API.EditFolder_CreatFailed");
                        }
                        else if (val == "4")
                        {
                            retValue.Description = DictUtil.GetResource("API.EditFolder_NameIssue");
                        }
                        else if (val == "5")
                        {
                            retValue.Description = DictUtil.GetResource("API.EditFolder_ItHaveFile");
                        }
                        else if (val == "7")
                        {
                            retValue.Description = DictUtil.GetResource("API.Permission");
                        }
                        else if (val == "8")
                        {
                            retValue.Description = DictUtil.GetResource("API.Permission");
                        }
                        else if (val == "9")
                        {
                            retValue.Description = DictUtil.GetResource("API.Edit_UpdataFailed");
                        }
                        else if (val == "10")
                        {
                            retValue.Description = DictUtil.GetResource("API.NoSpace");
                        }
                        else if (val == "11")
                        {
                            retValue.Description = DictUtil.GetResource("API.EditFolder_Duplicate");
                        }
                        else
                        {
                            retValue.Description = DictUtil.GetResource("API.Error");
                        }
                    }
                }
                else
                {
                    // With no RETURN_STATUS, and also on transport failure below, the description
                    // already on fRet is reused.
                    retValue.Description = fRet.Description;
                    retValue.Result = false;
                }
            }
            else
            {
                retValue.Description = fRet.Description;
                retValue.Result = false;
            }

            if (this.ActionCallback != null)
            {
                this.ActionCallback(retValue);
            }
        }
    }
}
