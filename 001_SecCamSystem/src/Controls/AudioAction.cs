using System;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// One chunk of PCM audio with the time it arrived. Disposing drops the buffer, so callers must
    /// not use Decoded afterwards.
    /// </summary>
    public class AudioAction : IDisposable
    {
        public byte[] Decoded;
        public readonly DateTime TimeStamp;

        public AudioAction(byte[] decoded, DateTime timeStamp)
        {
            Decoded = decoded;
            TimeStamp = timeStamp;
        }

        public void Dispose()
        {
            Decoded = null;
        }
    }
}
