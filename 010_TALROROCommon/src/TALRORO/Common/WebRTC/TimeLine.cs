using System;

namespace TALRORO.Common.WebRTC
{
    /// <summary>A span of recordings on a viewer's timeline (UTC).</summary>
    public class TimeLine
    {
        public DateTime startTime;
        public DateTime endTime;
    }
}
