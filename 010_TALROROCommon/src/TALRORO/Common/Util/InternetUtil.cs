using System.Net.NetworkInformation;

namespace TALRORO.Common.Util
{
    public static class InternetUtil
    {
        /// <summary>True when a network connection is up.</summary>
        public static bool IsConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
