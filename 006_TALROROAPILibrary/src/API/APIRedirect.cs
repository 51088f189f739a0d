/*
 * Sends one session request, then reads RETURN_WEBAPPURL in EndRequestToServer. A reply without
 * that key becomes a failure with the server-error message, and the callback receives fRet in
 * every case.
 */
using System;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// Asks the service for its web app address and stores the host part in
    /// WellaNoSystem.Instance.Host for later requests.
    /// </summary>
    public class APIRedirect : APIBase<Boolean>
    {
        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_Redirect);

            this.BeginSendRequest(url, "");
        }

        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            if (fRet.Result)
            {
                String val = "";
                if (mapResults.TryGetValue("RETURN_WEBAPPURL", out val))
                {
                    string host = string.Empty;
                    int start = val.IndexOf("://");
                    if (start > 0)
                    {
                        host = val.Substring(start + 3);
                    }
                    else
                    {
                        host = val;
                    }

                    TALRORO.Common.WellaNoSystem.Instance.Host = host;
                }
                else
                {
                    fRet.Result = false;
                    fRet.Description = DictUtil.GetResource("API.ServerUnknowError");
                }
            }

            if (ActionCallback != null)
            {
                ActionCallback(fRet);
            }
        }
    }
}
