// Stand-in for AForge.Video.DirectShow (not served on NuGet; webcams are devices): a webcam.
// The stand-in webcam listed by FilterInfoCollection shows a test pattern with a moving block at
// the chosen resolution and frame rate; any other moniker raises VideoSourceError on Start.
using System.Drawing;
using System.Threading;

namespace AForge.Video.DirectShow
{
    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize, int frameRate)
        {
            FrameSize = frameSize;
            FrameRate = frameRate;
        }

        public Size FrameSize { get; private set; }

        public int FrameRate { get; private set; }
    }

    public class VideoCaptureDevice : VideoStreamBase
    {
        private static readonly VideoCapabilities[] webcamCapabilities =
        {
            new VideoCapabilities(new Size(640, 480), 30),
            new VideoCapabilities(new Size(320, 240), 30),
            new VideoCapabilities(new Size(1280, 720), 15)
        };

        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        /// <summary>The device's moniker string.</summary>
        public string Source { get; private set; }

        /// <summary>The frame sizes and rates the device offers (none for an unknown moniker).</summary>
        public VideoCapabilities[] VideoCapabilities
        {
            get { return IsStandInWebcam ? (VideoCapabilities[])webcamCapabilities.Clone() : new VideoCapabilities[0]; }
        }

        /// <summary>The capability to capture with; the first one when not set.</summary>
        public VideoCapabilities VideoResolution { get; set; }

        private bool IsStandInWebcam
        {
            get { return Source == FilterInfoCollection.StandInWebcam.MonikerString; }
        }

        protected override void Run(WaitHandle stop)
        {
            if (!IsStandInWebcam)
            {
                OnVideoSourceError("Failed creating device object for moniker " + Source);
                return;
            }
            VideoCapabilities capability = VideoResolution ?? webcamCapabilities[0];
            PlayTestPattern(stop, FilterInfoCollection.StandInWebcam.Name, capability.FrameSize, capability.FrameRate);
        }
    }
}
