/*
 * Logs a user on. The request puts the user name in the query string and sends a username/password
 * form as the body, and adds relogon=true for an automatic re-logon. EndRequestToServer turns
 * RETURN_STATUS into a result: codes 21 and 2 get fixed messages, and other failures get the
 * service's own description when there is one. Only status 0 reaches GetValueFromServer, which
 * records the session and customer. The same fRet object is updated and passed to the callback.
 */
using System;

using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    public class APILogon : APIBase<Boolean>
    {
        String mUsername;
        String mPassword;
        Boolean mIsencrypted;
        /// <summary>
        /// Set from isRelogon; when true, the query string gets relogon=true.
        /// </summary>
        Boolean mIsAutoLogOn = false;

        public APILogon(String username, String password, Boolean isEncrypted, Boolean isRelogon = false)
        {
            mUsername = username;
            mPassword = password;
            mIsencrypted = isEncrypted;
            mIsAutoLogOn = isRelogon;
        }

        public override void SendRequestToServer()
        {
            // Unlike the other requests, this one builds its URL with GetBaseUrl rather than
            // GetBaseUrlWithSessionID.
            string url = this.GetBaseUrl(APIURLsPool.API_Logon, true);

            if (mIsAutoLogOn == true)
            {
                url = url + "&relogon=true";
            }

            url = url + string.Format("&user={0}", UriUtil.EscapeDataString(mUsername));

            string subURL = String.Format("username={0}&password={1}", UriUtil.EscapeDataString(mUsername, mPassword));
            this.BeginSendRequest(url, subURL);
        }

        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            if (fRet.Result)
            {
                String val = "";
                if (mapResults.TryGetValue("RETURN_STATUS", out val))
                {
                    fRet.status = int.Parse(val);
                    if (val != "0")
                    {
                        fRet.Result = false;
                        if (val == "21")
                        {
                            fRet.Description = DictUtil.GetResource("API.NotActivated"); //"Logon failed with status:21 - Account not activated.";
                        }
                        else if (val == "2")
                        {
                            fRet.Description = DictUtil.GetResource("API.InvalidIDorPassword");
                        }
                        else
                        {
                            // The service's own reason when it gives one (a computer it has not authorised, for one).
                            string descr;
                            fRet.Description = mapResults.TryGetValue("RETURN_STATUSDESCR", out descr) && descr != "" ? descr : DictUtil.GetResource("API.LogonFailed"); //"Logon failed with unknown error";
                        }
                        // This stores the same code again, parsed by StrToInt, over the value set
                        // from int.Parse above.
                        fRet.status = StringUtil.StrToInt(val);
                    }
                    else
                    {
                        GetValueFromServer(fRet);
                    }
                }
                else
                {
                    // A reply without RETURN_STATUS counts as a server error even though the
                    // transport succeeded.
                    fRet.Result = false;
                    fRet.Description = DictUtil.GetResource("API.ServerUnknowError");
                }
            }
            else
            {
                // Only the description is set here, because Result is already false on this path.
                fRet.Description = DictUtil.GetResource("API.Network.Error");
            }
            if (ActionCallback != null)
            {
                ActionCallback(fRet);
            }
        }

        /// <summary>
        /// Runs only on status 0. It stores the new session and customer, with the plain password,
        /// in the WellaNoSystem singleton so later requests can use them, then tells any listener.
        /// </summary>
        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            // These four keys are read with the indexer and so must be present on status 0, while
            // the e-mail and name fields below are optional and default to an empty string.
            String sid = (String)this.mapResults["RETURN_SESSIONID"];
            String parId = (String)this.mapResults["RETURN_PARENTID"];
            String cuId = (String)this.mapResults["RETURN_CUSTOMERID"];
            string utype = (string)this.mapResults["RETURN_USERTYPE"];

            ICustomers cu = new Customers();
            cu.CustomerID = StringUtil.StrToLong(cuId);
            cu.ParentID = StringUtil.StrToLong(parId);
            cu.Username = mUsername;
            cu.Password = mPassword;
            cu.UserType = utype;
            cu.EmailAddress = this.mapResults.ContainsKey("RETURN_EMAIL") ? this.mapResults["RETURN_EMAIL"] : "";
            cu.FirstName = this.mapResults.ContainsKey("RETURN_FIRSTNAME") ? this.mapResults["RETURN_FIRSTNAME"] : "";
            cu.LastName = this.mapResults.ContainsKey("RETURN_LASTNAME") ? this.mapResults["RETURN_LASTNAME"] : "";

            // The session ID is kept on this request object as well as in the WellaNoSystem
            // singleton.
            this.SesID = sid;
            WellaNoSystem.Instance.Customer = cu;
            WellaNoSystem.Instance.username = mUsername;
            WellaNoSystem.Instance.password = mPassword;
            WellaNoSystem.Instance.SessionID = sid;
            if (WellaNoSystem.Instance.UpdateCustomSessionHandler != null)
            {
                WellaNoSystem.Instance.UpdateCustomSessionHandler(cu, sid);
            }
            LogUtil.LogInfo("SessionID updated");

            // Callers see a successful logon as ObjValue being true.
            fres.ObjValue = true;
        }
    }
}
