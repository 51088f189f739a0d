namespace TALRORO.WindowsPhoneDataEntities.MOD
{
    /// <summary>Camera and live-view settings of the service (APIGetSettings).</summary>
    public class UrlSettings
    {
        public string FTPHosting { get; set; }
        public string PortNum { get; set; }
        public string StreamAPI { get; set; }
        public string ThumbAPI { get; set; }
        public bool AutoDetectCamera { get; set; }
        public string RTC_relay_IP { get; set; }
        public string RTC_Paid_FreeTry_time_p2p { get; set; }
        public string RTC_Free_time_p2p { get; set; }
        public string RTC_Paid_FreeTry_time_relay { get; set; }
        public string RTC_Free_time_relay { get; set; }
        public bool IsUseCameralicense { get; set; }
    }

    /// <summary>The account's RSA key pair (Base64 of the .NET XML key form).</summary>
    public class EncryptKeysInfo
    {
        public string PrivateKey { get; set; }
        public string PublicKey { get; set; }
    }
}
