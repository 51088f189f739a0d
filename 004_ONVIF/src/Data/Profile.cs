namespace ONVIF.Data
{
    /// <summary>
    /// One media profile of an ONVIF camera: its token (used to ask for the stream address) and
    /// the video encoder settings read from the GetProfiles reply.
    /// </summary>
    public class Profile
    {
        public string ProfileToken { get; set; }
        public int ResolutionWidth { get; set; }
        public int ResolutionHeight { get; set; }
        public int Framerate { get; set; }
        public int Bitrate { get; set; }
    }
}
