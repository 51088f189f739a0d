/*
 * Pairs a SafeBitmap frame with its timestamp. Disposing the pair disposes the frame, so whoever
 * holds a FrameAction owns its bitmap.
 */
using System;
using TALRORO.Common.Util;

namespace SecCamSystem.Controls
{
    public class FrameAction : IDisposable
    {
        public readonly SafeBitmap Frame;
        public readonly DateTime Timestamp;

        public FrameAction(SafeBitmap frame, DateTime timeStamp)
        {
            Frame = frame;
            Timestamp = timeStamp;
        }

        public void Dispose()
        {
            if (Frame != null)
            {
                Frame.Dispose();
            }
        }
    }
}
