using System.Collections.Generic;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// One address to probe while searching a camera's stream (CameraScanner): the patterns of the
    /// makers that expand to the same address and cookies share it, so it is asked only once.
    /// </summary>
    public class UrlMaps
    {
        public string Url;
        public string Cookies;
        public List<ManufacturersManufacturerUrl> ListManufactureUrl = new List<ManufacturersManufacturerUrl>();
    }

    /// <summary>A stream address found for a camera (CameraScanner keeps a list of them).</summary>
    public class CameraUrlInfo
    {
    }
}
