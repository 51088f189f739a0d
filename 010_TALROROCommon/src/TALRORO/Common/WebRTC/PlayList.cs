using System;

namespace TALRORO.Common.WebRTC
{
    /// <summary>A recording to play back to a viewer, and the time it plays from.</summary>
    public class PlayList
    {
        public string path;
        public DateTime playTime;
    }
}
