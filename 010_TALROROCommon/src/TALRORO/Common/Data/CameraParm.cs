/*
 * Carries camera settings as plain properties; most are strings, so numbers such as width or
 * retention days are kept as text.
 */
namespace TALRORO.Common.Data
{
    /// <summary>Camera settings sent to the purchase page.</summary>
    public class CameraParm
    {
        public string Width { get; set; }
        public string Height { get; set; }
        public string Framerate { get; set; }
        public string NumofCams { get; set; }
        public bool Motionenabled { get; set; }
        public string reteniondays { get; set; }
    }
}
