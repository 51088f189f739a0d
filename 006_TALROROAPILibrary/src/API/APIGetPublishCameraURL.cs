/*
 * Asks the service for a publish address for one camera and parses the reply itself rather than
 * through GetValueFromServer. A status of 0 yields a PublishURL holding the share ID and the URL.
 * Any other status carries the service's own description, and a missing status or a failed request
 * gets a generic or transport message. When a callback is set, every path hands it the new result.
 */
using System;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.Common;


namespace TALRORO.APILibrary.API
{
    public class APIGetPublishCameraURL : APIBase<PublishURL>
    {
        String cameraID = String.Empty;

        public APIGetPublishCameraURL(string aCameraID)
        {
            cameraID = aCameraID;
        }


        public override void SendRequestToServer()
        {
            // The camera ID is sent as the path parameter, escaped with
            // StringUtil.GetAPIEscapeDataString rather than UriUtil.
            string url = string.Format("{0}&path={1}",
               GetBaseUrlWithSessionID(APIURLsPool.API_GetPublishUrl),
               StringUtil.GetAPIEscapeDataString(cameraID));


            this.BeginSendRequest(url, "");
        }


        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            FuncResult<PublishURL> retValue = new FuncResult<PublishURL>();
            if (fRet.Result == true)
            {
                String val = "";
                if (mapResults.TryGetValue("RETURN_STATUS", out val))
                {
                    retValue.status = int.Parse(val);
                    fRet.status = int.Parse(val);
                    if (val != "0")
                    {
                        retValue.Result = false;
                        // This value is read with the indexer, so every non-zero status is
                        // expected to come with RETURN_STATUSDESCR.
                        retValue.Description = mapResults["RETURN_STATUSDESCR"];
                    }
                    else
                    {
                        PublishURL url = new PublishURL();
                        url.SharedID = mapResults["RETURN_SHAREID"];
                        url.PublishUrl = mapResults["RETURN_PUBLISHURL"];
                        retValue.Result = true;
                        retValue.ObjValue = url;
                    }
                }
                else
                {
                    retValue.Result = false;
                    retValue.Description = DictUtil.GetResource("API.Error");
                }
            }
            else
            {
                retValue.Result = false;
                retValue.Description = fRet.Description;
            }

            if (ActionCallback != null)
            {
                ActionCallback(retValue);
            }
        }
    }
}
