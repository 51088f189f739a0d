using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Audio;
using NAudio.Wave;
using TALRORO.Common.Util;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// A microphone paired with a camera: opens the capture device that Micobject names and shows
    /// its input level as a bar.
    /// </summary>
    public class VolumeLevel : Control
    {
        private volatile float level;

        public VolumeLevel(objectsMicrophone micobject)
        {
            Micobject = micobject;
            DoubleBuffered = true;
            Size = new Size(100, 8);
        }

        public objectsMicrophone Micobject { get; private set; }

        /// <summary>The running source; null while disabled or when the device cannot be opened.</summary>
        public IAudioSource AudioSource { get; private set; }

        /// <summary>Opens and starts the device. Returns false when there is none to open.</summary>
        public bool Enable()
        {
            if (AudioSource != null)
            {
                return true;
            }
            // typeindex 4 is the camera's own audio track, which the video sources here do not carry.
            if (Micobject.settings.typeindex != 0)
            {
                return false;
            }
            var source = new LocalDeviceAudioSource(Micobject.settings.sourcename,
                new WaveFormat(Micobject.settings.samples > 0 ? Micobject.settings.samples : 8000, 16, Math.Max(1, Micobject.settings.channels)));
            try
            {
                source.DataAvailable += SourceDataAvailable;
                source.Start();
                AudioSource = source;
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.LogError("Microphone " + Micobject.name + " (" + Micobject.settings.sourcename + ") cannot be opened: " + ex.Message);
                source.DataAvailable -= SourceDataAvailable;
                return false;
            }
        }

        public void Disable()
        {
            IAudioSource source = AudioSource;
            AudioSource = null;
            if (source != null)
            {
                source.DataAvailable -= SourceDataAvailable;
                source.Stop();
            }
            level = 0;
            Invalidate();
        }

        /// <summary>Peak of a chunk of 16-bit samples, from 0 to 1.</summary>
        public static float Peak(byte[] buffer, int count)
        {
            int peak = 0;
            for (int i = 0; i + 1 < count; i += 2)
            {
                int sample = Math.Abs((int)BitConverter.ToInt16(buffer, i));
                if (sample > peak)
                {
                    peak = sample;
                }
            }
            return Math.Min(1f, peak / 32768f);
        }

        private void SourceDataAvailable(object sender, WaveInEventArgs e)
        {
            level = Peak(e.Buffer, e.BytesRecorded);
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            int w = (int)(ClientSize.Width * level);
            using (var brush = new SolidBrush(level > 0.8f ? Color.Red : Color.LimeGreen))
            {
                e.Graphics.FillRectangle(brush, 0, 0, w, ClientSize.Height);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disable();
            }
            base.Dispose(disposing);
        }

        /// <summary>A local capture device (NAudio wave-in), picked by its name.</summary>
        private class LocalDeviceAudioSource : IAudioSource
        {
            private readonly string deviceName;
            private readonly WaveFormat format;
            private WaveInEvent waveIn;

            public LocalDeviceAudioSource(string deviceName, WaveFormat format)
            {
                this.deviceName = deviceName;
                this.format = format;
            }

            public WaveFormat RecordingFormat
            {
                get { return waveIn != null ? waveIn.WaveFormat : null; }
            }

            public event EventHandler<WaveInEventArgs> DataAvailable;

            public void Start()
            {
                var w = new WaveInEvent { DeviceNumber = FindDevice(deviceName), WaveFormat = format, BufferMilliseconds = 100 };
                w.DataAvailable += (s, e) => DataAvailable?.Invoke(this, e);
                w.StartRecording();
                waveIn = w;
            }

            public void Stop()
            {
                WaveInEvent w = waveIn;
                waveIn = null;
                if (w != null)
                {
                    w.StopRecording();
                    w.Dispose();
                }
            }

            /// <summary>
            /// The device whose name matches (wave-in names are cut to 31 characters); -1, the
            /// default device, for "Default Microphone" or a name not found.
            /// </summary>
            private static int FindDevice(string name)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    for (int i = 0; i < WaveIn.DeviceCount; i++)
                    {
                        string product = WaveIn.GetCapabilities(i).ProductName;
                        if (product.Length > 0 && name.StartsWith(product, StringComparison.OrdinalIgnoreCase))
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
        }
    }
}
