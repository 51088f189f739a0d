using System;

namespace SecCamSystem.AppCode
{
    /// <summary>A recording on the player's time line: its start and length.</summary>
    public class Videolist
    {
        public DateTime Videotime { get; set; }

        /// <summary>Length in seconds.</summary>
        public int Second { get; set; }
    }
}
