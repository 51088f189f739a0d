using System.Collections.Generic;
using ONVIF.Data;

namespace ONVIF
{
    /// <summary>
    /// Entry point the program uses to read a camera's media profiles.
    /// </summary>
    public static class ONVIFManager
    {
        /// <summary>
        /// Returns the camera's profiles, or null when it refuses the request. isUnauthorized is
        /// set when the camera refused the user name or password. A camera known only by address
        /// and port is asked at its standard device service address.
        /// </summary>
        public static List<Profile> GetIPCameraProfiles(IPCamera ipcamera, out bool isUnauthorized)
        {
            if (string.IsNullOrEmpty(ipcamera.PresentantionUrl) && !string.IsNullOrEmpty(ipcamera.IPAddress))
            {
                ipcamera.PresentantionUrl = string.Format("http://{0}:{1}/onvif/device_service", ipcamera.IPAddress, ipcamera.Port > 0 ? ipcamera.Port : 80);
            }
            return new OnvifIPCameraOperator(ipcamera).GetProfiles(out isUnauthorized);
        }
    }
}
