/*
 * Requests the account's key pair with the current session and leaves status handling to the base
 * class's endRequestToServer; on success GetValueFromServer copies the private and public key
 * strings into an EncryptKeysInfo.
 */
using System;
using TALRORO.WindowsPhoneDataEntities.MOD;
using TALRORO.Common;
using TALRORO.Common.Util;

namespace TALRORO.APILibrary.API
{
    public class APIGetEncryptKey : APIBase<EncryptKeysInfo>
    {
        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetPrivateKey);

            this.BeginSendRequest(url, "");
        }


        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            this.endRequestToServer(fRet);
        }

        override protected void GetValueFromServer(FuncResult<EncryptKeysInfo> fres)
        {
            base.GetValueFromServer(fres);

            String privateKey = String.Empty;
            String publicKey = String.Empty;
            // The results of both TryGetValue calls are ignored, so the info object is built even
            // when either key is missing from the reply.
            this.mapResults.TryGetValue("RETURN_PRIVATEKEY", out privateKey);
            this.mapResults.TryGetValue("RETURN_PUUBLICKEY", out publicKey);

            EncryptKeysInfo info = new EncryptKeysInfo() { PrivateKey = privateKey, PublicKey = publicKey };
            fres.ObjValue = info;
        }
    }
}
