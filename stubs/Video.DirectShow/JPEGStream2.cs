// Stand-in for the Video.DirectShow capture library (not served on NuGet): the JPEG stream of an
// IP camera. It reads real pictures from the camera's HTTP address (a snapshot address asked ten
// times a second, or an MJPEG stream).
using System.Threading;

namespace AForge.Video.DirectShow
{
    public class JPEGStream2 : VideoStreamBase
    {
        private readonly string source;

        public JPEGStream2(string source)
        {
            this.source = source;
        }

        protected override void Run(WaitHandle stop)
        {
            PollHttpPictures(stop, source, 100);
        }
    }
}
