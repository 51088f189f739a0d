/*
 * Holds the relative paths of the service's calls as compile-time constants. They are grouped by
 * the server folder they sit in: Logon and Redirect at the API root, then the Account, File,
 * Camera and Share folders. Last come the browser pages, whose paths are extended with the parts
 * their summaries give.
 */
namespace TALRORO.APILibrary.API
{
    /// <summary>Paths of the service's API calls and pages, relative to WellaNoSystem.UrlBase.</summary>
    public static class APIURLsPool
    {
        public const string API_Logon = "/API/Logon.aspx";
        public const string API_Redirect = "/API/Redirect.aspx";
        public const string API_SignUp = "/API/Account/SignUp.aspx";
        public const string API_UpdatePassword = "/API/Account/UpdatePassword.aspx";
        public const string API_GetAccountBalance = "/API/Account/GetAccountBalance.aspx";
        /// <summary>
        /// API_GetPrivateKey points at the GetEncryptKey page, so searching for a page named after
        /// the constant will not find it.
        /// </summary>
        public const string API_GetPrivateKey = "/API/Account/GetEncryptKey.aspx";
        public const string API_SendEmail = "/API/Account/SendEmail.aspx";
        public const string API_DoneStoreComments = "/API/Account/DoneStoreComments.aspx";
        /// <summary>
        /// Points at RequestWebDeviceAuthorization, not at a page named after the constant.
        /// </summary>
        public const string API_RequestWebDevicesId = "/API/Account/RequestWebDeviceAuthorization.aspx";
        public const string API_GetFileFolderList = "/API/File/GetFileFolderList.aspx";
        public const string API_NewEditFolder = "/API/File/NewEditFolder.aspx";
        public const string API_DeleteFolder = "/API/File/DeleteFolder.aspx";
        public const string API_UploadDropbox = "/API/File/UploadDropbox.aspx";
        public const string API_Publish = "/API/File/Publish.aspx";
        public const string API_GetCameraList = "/API/Camera/GetCameraList.aspx";
        /// <summary>
        /// Has the same page name as API_GetAccountBalance but sits under the Camera folder, so the
        /// two constants are not interchangeable.
        /// </summary>
        public const string API_GetAccountBalance4Camera = "/API/Camera/GetAccountBalance.aspx";
        public const string API_GetPublishUrl = "/API/Camera/GetPublishUrl.aspx";
        public const string API_GetShareList = "/API/Share/GetShareList.aspx";
        /// <summary>
        /// Points at GetDefaultCategory, not at a page named after the constant.
        /// </summary>
        public const string API_GetCategoryID = "/API/Share/GetDefaultCategory.aspx";
        public const string API_GetShareDetails = "/API/Share/GetShareDetails.aspx";
        public const string API_EditShare = "/API/Share/EditShare.aspx";
        public const string API_DeleteShare = "/API/Share/DeleteShare.aspx";

        // Web pages (opened in the browser).
        public const string API_FogotPassword = "/account/forgotpassword.aspx";
        /// <summary>Followed by "parentID{folder}/shareID{share}/modelive/name{name}".</summary>
        public const string API_GetPublicURL = "/camera/live/";
        /// <summary>Followed by "parentID{folder}/shareID{share}/isEmbeddedtrue/{name}".</summary>
        public const string API_GetShareURL = "/camera/share/";
        /// <summary>Followed by "parentID=...&amp;shareID=...".</summary>
        public const string API_GetEmbeddedHtml = "/camera/embedded.aspx?";
    }
}
