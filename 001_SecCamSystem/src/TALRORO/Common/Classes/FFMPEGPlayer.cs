using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using AForge.Video;
using AForge.Video.FFMPEG;
using NAudio.Wave;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using Video.DirectShow.Internals;

namespace TALRORO.Common.Classes
{
    /// <summary>
    /// Plays a recording file: reads it with VideoFileReader on its own thread and raises NewFrame
    /// at the file's frame rate times SpeedRatio. Pause (IsPaused) and seek (Position) are honoured
    /// while playing. The sound goes through NAudio when the player shows the frames on this
    /// machine (ByLocalPlayer), plays at 1 X and a sound device can be opened. PlayingFinished
    /// tells why playing ended; each frame belongs to the NewFrame handler.
    /// </summary>
    public class FFMPEGPlayer
    {
        private readonly object sync = new object();
        private readonly AutoResetEvent wake = new AutoResetEvent(false);
        private ManualResetEvent stopEvent;
        private Thread thread;

        private volatile bool isPaused;
        private volatile bool isMuted;
        private float volume = 50f;
        private volatile float speedRatio = 1f;
        private long position;
        private long seekTo = -1;
        private VolumeWaveProvider16 volumeProvider;

        public FFMPEGPlayer(string source)
        {
            Source = source;
        }

        public event EventHandler<NewSafeFrameEventArgs> NewFrame;
        /// <summary>Raised on the player's thread once the file is open; the sender is the VideoFileReader.</summary>
        public event EventHandler VideoOpened;
        public event VideoSourceErrorEventHandler VideoSourceError;
        public event PlayingFinishedEventHandler PlayingFinished;
        public event TEventHanlder<bool> IsMutedChanged;

        public string Source { get; private set; }

        /// <summary>The player shows its frames on this machine, so the sound is played here too.</summary>
        public bool ByLocalPlayer { get; set; }

        /// <summary>Length of the file in whole seconds, known once VideoOpened is raised.</summary>
        public int Duration { get; private set; }

        public bool IsPaused
        {
            get { return isPaused; }
            set
            {
                isPaused = value;
                wake.Set();
            }
        }

        public bool IsMuted
        {
            get { return isMuted; }
            set
            {
                if (isMuted == value)
                {
                    return;
                }
                isMuted = value;
                ApplyVolume();
                if (IsMutedChanged != null)
                {
                    IsMutedChanged(this, new TEventArgs<bool>(value));
                }
            }
        }

        /// <summary>Sound volume, 0 to 100.</summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = Math.Max(0f, Math.Min(100f, value));
                ApplyVolume();
            }
        }

        /// <summary>Playing speed: 2 plays twice as fast, 0.5 half as fast.</summary>
        public float SpeedRatio
        {
            get { return speedRatio; }
            set
            {
                if (value > 0)
                {
                    speedRatio = value;
                    wake.Set();
                }
            }
        }

        /// <summary>Time of the frame last shown; setting it goes to the frame at that time.</summary>
        public TimeSpan Position
        {
            get { return TimeSpan.FromTicks(Interlocked.Read(ref position)); }
            set
            {
                Interlocked.Exchange(ref seekTo, Math.Max(0, value.Ticks));
                wake.Set();
            }
        }

        /// <summary>Starts playing on a new thread; does nothing while already playing.</summary>
        public void Start()
        {
            lock (sync)
            {
                if (thread != null && thread.IsAlive && !stopEvent.WaitOne(0))
                {
                    return;
                }
                ManualResetEvent stop = new ManualResetEvent(false);
                stopEvent = stop;
                thread = new Thread(() => Run(stop));
                thread.IsBackground = true;
                thread.Name = "FFMPEGPlayer";
                thread.Start();
            }
        }

        /// <summary>
        /// Asks the player to stop and returns at once, so a caller on the thread that NewFrame's
        /// handler invokes cannot deadlock with it. PlayingFinished(StoppedByUser) follows.
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                if (stopEvent != null)
                {
                    stopEvent.Set();
                }
            }
        }

        private void Run(ManualResetEvent stop)
        {
            VideoFileReader reader = new VideoFileReader();
            WaveOutEvent waveOut = null;
            BufferedWaveProvider sound = null;
            ReasonToFinishPlaying reason = ReasonToFinishPlaying.StoppedByUser;
            try
            {
                reader.Open(Source, true, 0, 0, false);
                double frameRate = reader.FrameRate > 0 ? reader.FrameRate : 25;
                Duration = reader.Duration > 0 ? (int)(reader.Duration / 1000) : (int)(reader.FrameCount / frameRate);
                if (ByLocalPlayer && reader.SampleRate > 0 && reader.Channels > 0 && reader.BitsPerSample == 16)
                {
                    try
                    {
                        sound = new BufferedWaveProvider(new WaveFormat(reader.SampleRate, 16, reader.Channels));
                        sound.DiscardOnBufferOverflow = true;
                        volumeProvider = new VolumeWaveProvider16(sound);
                        ApplyVolume();
                        waveOut = new WaveOutEvent();
                        waveOut.Init(volumeProvider);
                        waveOut.Play();
                    }
                    catch (Exception ex)
                    {
                        // No sound device (or no winmm, as under Mono): the video plays on silently.
                        LogUtil.LogInfo("FFMPEGPlayer: no sound output, " + ex.Message);
                        if (waveOut != null)
                        {
                            waveOut.Dispose();
                            waveOut = null;
                        }
                        sound = null;
                        volumeProvider = null;
                    }
                }
                int bytesPerSecond = reader.SampleRate * reader.Channels * reader.BitsPerSample / 8;

                EventHandler opened = VideoOpened;
                if (opened != null)
                {
                    opened(reader, EventArgs.Empty);
                }

                long frameIndex = 0;
                double audioTime = 0;     // media seconds of the audio read so far
                double clock = 0;         // media seconds the playing clock has reached
                Stopwatch watch = Stopwatch.StartNew();
                TimeSpan last = TimeSpan.Zero;
                WaitHandle[] waits = new WaitHandle[] { stop, wake };
                bool audioPaused = false;
                while (!stop.WaitOne(0))
                {
                    long seek = Interlocked.Exchange(ref seekTo, -1);
                    if (seek >= 0)
                    {
                        frameIndex = Math.Min((long)(TimeSpan.FromTicks(seek).TotalSeconds * frameRate + 1e-6), reader.FrameCount);
                        reader.Play((int)frameIndex);
                        clock = audioTime = frameIndex / frameRate;
                        if (sound != null)
                        {
                            sound.ClearBuffer();
                        }
                    }
                    if (isPaused)
                    {
                        if (waveOut != null && !audioPaused)
                        {
                            waveOut.Pause();
                            audioPaused = true;
                        }
                        WaitHandle.WaitAny(waits, 100);
                        last = watch.Elapsed;
                        continue;
                    }
                    if (audioPaused)
                    {
                        waveOut.Play();
                        audioPaused = false;
                    }

                    // The clock runs at SpeedRatio; a frame waits until the clock reaches its time.
                    TimeSpan now = watch.Elapsed;
                    clock += (now - last).TotalSeconds * speedRatio;
                    last = now;
                    double due = frameIndex / frameRate;
                    if (due > clock)
                    {
                        WaitHandle.WaitAny(waits, TimeSpan.FromSeconds(Math.Min((due - clock) / speedRatio, 0.1)));
                        continue;
                    }
                    if (clock - due > 0.5)
                    {
                        // Reading fell behind (a slow machine or a high speed): no catching up in a burst.
                        clock = due;
                    }

                    // Sound is read along with the frames, half a second ahead, and queued only at 1 X.
                    while (bytesPerSecond > 0 && audioTime < due + 0.5)
                    {
                        byte[] chunk = reader.ReadAudioFrame();
                        if (chunk == null)
                        {
                            break;
                        }
                        audioTime += (double)chunk.Length / bytesPerSecond;
                        if (sound != null && speedRatio == 1f)
                        {
                            sound.AddSamples(chunk, 0, chunk.Length);
                        }
                    }

                    if (frameIndex >= reader.FrameCount)
                    {
                        // The last frame has had its time: the file has been played to its end once
                        // the queued sound has been heard.
                        while (sound != null && sound.BufferedBytes > 0 && !isPaused && !stop.WaitOne(20))
                        {
                        }
                        if (!stop.WaitOne(0))
                        {
                            reason = ReasonToFinishPlaying.EndOfStreamReached;
                        }
                        break;
                    }
                    Bitmap frame = reader.ReadVideoFrame();
                    if (frame == null)
                    {
                        reason = ReasonToFinishPlaying.EndOfStreamReached;
                        break;
                    }
                    Interlocked.Exchange(ref position, TimeSpan.FromSeconds(due).Ticks);
                    frameIndex++;
                    EventHandler<NewSafeFrameEventArgs> newFrame = NewFrame;
                    if (newFrame != null)
                    {
                        newFrame(this, new NewSafeFrameEventArgs(new SafeBitmap(frame)));
                    }
                    else
                    {
                        frame.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                reason = ReasonToFinishPlaying.VideoSourceError;
                OnVideoSourceError(ex.Message);
            }
            finally
            {
                volumeProvider = null;
                if (waveOut != null)
                {
                    waveOut.Stop();
                    waveOut.Dispose();
                }
                reader.Close();
            }
            if (PlayingFinished != null)
            {
                PlayingFinished(this, reason);
            }
        }

        private void OnVideoSourceError(string description)
        {
            if (VideoSourceError != null)
            {
                VideoSourceError(this, new VideoSourceErrorEventArgs(description));
            }
        }

        private void ApplyVolume()
        {
            VolumeWaveProvider16 provider = volumeProvider;
            if (provider != null)
            {
                provider.Volume = isMuted ? 0f : volume / 100f;
            }
        }
    }
}
