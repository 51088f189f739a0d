/*
 * Holds one public string constant that names a camera model.
 */
using ONVIF.Data;

namespace ONVIF
{
    public class CameraModel
    {
        public const string ModReolink = "Reolink";
    }
}
