using System;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// Lists the cloud camera folders (the camera storage, apart from the files) under a path;
    /// the reply has the records of the folder list, a camera folder's ObjSize being its total size.
    /// </summary>
    public class APIGetCameraList : APIGetFileFolderList
    {
        string mPath;

        public APIGetCameraList(string path)
            : base(path, 2, false, 0, 3000)
        {
            mPath = path;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetCameraList);
            this.BeginSendRequest(url + "&parentpath=" + UriUtil.EscapeDataString(mPath) + "&wellanozip=true", "");
        }
    }

    /// <summary>Deletes a folder with all it holds, in the camera storage when isCamera is set.</summary>
    public class APIDeleteFolder : APIBase<Boolean>
    {
        string mPath;
        bool mIsCamera;

        public APIDeleteFolder(string path, bool isCamera)
        {
            mPath = path;
            mIsCamera = isCamera;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_DeleteFolder);
            this.BeginSendRequest(url + "&path=" + UriUtil.EscapeDataString(mPath) + "&camera=" + (mIsCamera ? "true" : "false"), "");
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.Successful");
        }
    }
}
