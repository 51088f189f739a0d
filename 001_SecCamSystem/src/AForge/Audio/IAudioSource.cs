using System;
using NAudio.Wave;

namespace AForge.Audio
{
    /// <summary>
    /// A running source of PCM audio (a microphone of VolumeLevel). DataAvailable is raised on the
    /// source's own thread with each new chunk.
    /// </summary>
    public interface IAudioSource
    {
        /// <summary>Format of the chunks; null until the source has opened its device.</summary>
        WaveFormat RecordingFormat { get; }

        event EventHandler<WaveInEventArgs> DataAvailable;

        void Start();

        void Stop();
    }
}
