/*
 * Streams one camera's video frames and audio packets over RTSP through an FFmpeg-based writer.
 * Producers push bitmaps and AudioAction packets into two concurrent queues. StartRtspSender opens
 * the writer and starts one thread to drain each queue into it, disposing each item once it is
 * written. StopRtspSender empties the queues and raises the stop flag. The video thread then waits
 * for the audio thread, closes the writer and clears isRunning; only after that can
 * StartRtspSender open a new writer.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.Drawing;
using SecCamSystem.Controls;
using System.Collections.Concurrent;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    unsafe class RtspSender
    {
        CameraWindow cameraWindow;
        objectsCamera _CameraOBJ;
        string rtsp_name;
        /// <summary>
        /// Set only after both threads start and cleared only by the video thread at its very end,
        /// so start calls are ignored while a previous session is still shutting down.
        /// </summary>
        private bool isRunning = false;
        /// <summary>
        /// Both sender loops poll this flag; it is false only between a successful writer open and
        /// StopRtspSender.
        /// </summary>
        private bool stoped = true;
        private object objLock = new Object();
        ConcurrentQueue<Bitmap> _videoWriterBuffer = new ConcurrentQueue<Bitmap>();
        ConcurrentQueue<AudioAction> _audioWriterBuffer = new ConcurrentQueue<AudioAction>();
        private AForge.Video.FFMPEG.VideoFileWriter Writer;
        private bool _supportAudio = true;
        private DateTime lastData = DateTime.Now;
        private System.Threading.Thread audioThread;
        public RtspSender(CameraWindow cwd, objectsCamera ocamera)
        {
            this.cameraWindow = cwd;
            this._CameraOBJ = ocamera;
        }

        public void setSupportAudio(bool flag)
        {
            _supportAudio = flag;
        }

        public int getVideoBufferLenth()
        {
            return _videoWriterBuffer.Count;
        }
        public int getAudioBufferLenth()
        {
            return _audioWriterBuffer.Count;
        }

        public void addVideoBuffer(System.Drawing.Bitmap fData)
        {
            _videoWriterBuffer.Enqueue(fData);
        }

        public void addAudioBuffer(AudioAction audioData)
        {
            // Old audio is trimmed only when new audio arrives, just before the enqueue.
            DiscardAudioFrames();
            _audioWriterBuffer.Enqueue(audioData);
        }

        /// <summary>
        /// Discard oldest frames if the frame buffer is more than BUFFERSECONDS
        /// </summary>
        private void DiscardAudioFrames()
        {
            // Nothing is dropped until more than 30 packets are queued; then packets leave from
            // the head while they pass the MainForm.BUFFERSECONDS check, stopping at the first
            // that does not, which relies on packets being queued in time order.
            if (_audioWriterBuffer.Count > 30)
            {
                for (int i = 0; i < _audioWriterBuffer.Count; i++)
                {
                    AudioAction audioAction = null;
                    _audioWriterBuffer.TryPeek(out audioAction);
                    if (audioAction != null && DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, audioAction.TimeStamp))
                    {
                        _audioWriterBuffer.TryDequeue(out audioAction);
                        audioAction.Dispose();
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        ///  Discard all remain frames
        /// </summary>
        public void DiscardAllAudioFrames()
        {
            // Empties the queue, disposing each packet as it is removed.
            while (_audioWriterBuffer.Count > 0)
            {
                AudioAction audioAction = null;
                _audioWriterBuffer.TryPeek(out audioAction);
                if (audioAction != null)
                {
                    _audioWriterBuffer.TryDequeue(out audioAction);
                    audioAction.Dispose();
                }
            }
        }

        private void SendImgs()
        {
            DateTime lastFrameTime = DateTime.Now;
            TimeSpan timeSpan;

            Bitmap img = null;
            while (!stoped)
            {
                try
                {
                    if (_videoWriterBuffer.TryDequeue(out img) && img != null)
                    {
                        // The gap since the previous sent frame goes to the writer with each
                        // frame; frames dequeued 40 ms apart are sent with a 40 ms span, and the
                        // first span counts from the loop's start.
                        timeSpan = DateTime.Now - lastFrameTime;
                        lastFrameTime = DateTime.Now;
                        Writer.RtspSendVideoFrame(img, timeSpan, _CameraOBJ.name);
                        img.Dispose();
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
                catch (Exception)
                {
                }
            }

            // The writer is closed only by the video thread, after its loop sees the stop flag
            // and the audio thread has finished.
            try
            {
                // Joining the audio thread first means no RtspWriteAudio call is in progress when
                // the writer is closed and disposed.
                audioThread.Join();
                Writer.Close();
                Writer.Dispose();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

            // Cleared last, so a new start cannot open a second writer while this one is still
            // closing.
            isRunning = false;

        }


        private void SendAudios()
        {
            AudioAction audioAction;
            while (!stoped)
            {
                try
                {
                    // With audio disabled, each pass sleeps 500 ms but still sends one packet, so
                    // the queue drains slowly rather than stopping.
                    if (!_supportAudio)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    if (_audioWriterBuffer.TryDequeue(out audioAction) && audioAction != null)
                    {
                        // Pins the decoded array so its address stays valid during the native
                        // write.
                        fixed (byte* ptr = audioAction.Decoded)
                        {
                            Writer.RtspWriteAudio(ptr, audioAction.Decoded.Length, _CameraOBJ.name);
                        }
                        audioAction.Dispose();
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(5);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.LogError(e);
                }
            }
        }

        public void StartRtspSender()
        {
            // Checked again under objLock so that concurrent start calls open only one writer and
            // one pair of threads.
            if (!isRunning)
            {
                lock (objLock)
                {
                    if (!isRunning)
                    {
                        Writer = this.openWriter();
                        // If the writer cannot be opened, the sender stays stopped and no threads
                        // start.
                        if (Writer == null)
                        {
                            this.isRunning = false;
                            this.stoped = true;
                            return;
                        }
                        // Must be cleared before the threads start, or their loops would exit at
                        // once.
                        this.stoped = false;

                        System.Threading.Thread thread = new System.Threading.Thread(SendImgs);
                        thread.Name = "rtsp_send_img_" + this.rtsp_name;

                        System.Threading.Thread thread_audio = new System.Threading.Thread(SendAudios);
                        thread_audio.Name = "rtsp_send_audio_" + this.rtsp_name;
                        audioThread = thread_audio;
                        thread_audio.Start();
                        thread.Start();
                        this.isRunning = true;

                    }
                }
            }
        }

        public void StopRtspSender()
        {
            // This only signals the threads; the writer is closed later by the video thread, and
            // isRunning stays true until then.
            ConcurrentQueueUtil.ClearQueue(this._videoWriterBuffer);
            ConcurrentQueueUtil.ClearQueue(this._audioWriterBuffer);
            this.stoped = true;
        }


        public void ReaseRtspSender()
        {
            StopRtspSender();
        }

        private AForge.Video.FFMPEG.VideoFileWriter openWriter()
        {
            AForge.Video.FFMPEG.VideoFileWriter videoWriter = null;
            try
            {
                int width, height;
                width = _CameraOBJ.recorder.recordWidth;
                height = _CameraOBJ.recorder.recordHeight;
                videoWriter = new AForge.Video.FFMPEG.VideoFileWriter();
                // The VideoQuality setting, with 8 passed as the fallback, is turned into bits per
                // second by CalcBitRate.
                int bitrate = CalcBitRate(StringUtil.StrToInt(DictUtil.GetValue("VideoQuality"), 8)); //bits/s
                // A detector bitrate of 2 gives 4 * (6 - 2) = 16 frames per second.
                float framerate = 4 * (6 - _CameraOBJ.detector.bitrate);

                // Uses RecordingOnFly audio when it has a source format and the camera's screen
                // flag is set: AAC at a fixed 32000 bits/s with that source's sample rate and
                // channels.
                if (cameraWindow.RecordingOnFly != null && cameraWindow.RecordingOnFly.srcWaveFormat != null && _CameraOBJ.screen)  // file one
                {
                    var sampleRate = cameraWindow.RecordingOnFly.samplerate;
                    var Channels = cameraWindow.RecordingOnFly.srcWaveFormat.Channels;
                    var audioBitrate = 32000; //bits/s
                    videoWriter.OpenRtsp(width, height, true, framerate, AForge.Video.FFMPEG.VideoCodec.H264, bitrate, AForge.Video.FFMPEG.AudioCodec.AAC,
                        0, audioBitrate, sampleRate, Channels);
                }
                else if (cameraWindow.VolumeControl == null || cameraWindow.VolumeControl.AudioSource == null || !_CameraOBJ.settings.RecordAudio)  // default camera
                {
                    // With no audio source, or audio recording turned off in settings, the stream
                    // opens with the default audio codec and all audio parameters set to zero.
                    videoWriter.OpenRtsp(width, height, true, framerate, AForge.Video.FFMPEG.VideoCodec.H264, bitrate, AForge.Video.FFMPEG.AudioCodec.Default, 0, 0, 0, 0);
                }
                else // audio one
                {
                    var sampleRate = cameraWindow.VolumeControl.AudioSource.RecordingFormat.SampleRate;
                    var Channels = cameraWindow.VolumeControl.AudioSource.RecordingFormat.Channels;
                    // This is the raw source rate: 16-bit mono at 8000 Hz gives 16 * 8000 * 1 =
                    // 128000 bits/s.
                    var audioBitrate = cameraWindow.VolumeControl.AudioSource.RecordingFormat.BitsPerSample * sampleRate * Channels; //bits/s
                    videoWriter.OpenRtsp(width, height, true, framerate, AForge.Video.FFMPEG.VideoCodec.H264, bitrate, AForge.Video.FFMPEG.AudioCodec.AAC, 0, audioBitrate, sampleRate, Channels);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                // On failure, a partly opened writer is disposed and null is returned, which
                // StartRtspSender treats as a failed start.
                if (videoWriter != null)
                {
                    videoWriter.Dispose();
                }
                videoWriter = null;
            }

            return videoWriter;
        }

        private static int CalcBitRate(int q)
        {
            // The rate doubles with each quality step from 80000 bits/s at q = 1; q = 8 gives 8000
            // * 128 * 10 = 10240000 bits/s.
            return 8000 * Convert.ToInt32(Math.Pow(2, q - 1)) * 10;
        }
    }
}
