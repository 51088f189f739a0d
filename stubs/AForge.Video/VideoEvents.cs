// Stand-in for the event types of the AForge.Video library (not served on NuGet), with the members
// the program uses: the frame and error event arguments and the reason a source stopped playing.
using System;
using System.Drawing;

namespace AForge.Video
{
    /// <summary>Arguments of a plain (non-shared) new-frame event: the frame as a Bitmap.</summary>
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }

    /// <summary>Arguments of a video source's error event: the error text.</summary>
    public class VideoSourceErrorEventArgs : EventArgs
    {
        public VideoSourceErrorEventArgs(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public delegate void VideoSourceErrorEventHandler(object sender, VideoSourceErrorEventArgs eventArgs);

    /// <summary>Why a video source stopped delivering frames.</summary>
    public enum ReasonToFinishPlaying
    {
        EndOfStreamReached,
        StoppedByUser,
        VideoSourceError
    }

    public delegate void PlayingFinishedEventHandler(object sender, ReasonToFinishPlaying reason);
}
