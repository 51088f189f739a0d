namespace ONVIF.Data
{
    /// <summary>
    /// A camera found on the network: where it answers, how to sign in and what it is.
    /// PresentantionUrl is the ONVIF device service address the SOAP requests go to.
    /// </summary>
    public class IPCamera
    {
        public string IPAddress { get; set; }
        public int Port { get; set; }
        public string PresentantionUrl { get; set; }
        public string ProtocalType { get; set; }
        public string ModelName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string VedioSourceUrl { get; set; }
    }
}
