using System;
using System.Xml.Serialization;

namespace SecCamSystem
{
    /// <summary>
    /// One stream address pattern of a camera maker (a url element of a Manufacturer in
    /// XML\Sources.xml), e.g. &lt;url prefix="http://" Source="JPEG" url="snapshot.cgi?user=[USERNAME]"
    /// port="0" cookies="" /&gt;. CameraScanner joins prefix, [user:password@], ip:port/ and url,
    /// filling the [USERNAME], [PASSWORD], [CHANNEL], [WIDTH], [HEIGHT] and [AUTH] placeholders.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ManufacturersManufacturerUrl
    {
        /// <summary>The scheme part, e.g. "http://" or "rtsp://".</summary>
        [XmlAttribute]
        public string prefix = "";

        /// <summary>The kind of source: JPEG, MJPEG, FFMPEG, AUDIO_... (FFMPEG and AUDIO_ are tried first).</summary>
        [XmlAttribute]
        public string Source = "";

        /// <summary>The path and query after ip:port/.</summary>
        [XmlAttribute]
        public string url = "";

        /// <summary>A port above 0 replaces the camera's own port.</summary>
        [XmlAttribute("port")]
        public int Port;

        /// <summary>Cookies to send with the request, if the camera needs them.</summary>
        [XmlAttribute]
        public string cookies;
    }
}
