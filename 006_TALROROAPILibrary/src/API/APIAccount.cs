/*
 * Each class wraps one account call of the cloud service. The constructor stores the arguments;
 * SendRequestToServer builds the URL and sends the values, either as a form body or appended to
 * the query; GetValueFromServer turns the RETURN_* keys of a status-0 reply into ObjValue. The URL
 * starts with the session id, or with the app id and language for calls that have no session yet.
 * The caller sets ActionCallback and then calls SendRequestToServer, and the result arrives on a
 * thread-pool thread.
 */
using System;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// Creates an account, not yet logged on (the program then logs on with it). The service mails an
    /// activation link to the address; until it is followed, logon answers status 21.
    /// </summary>
    public class APISignUpNewUser : APIBase<Boolean>
    {
        /// <summary>
        /// Held from construction until SendRequestToServer, so one instance sends the same values
        /// each time it is sent.
        /// </summary>
        String mUsername, mPassword, mEmail, mFirstName, mLastName;

        public APISignUpNewUser(string username, string password, string email, string firstName, string lastName)
        {
            mUsername = username;
            mPassword = password;
            mEmail = email;
            mFirstName = firstName;
            mLastName = lastName;
        }

        public override void SendRequestToServer()
        {
            // No session exists before sign-up, so the query starts "?appID=...&lang=..." rather
            // than "?sesID=".
            string url = this.GetBaseUrl(APIURLsPool.API_SignUp, true);
            // The five values go in the POST body, not the URL; the argument order must match
            // placeholders {0} to {4}.
            string post = string.Format("username={0}&password={1}&email={2}&firstname={3}&lastname={4}",
                UriUtil.EscapeDataString(mUsername, mPassword, mEmail, mFirstName, mLastName));
            this.BeginSendRequest(url, post);
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            // Reached only on status 0; the description is the not-logged-on text because the
            // account exists but no session was opened.
            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.NotLogOn");
        }
    }

    /// <summary>Changes the account password (old one required) or sets a secure password.</summary>
    public class APIUpdatePassword : APIBase<Boolean>
    {
        EnumPasswordType mType;
        String mOldPassword, mNewPassword;

        public APIUpdatePassword(EnumPasswordType type, string oldPassword, string newPassword)
        {
            mType = type;
            mOldPassword = oldPassword;
            mNewPassword = newPassword;
        }

        public override void SendRequestToServer()
        {
            // Needs a logged-on session; a reply with status 1 becomes the not-logged-on text in
            // GetStatusDescription.
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_UpdatePassword);
            // mType.ToString() sends the enum member's name, not its number.
            string post = string.Format("type={0}&oldpassword={1}&newpassword={2}",
                UriUtil.EscapeDataString(mType.ToString(), mOldPassword, mNewPassword));
            this.BeginSendRequest(url, post);
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.Successful");
        }
    }

    /// <summary>Cash and storage of the account.</summary>
    public class APIGetAccountBalance : APIBase<AccountBalance>
    {
        public override void SendRequestToServer()
        {
            // An empty post makes BeginSendRequest send a GET.
            this.BeginSendRequest(this.GetBaseUrlWithSessionID(APIURLsPool.API_GetAccountBalance), "");
        }

        override protected void GetValueFromServer(FuncResult<AccountBalance> fres)
        {
            base.GetValueFromServer(fres);
            // Each number comes from its RETURN_ key; a missing key gives null to the StringUtil
            // conversion.
            fres.ObjValue = new AccountBalance()
            {
                CashBalance = StringUtil.StrToDouble(GetReturnValue("CASHBALANCE")),
                FileSpaceUsed = StringUtil.StrToLong(GetReturnValue("FILESPACEUSED")),
                Maxspace = StringUtil.StrToLong(GetReturnValue("MAXSPACE"))
            };
        }
    }

    /// <summary>The camera plan of the account for one kind of camera.</summary>
    public class APIGetAccountBalance4Camera : APIBase<AccountBalance4Camera>
    {
        EnumCameraType mType;

        public APIGetAccountBalance4Camera(EnumCameraType type)
        {
            mType = type;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_GetAccountBalance4Camera);
            // Appended with "&" because GetBaseUrlWithSessionID already opened the query with
            // "?sesID=".
            this.BeginSendRequest(url + "&cameraType=" + UriUtil.EscapeDataString(mType.ToString()), "");
        }

        override protected void GetValueFromServer(FuncResult<AccountBalance4Camera> fres)
        {
            base.GetValueFromServer(fres);
            // Cash reads CASHBALANCE, the same key that APIGetAccountBalance uses; dates and plan
            // names stay strings as sent.
            fres.ObjValue = new AccountBalance4Camera()
            {
                Name = GetReturnValue("NAME"),
                Email = GetReturnValue("EMAIL"),
                UserType = GetReturnValue("USERTYPE"),
                UserTypeWithTrial = GetReturnValue("USERTYPEWITHTRIAL"),
                ExpirationDate = GetReturnValue("EXPIRATIONDATE"),
                PastDue = StringUtil.StrToBool(GetReturnValue("PASTDUE"), false),
                LicenceSum = StringUtil.StrToInt(GetReturnValue("LICENCESUM")),
                LicenceUsed = StringUtil.StrToInt(GetReturnValue("LICENCEUSED")),
                Resolution = GetReturnValue("RESOLUTION"),
                Retention = GetReturnValue("RETENTION"),
                Cash = StringUtil.StrToDouble(GetReturnValue("CASHBALANCE"))
            };
        }
    }

    /// <summary>Asks the service to authorise a new device for a user whose logon it refused.</summary>
    public class APIRequestWebDevicesId : APIBase<Boolean>
    {
        String mUsername, mDeviceId;

        public APIRequestWebDevicesId(string username, string webDeviceId)
        {
            mUsername = username;
            mDeviceId = webDeviceId;
        }

        public override void SendRequestToServer()
        {
            // Sent with the app id rather than a session, since the user's logon was refused; the
            // two values follow "&lang=..." in the query.
            string url = this.GetBaseUrl(APIURLsPool.API_RequestWebDevicesId, true);
            this.BeginSendRequest(url + string.Format("&username={0}&deviceid={1}", UriUtil.EscapeDataString(mUsername, mDeviceId)), "");
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            // Only success is reported; no reply keys are read.
            fres.ObjValue = true;
        }
    }

    /// <summary>Tells the service the user has reviewed this version in the store.</summary>
    public class APIDoneStoreComments : APIBase<Boolean>
    {
        String mVersion;

        public APIDoneStoreComments(string version)
        {
            mVersion = version;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_DoneStoreComments);
            // The version is escaped and appended after the session id.
            this.BeginSendRequest(url + "&version=" + UriUtil.EscapeDataString(mVersion), "");
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = true;
        }
    }
}
