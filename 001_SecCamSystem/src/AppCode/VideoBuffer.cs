using System;
using System.Drawing;

namespace SecCamSystem.AppCode
{
    /// <summary>A frame read from a recording, with the pacing data the WebRTC sender plays it by.</summary>
    public class VideoBuffer
    {
        public Bitmap videoimage;

        /// <summary>Start time of the recording the frame belongs to.</summary>
        public DateTime videoStartTime;

        /// <summary>Set on the first frame of a recording.</summary>
        public bool startread;

        /// <summary>Milliseconds between frames.</summary>
        public double waittime;

        /// <summary>Milliseconds the read took.</summary>
        public double readtime;

        /// <summary>Seconds of the recording.</summary>
        public int duration;

        /// <summary>Frames expected in the recording.</summary>
        public double totalVideoBufferCount;
    }

    /// <summary>A chunk of audio read from a recording, with its pacing data.</summary>
    public class AudioBuffer
    {
        public byte[] audiobyte;
        public bool startread;

        /// <summary>Milliseconds of audio in the chunk.</summary>
        public double waittime;
        public double readtime;
        public int duration;
        public double totalAudioBufferCount;
    }
}
