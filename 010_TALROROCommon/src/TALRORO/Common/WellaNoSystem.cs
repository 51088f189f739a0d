using System;
using TALRORO.Common.Util;

namespace TALRORO.Common
{
    /// <summary>
    /// The program's link to the cloud service: its host, the session and the signed-in customer,
    /// shared by every API call and by the pages the program opens in the browser.
    /// </summary>
    public class WellaNoSystem
    {
        private static readonly WellaNoSystem instance = new WellaNoSystem();

        public static WellaNoSystem Instance
        {
            get { return instance; }
        }

        private string mHost = "";
        // A scheme named in the host setting ("http://127.0.0.1:8088") wins over UseSSL.
        private string mScheme;

        /// <summary>The service host ("www.service.example" or "host:port"); a value that names a
        /// scheme keeps that scheme for every later host without one.</summary>
        public string Host
        {
            get { return mHost; }
            set
            {
                string host = (value ?? "").Trim();
                int i = host.IndexOf("://");
                if (i > 0)
                {
                    mScheme = host.Substring(0, i).ToLowerInvariant();
                    host = host.Substring(i + 3);
                }
                mHost = host.TrimEnd('/');
            }
        }

        public bool UseSSL { get; set; }

        /// <summary>Scheme and host without a trailing slash, e.g. "https://www.service.example".</summary>
        public string UrlBase
        {
            get { return (mScheme ?? (UseSSL ? "https" : "http")) + "://" + mHost; }
        }

        public string SessionID { get; set; }
        public ICustomers Customer { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string AppID { get; private set; }
        public string Language { get; set; }
        public bool EnableLiveViewing { get; set; }
        public bool IsShuttingDown { get; set; }

        /// <summary>Called with the customer and the new session id after each logon.</summary>
        public Action<ICustomers, string> UpdateCustomSessionHandler;

        private WellaNoSystem()
        {
            SessionID = "";
            Language = "en";
        }

        public void StartApp(string sessionID, string host, string appKey, string appID, bool useSSL, bool enableLiveViewing)
        {
            SessionID = sessionID ?? "";
            UseSSL = useSSL;
            Host = host;
            AppID = appID;
            EnableLiveViewing = enableLiveViewing;
        }

        /// <summary>A link that signs the browser in with the current session, then opens url
        /// (a path on the site or a full address).</summary>
        public string GetAutoLogonUrl(string url)
        {
            return UrlBase + "/autologon.aspx?sesID=" + UriUtil.EscapeDataString(SessionID) + "&returnurl=" + UriUtil.EscapeDataString(url);
        }

        public string GetAgreementUrl()
        {
            return UrlBase + "/help/agreement.aspx";
        }

        public string GetSigninAgreementUrl()
        {
            return UrlBase + "/help/signupagreement.aspx";
        }

        public string GetPrivacyUrl()
        {
            return UrlBase + "/help/privacy.aspx";
        }

        public string GetPublishedUrl()
        {
            return UrlBase + "/camera/published.aspx";
        }

        public string GetManagePublishesUrl()
        {
            return GetAutoLogonUrl("/camera/managepublishes.aspx");
        }

        public string GetmanageSubscribeUrl()
        {
            return GetAutoLogonUrl("/secure/camera/managesubscription.aspx");
        }

        public string GetVideoSubscribeUrl()
        {
            return GetAutoLogonUrl("/secure/camera/subscribe.aspx");
        }

        public string GetLocalSubscribeUrl()
        {
            return GetAutoLogonUrl("/secure/camera/subscribelocal.aspx");
        }
    }
}
