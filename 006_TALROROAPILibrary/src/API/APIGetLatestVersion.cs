using System;
using System.Collections.Generic;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// Asks the service for the newest version of this program (by its app id) and the address
    /// of its zip package: ObjValue's Key is the version number, Value the zip's URL ("" when the
    /// service offers none). Needs no session.
    /// </summary>
    public class APIGetLatestVersion : APIBase<KeyValuePair<string, string>>
    {
        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrl("/API/Software/GetLatestVersion.aspx", true);
            this.BeginSendRequest(url, "");
        }

        override protected void GetValueFromServer(FuncResult<KeyValuePair<string, string>> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = new KeyValuePair<string, string>(GetReturnValue("VERSION") ?? "", GetReturnValue("DOWNLOADURL") ?? "");
        }
    }
}
