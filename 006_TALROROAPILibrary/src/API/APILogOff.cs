/*
 * Ends the current session by calling the logon endpoint with Logoff=true, then reports through
 * the callback using the same fRet object. Status 0 sets ObjValue to true with a success message,
 * and any other status marks failure with a generic error.
 */
using System;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    public class APILogOff : APIBase<Boolean>
    {
        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_Logon);

            string subURL = "Logoff=true";
            this.BeginSendRequest(url + "&" + subURL, "");
        }

        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            if (fRet.Result)
            {
                String val = "";
                // If the reply has no RETURN_STATUS, fRet goes to the callback as it came, still
                // marked successful and with no ObjValue set here.
                if (mapResults.TryGetValue("RETURN_STATUS", out val))
                {
                    fRet.status = int.Parse(val);
                    if (val != "0")
                    {
                        fRet.Result = false;
                        fRet.Description = DictUtil.GetResource("API.Error");
                    }
                    else
                    {
                        GetValueFromServer(fRet);
                    }
                }
            }
            else
            {
                fRet.Result = false;
                // A description already set by the transport layer is kept, and the network
                // message only fills an empty one.
                if (String.IsNullOrEmpty(fRet.Description))
                {
                    fRet.Description = DictUtil.GetResource("API.Network.Error"); //"Network connection error.";
                }
            }

            if (this.ActionCallback != null)
            {
                this.ActionCallback(fRet);
            }
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);

            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.Successful");// "Successful";
        }
    }
}
