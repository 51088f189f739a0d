// Stand-in for the Video.DirectShow capture library (not served on NuGet): the video-source
// interface whose frames arrive as shared SafeBitmaps, and its event arguments.
using System;
using TALRORO.Common.Util;
using Video.DirectShow.Internals;

namespace Video.DirectShow
{
    /// <summary>
    /// A video source that raises NewFrame on its own thread. Each frame is a new SafeBitmap that
    /// belongs to the handler (the source keeps no reference to it).
    /// </summary>
    public interface ISafeFrameVideoSource
    {
        event EventHandler<NewSafeFrameEventArgs> NewFrame;

        /// <summary>Starts delivering frames; does nothing while already running.</summary>
        void Start();

        /// <summary>Asks the source to stop and returns at once (it may still deliver the frame in hand).</summary>
        void Stop();

        /// <summary>Tells the source whether a remote viewer is watching it.</summary>
        void ChangeViewStatus(bool isconnect);

        /// <summary>True once the source has reached its camera over a TCP stream connection.</summary>
        bool tcpConnect { get; }
    }
}

namespace Video.DirectShow.Internals
{
    public class NewSafeFrameEventArgs : EventArgs
    {
        public NewSafeFrameEventArgs(SafeBitmap frame)
        {
            Frame = frame;
        }

        public SafeBitmap Frame { get; private set; }
    }
}
