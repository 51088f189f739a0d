/*
 * Asks the service to publish one file or folder path, sent escaped as the Path parameter, and on
 * success returns the published address as a plain string; status handling is left to the base
 * class's endRequestToServer.
 */
using System;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.Common;
using System.IO;

namespace TALRORO.APILibrary.API
{
    public class APIGetPublishUrl : APIBase<string>
    {
        String FolderFilePath = String.Empty;

        public APIGetPublishUrl(string aFolderFilePath)
        {
            FolderFilePath = aFolderFilePath;
        }


        public override void SendRequestToServer()
        {

            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_Publish);

            string subURL = string.Format("Path={0}",
                UriUtil.EscapeDataString(FolderFilePath));

            this.BeginSendRequest(url + "&" + subURL, "");
        }


        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            this.endRequestToServer(fRet);
        }

        override protected void GetValueFromServer(FuncResult<string> fres)
        {
            base.GetValueFromServer(fres);
            // This value is read with the indexer, so a successful reply must carry
            // RETURN_PUBLISHURL.
            fres.ObjValue = this.mapResults["RETURN_PUBLISHURL"];
        }
    }
}
