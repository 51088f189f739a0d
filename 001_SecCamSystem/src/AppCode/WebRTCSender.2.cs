/*
 * Feeds one camera window's video and audio into the WebRTC sessions held by the main form's
 * server. Video is sent synchronously to one remote session per call: the bitmap is locked,
 * converted from RGB24 into that session's I420 buffer, and pushed. Audio is queued by
 * WebRTCAudioNewFrame and drained by a background thread. That thread cuts the audio into 10 ms
 * chunks, carries leftover bytes over to the next packet, and sends each chunk to every connected
 * session watching this camera. StopWebRTCSender clears the queue and ends that thread's loop.
 */
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using SecCamSystem.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;

using System.Linq;
using System.Threading;

namespace SecCamSystem.AppCode
{
    unsafe class WebRTCSender
    {
        CameraWindow cw;
        private bool isRunning = false;


        private byte[] RTCByte;
        ConcurrentQueue<AudioAction> _audioRTCBuffer = new ConcurrentQueue<AudioAction>();
        private object objLock = new Object();
        private bool Stop;
        public WebRTCSender(CameraWindow cameraWindow)
        {
            cw = cameraWindow;
        }

        //WebRTC发送视频
        public void WebRTCSendVideo(SafeBitmap safeBitmap, string remoteID, CameraWindow cw)
        {
            // Nothing is sent if the remote ID has no session or no WebRtc object, or if its
            // cancellation is requested and it is not connected. A session that is cancelled but
            // still connected still receives frames.
            if (!MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID))
            {
                return;
            }
            if (MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].WebRtc == null)
            {
                return;
            }
            if (MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].Cancel.Token.IsCancellationRequested && !MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].isConnected)
            {
                return;
            }


            // The conversion runs under the SafeBitmap's lock. LockBits with Format24bppRgb gives
            // the RGB24 layout that the encoder reads from Scan0.
            safeBitmap.LockandExecute(() =>
            {
                Bitmap newFrame = safeBitmap.Bitmap;
                IntPtr Rgbdata = IntPtr.Zero;
                System.Drawing.Imaging.BitmapData Newdata = newFrame.LockBits(new Rectangle(0, 0, newFrame.Width, newFrame.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                try
                {
                    Rgbdata = Newdata.Scan0;

                    byte* i420Buffer = MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].WebRtc.VideoCapturerI420Buffer();
                    // If the session gives no I420 buffer, the conversion is skipped, but
                    // PushFrame is still called.
                    if ((IntPtr)i420Buffer != IntPtr.Zero)
                    {
                        MainForm.CurrentMainForm.webRTCServer.yuvEncoder.EncodeRGB24to420(i420Buffer, (uint)newFrame.Width, (uint)newFrame.Height, (byte*)Rgbdata.ToPointer());
                    }
                    MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].WebRtc.PushFrame();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    // Unlocks even when encoding throws, so the bitmap is not left locked.
                    newFrame.UnlockBits(Newdata);
                }
            });
        }

        public void WebRTCAudioNewFrame(AudioAction audio)
        {
            try
            {
                _audioRTCBuffer.Enqueue(audio);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        public void StartWebRTCSender()
        {
            // Stop is cleared before the isRunning check. A start made after a stop, but before
            // the old loop notices it, keeps that loop running instead of starting a second
            // thread.
            Stop = false;
            if (!isRunning)
            {
                lock (objLock)
                {
                    if (!isRunning)
                    {
                        var threadWebRTCAudio = new Thread(this.WebRTCSendAudio);
                        threadWebRTCAudio.Start();
                        isRunning = true;

                        Stop = false;
                    }
                }
            }
        }

        public void WebRTCSendAudio()
        {
            while (!Stop)
            {
                if (_audioRTCBuffer.Count == 0)
                {
                    // Polls every 1 ms while the queue is empty.
                    Thread.Sleep(1);
                    continue;
                }
                try
                {
                    AudioAction newAudio;
                    _audioRTCBuffer.TryDequeue(out newAudio);
                    if (newAudio.Decoded != null)
                    {
                        // The default of 16-bit mono at 8000 Hz is replaced by the volume
                        // control's recording format. RecordingOnFly, when present, overrides both
                        // with its own channels and rate at 16 bits.
                        int BitsPerSample = 16;
                        int Channels = 1;
                        int SampleFrequency = 8000;
                        if (cw.VolumeControl != null && cw.VolumeControl.AudioSource != null && cw.VolumeControl.AudioSource.RecordingFormat != null)
                        {
                            BitsPerSample = cw.VolumeControl.AudioSource.RecordingFormat.BitsPerSample;
                            Channels = cw.VolumeControl.AudioSource.RecordingFormat.Channels;
                            SampleFrequency = cw.VolumeControl.AudioSource.RecordingFormat.SampleRate;
                        }
                        if (cw.RecordingOnFly != null)
                        {
                            BitsPerSample = 16;
                            Channels = cw.RecordingOnFly.srcWaveFormat.Channels;
                            SampleFrequency = cw.RecordingOnFly.samplerate;
                        }
                        var bytesPerSample = BitsPerSample / 8 * Channels;
                        // One chunk is 10 ms of audio: at 8000 Hz that is 80 sample frames, or 160
                        // bytes for 16-bit mono.
                        var SampleFrame = SampleFrequency / 100;//要求样本的大小
                        byte[] Buffer;
                        // Bytes left over from the previous packet are placed in front of the new
                        // data.
                        if (RTCByte == null)
                        {
                            Buffer = newAudio.Decoded;
                        }
                        else
                        {
                            Buffer = new byte[RTCByte.Length + newAudio.Decoded.Length];
                            RTCByte.CopyTo(Buffer, 0);
                            newAudio.Decoded.CopyTo(Buffer, RTCByte.Length);
                        }
                        // Only whole chunks are sent. A 500-byte buffer with 160-byte chunks gives
                        // a count of 3, so 480 bytes go out and the last 20 are kept in RTCByte
                        // for the next packet.
                        Int32 count = (int)Math.Floor((Double)(Buffer.Length / (SampleFrame * bytesPerSample)));
                        byte[] AviliableBuffer;
                        if (Buffer.Length % (SampleFrame * bytesPerSample) != 0)
                        {

                            RTCByte = Buffer.Skip(SampleFrame * bytesPerSample * count).Take(Buffer.Length % (SampleFrame * bytesPerSample)).ToArray();
                            AviliableBuffer = Buffer.Skip(0).Take(SampleFrame * bytesPerSample * count).ToArray();

                        }
                        else
                        {
                            AviliableBuffer = Buffer;
                            // An exact multiple leaves nothing to carry over.
                            RTCByte = null;
                        }
                        fixed (byte* p = AviliableBuffer)
                        {
                            Int32 offset = 0;
                            while (offset < AviliableBuffer.Length)
                            {
                                // Each chunk goes to every session whose source camera is this
                                // window's camera and which is connected and not cancelled; the
                                // second argument is BitsPerSample * Channels.
                                foreach (KeyValuePair<string, WebRtcSession> _users in MainForm.CurrentMainForm.webRTCServer.UserList)
                                {
                                    if (_users.Value.srcCameraID == cw.Camobject.id && !_users.Value.Cancel.IsCancellationRequested && _users.Value.isConnected)
                                    {
                                        _users.Value.WebRtc.PushAudioFrame((void*)(p + offset), BitsPerSample * Channels, SampleFrequency, Channels, SampleFrame);

                                    }
                                }
                                offset += SampleFrame * bytesPerSample;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
            // Cleared only after the loop exits, so StartWebRTCSender can then start a new thread.
            isRunning = false;
        }

        public void StopWebRTCSender()
        {
            if (_audioRTCBuffer.Count > 0)
            {
                ConcurrentQueueUtil.ClearQueue(_audioRTCBuffer);
            }
            // Only the flag is set; the audio thread finishes its current packet before it leaves
            // the loop.
            Stop = true;
        }
    }
}
