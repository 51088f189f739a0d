using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// The sound of a screen recording: the microphone and/or what the speaker plays (WASAPI
    /// loopback), mixed into 16-bit PCM in the first device's rate and channels. Chunks are raised
    /// by DataAvailable as the first device delivers them.
    /// </summary>
    public class RecordingOnFly : IDisposable
    {
        /// <summary>
        /// One source of sound. Buffer holds what Capture has delivered until the mix reads it.
        /// Volume stays null for an input that Conform could not match.
        /// </summary>
        private class Input
        {
            public IWaveIn Capture;
            public BufferedWaveProvider Buffer;
            public VolumeSampleProvider Volume;
        }

        private readonly List<Input> inputs = new List<Input>();
        /// <summary>
        /// The speaker input is kept apart from inputs so StopRecordSpeaker can silence it. It can
        /// still point to an input that was left out of the mix; its Volume is then null.
        /// </summary>
        private Input speaker;
        private IWaveProvider output;
        private readonly object sync = new object();

        /// <param name="micName">Capture device name, or null for no microphone; useDefault* picks the system default.</param>
        public RecordingOnFly(string micName, bool useDefaultMic, string speakerName, bool useDefaultSpeaker)
        {
            var enumerator = new MMDeviceEnumerator();
            if (micName != null)
            {
                MMDevice mic = FindDevice(enumerator, DataFlow.Capture, micName, useDefaultMic);
                if (mic != null)
                {
                    inputs.Add(NewInput(new WasapiCapture(mic)));
                }
            }
            if (speakerName != null)
            {
                MMDevice render = FindDevice(enumerator, DataFlow.Render, speakerName, useDefaultSpeaker);
                if (render != null)
                {
                    speaker = NewInput(new WasapiLoopbackCapture(render));
                    inputs.Add(speaker);
                }
            }
            // With a name but no active device and no default endpoint, FindDevice returns null,
            // so both names can be given and this still throws.
            if (inputs.Count == 0)
            {
                throw new InvalidOperationException("No microphone or speaker to record.");
            }

            // The mix takes the first device's rate and channels. For this reason the first input
            // always passes Conform and stays inputs[0].
            srcWaveFormat = inputs[0].Capture.WaveFormat;
            WaveFormat = new WaveFormat(srcWaveFormat.SampleRate, 16, srcWaveFormat.Channels);
            var mixer = new MixingSampleProvider(WaveFormat.CreateIeeeFloatWaveFormat(WaveFormat.SampleRate, WaveFormat.Channels)) { ReadFully = true };
            // This iterates over a copy because inputs that cannot be mixed are removed inside the
            // loop.
            foreach (Input input in inputs.ToList())
            {
                ISampleProvider samples = Conform(input.Buffer.ToSampleProvider(), WaveFormat);
                if (samples == null)
                {
                    LogUtil.LogError("Screen audio: a device with " + input.Capture.WaveFormat.Channels + " channels cannot be mixed in; left out.");
                    input.Capture.Dispose();
                    inputs.Remove(input);
                    continue;
                }
                input.Volume = new VolumeSampleProvider(samples);
                mixer.AddMixerInput(input.Volume);
            }
            // The mixer works in IEEE float. This step turns it into the 16-bit PCM that
            // WaveFormat describes. ReadFully on the mixer makes a read return silence rather than
            // stop when the inputs have nothing.
            output = new SampleToWaveProvider16(mixer);
            // Only the first device drives the output. The others just fill their buffers, and the
            // mix draws from them in step with the first device's chunks.
            inputs[0].Capture.DataAvailable += MasterDataAvailable;
            for (int i = 1; i < inputs.Count; i++)
            {
                Input other = inputs[i];
                other.Capture.DataAvailable += (s, e) => other.Buffer.AddSamples(e.Buffer, 0, e.BytesRecorded);
            }
        }

        /// <summary>Format the first device captures in.</summary>
        public WaveFormat srcWaveFormat { get; private set; }

        /// <summary>Format of the chunks raised (16-bit PCM).</summary>
        public WaveFormat WaveFormat { get; private set; }

        public int samplerate
        {
            get { return WaveFormat.SampleRate; }
        }

        public event Action<byte[]> DataAvailable;

        public void Start()
        {
            foreach (Input input in inputs)
            {
                input.Capture.StartRecording();
            }
        }

        public void Stop()
        {
            // Each device is stopped on its own, so one that throws does not leave the others
            // recording.
            foreach (Input input in inputs)
            {
                try
                {
                    input.Capture.StopRecording();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>Leaves the speaker out of the mix (true) or takes it in again (false).</summary>
        public void StopRecordSpeaker(bool stop)
        {
            if (speaker != null && speaker.Volume != null)
            {
                // The speaker input stays in the mixer at volume 0. Its buffer keeps filling, so
                // taking it in again picks up current sound rather than a backlog.
                speaker.Volume.Volume = stop ? 0f : 1f;
            }
        }

        public void Dispose()
        {
            // Recording is stopped before the devices are disposed.
            Stop();
            foreach (Input input in inputs)
            {
                input.Capture.Dispose();
            }
        }

        private static Input NewInput(IWaveIn capture)
        {
            return new Input
            {
                Capture = capture,
                Buffer = new BufferedWaveProvider(capture.WaveFormat) { DiscardOnBufferOverflow = true, BufferDuration = TimeSpan.FromSeconds(2) }
            };
        }

        private static MMDevice FindDevice(MMDeviceEnumerator enumerator, DataFlow flow, string name, bool useDefault)
        {
            // A name is matched exactly against active endpoints. With useDefault, or when no name
            // matches, the default multimedia endpoint is used. Null is returned only when there
            // is none.
            if (!useDefault)
            {
                foreach (MMDevice device in enumerator.EnumerateAudioEndPoints(flow, DeviceState.Active))
                {
                    if (device.FriendlyName == name)
                    {
                        return device;
                    }
                }
            }
            return enumerator.HasDefaultAudioEndpoint(flow, Role.Multimedia) ? enumerator.GetDefaultAudioEndpoint(flow, Role.Multimedia) : null;
        }

        /// <summary>The samples in the target's channels and rate; null when the channels cannot be matched.</summary>
        private static ISampleProvider Conform(ISampleProvider samples, WaveFormat target)
        {
            int from = samples.WaveFormat.Channels;
            // Only mono to stereo and stereo to mono are converted. Any other channel mismatch
            // returns null.
            if (from == 1 && target.Channels == 2)
            {
                samples = new MonoToStereoSampleProvider(samples);
            }
            else if (from == 2 && target.Channels == 1)
            {
                samples = new StereoToMonoSampleProvider(samples);
            }
            else if (from != target.Channels)
            {
                return null;
            }
            if (samples.WaveFormat.SampleRate != target.SampleRate)
            {
                samples = new WdlResamplingSampleProvider(samples, target.SampleRate);
            }
            return samples;
        }

        /// <summary>Each chunk of the first device draws the same length of mixed sound.</summary>
        private void MasterDataAvailable(object sender, WaveInEventArgs e)
        {
            byte[] mixed;
            lock (sync)
            {
                Input master = inputs[0];
                master.Buffer.AddSamples(e.Buffer, 0, e.BytesRecorded);
                // The chunk is counted in frames, so the mix gives out the same duration. For
                // example, 3840 bytes of 2-channel float (BlockAlign 8) is 480 frames, which comes
                // out as 1920 bytes of 16-bit stereo.
                int frames = e.BytesRecorded / master.Capture.WaveFormat.BlockAlign;
                mixed = new byte[frames * WaveFormat.BlockAlign];
                int read = output.Read(mixed, 0, mixed.Length);
                // A short read is trimmed so only mixed bytes are raised. An empty result raises
                // nothing.
                if (read < mixed.Length)
                {
                    Array.Resize(ref mixed, read);
                }
            }
            // The event is raised outside the lock, so a slow handler does not hold up the next
            // chunk.
            if (mixed.Length > 0)
            {
                DataAvailable?.Invoke(mixed);
            }
        }
    }
}
