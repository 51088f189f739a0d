/*
 * Only builds a signed-in link to the secure password update page. The request and response
 * overrides throw NotSupportedException, because this class never performs a server exchange. The
 * page URL carries the session ID and is then passed through GetAutoLogonUrl.
 */
using System;
using System.Windows;

using TALRORO.WindowsPhoneDataEntities;
using TALRORO.Common.Util;
using TALRORO.Common;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    public class API_SecurePassword : APIBase<string>
    {
        public override void SendRequestToServer()
        {
            throw new NotSupportedException();
        }

        protected override void EndRequestToServer(FuncResult<bool> fRet)
        {
            throw new NotSupportedException();
        }

        public string GetSecurePasswordUrl()
        {
            string file = "/secure/UpdateSecurePassword.aspx";
            string toURL = GetBaseUrlWithSessionID(file);
            toURL = WellaNoSystem.Instance.GetAutoLogonUrl(toURL);
            return toURL;
        }
    }
}
