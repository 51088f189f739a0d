/*
 * Streams recorded camera footage from the local video and picture cache folders to one remote
 * WebRTC session, and separately forwards live audio frames to connected sessions. StartPlaying
 * builds a play list from both folders, works out a seek offset into the first entry, and starts
 * one of two worker sets. For a video file there are four tasks: a frame reader and a frame
 * sender, and an audio reader and an audio sender, joined by two queues that the readers keep near
 * 30 items. For a picture there is one picture task. Readers advance through playNext, which
 * rebuilds the list when it runs out and, when the media kind changes, calls viewStop to cancel
 * the shared token and starts the other worker set. Senders pace output by recorded frame time
 * divided by speed and report position through SendSyncVideoProgressByRemote.
 */
using AForge.Video.FFMPEG;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using Newtonsoft.Json;
using SecCamSystem.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

using System.Threading;
using System.Threading.Tasks;
using static TALRORO.Common.WebRTC.SignalRConnHub;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Holds playback state that is shared without locks by the reader tasks, the sender tasks and
    /// callers that set speed, sessionID or pause.
    /// </summary>
    internal class WebRTCSender
    {
        public string sessionID;

        /// <summary>
        /// Frames are filled by videoWorkThread and drained by videoSendWorkThread; the reader
        /// sleeps while more than 30 are queued, so the queue holds at most about 31 frames.
        /// </summary>
        ConcurrentQueue<VideoBuffer> videobuffer = new ConcurrentQueue<VideoBuffer>();
        /// <summary>
        /// Audio chunks move from audioWorkThread to audioSendWorkThread here, under the same cap
        /// of about 30 entries.
        /// </summary>
        ConcurrentQueue<AudioBuffer> audiobuffer = new ConcurrentQueue<AudioBuffer>();

        VideoFileReader vfr;

        /// <summary>
        /// Entries come from SearchLocalFile over both cache folders; currentindex points at the
        /// entry being played and is moved only by playNext.
        /// </summary>
        public List<PlayList> lstplay = new List<PlayList>();
        public int currentindex = 0;

        /// <summary>
        /// Length in whole seconds of the open file, set by tryOpenMedia and copied into every
        /// queued buffer so the senders can work out how many frames to expect.
        /// </summary>
        private int Duration;
        /// <summary>
        /// Records whether the running workers are the video set or the picture set; playNext
        /// compares it with the next entry to decide whether to swap.
        /// </summary>
        bool isLastVideoFile = false;

        DateTime firstPlayTime;
        /// <summary>
        /// Seconds to skip into the first list entry, taken from how far the requested time lies
        /// past that entry's start; cleared when playNext swaps to video.
        /// </summary>
        int seekTime;

        /// <summary>
        /// Callback supplied by the owner to hand the camera back to live viewing when the
        /// recordings run out.
        /// </summary>
        public Action<DateTime> ChangeToLive;

        public Action<DateTime, string, string, string, CameraStatus> SendSyncVideoProgressByRemote;

        /// <summary>
        /// Set by Pause and cleared by Resume or StartPlaying; sender loops idle while it is set,
        /// and WebRTCSendVideo and WebRTCAudioNewFrame drop input.
        /// </summary>
        bool paused = false;
        /// <summary>
        /// One source per worker set; viewStop cancels it, and each start creates a new one, so the
        /// tasks of an older set end at their next loop check.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Set by the frame reader when a rebuilt play list comes back empty; the frame sender then
        /// finishes once its queue is drained.
        /// </summary>
        bool isend = false;

        /// <summary>
        /// Playback rate set from outside; sender waits are divided by it, so 2 halves every pause
        /// between frames.
        /// </summary>
        public double speed = 1;

        /// <summary>
        /// speedMode is "1" at normal speed and "2" otherwise; the senders send a progress report
        /// each time it changes.
        /// </summary>
        double videoreadspeed = 1; string speedMode = "1";

        /// <summary>
        /// Scale used to thin out frames pushed to WebRTC when the source rate times speed goes
        /// over the per-second limit; it is never below 1.
        /// </summary>
        double limitSpeed = 1;

        /// <summary>
        /// Recording time of the last speed-mode progress report; a new one is sent only once
        /// recording time has moved at least one second past it.
        /// </summary>
        DateTime dataChannelSendTime = DateTime.MinValue;

        double audioreadspeed = 1;

        /// <summary>
        /// Zero means no start-of-file frame has been paced yet, so the next one takes the initial
        /// branch; viewStop resets it.
        /// </summary>
        double localfileduration = 0;
        int localaudiofileduration = 0;
        /// <summary>
        /// Format of the local file's audio, stored by audioWorkThread and used by sendAudio for
        /// local playback.
        /// </summary>
        int localSampleRate = 0;
        int localBitsPerSample = 0;
        int localChannels = 0;
        int audiochannel = 1;

        /// <summary>
        /// Set by tryOpenMedia after a file opens; the readers clear them to mark the first buffer
        /// of that file with startread.
        /// </summary>
        bool isnewvideo = false, isnewaudio = false;

        /// <summary>
        /// Last write time of the previous file, used by getFileTime to spot a gap between
        /// recordings.
        /// </summary>
        DateTime fileendtime = DateTime.MinValue;

        private CameraWindow cw;

        /// <summary>
        /// Bytes left over from the last sendAudio call that did not fill a whole 10 ms chunk; they
        /// are placed in front of the next call's data.
        /// </summary>
        byte[] RTCByte;

        public WebRTCSender(CameraWindow cameraWindow)
        {
            cw = cameraWindow;
        }

        /// <summary>
        /// Starts playback from the given recording time. If no cached files are found, it switches
        /// to live viewing when that is enabled and the camera is not already live; otherwise it
        /// reports the end of playback.
        /// </summary>
        public void StartPlaying(DateTime playtime)
        {
            try
            {
                paused = false;
                firstPlayTime = playtime;

                isend = false;

                // Replaces lstplay, so every later step reads the fresh list.
                getWebRTCFiles(playtime);

                if (lstplay.Count == 0)
                {
                    if (WellaNoSystem.Instance.EnableLiveViewing
                         && cw.cameraStatus != CameraStatus.LiveViewing)
                        ChangeToLive(DateTime.MaxValue);
                    else
                        SendSyncVideoProgressByRemote(DateTime.Now, "2", "2", "1", cw.cameraStatus);
                    return;
                }

                // Seek offset in whole seconds: for a request 30 s after the entry's start,
                // seekTime is 30. A request at or before the entry's start plays from the
                // beginning.
                if (lstplay[currentindex].playTime < playtime)
                {
                    seekTime = (int)(playtime - lstplay[currentindex].playTime).TotalSeconds;
                }
                else
                {
                    seekTime = 0;
                }

                // The media kind decides which worker set runs; playNext later swaps sets when the
                // kind changes.
                isLastVideoFile = isVideoFile();

                if (isLastVideoFile == true)
                    startVideoSendThread();
                else
                    startImageSendThread();
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        /// <summary>
        /// An entry counts as a picture when its path contains "jpg" anywhere, and as video
        /// otherwise.
        /// </summary>
        private bool isVideoFile()
        {
            if (lstplay[currentindex].path.Contains("jpg"))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Opens the current entry and, only when the reader reports it is open, seeks and starts
        /// the four video and audio tasks on a shared token. If opening fails, no task starts.
        /// </summary>
        private void startVideoSendThread()
        {
            bool isopen = tryOpenMedia();

            if (vfr != null && isopen && vfr.IsOpen)
            {
                ("seekTime=" + seekTime.ToString()).LogInfo();
                // A frame rate of 0 is treated as 1 and one of 1000 as 25, the same mapping the
                // frame reader uses.
                double fr = vfr.FrameRate;
                if (fr == 0)
                    fr = 1;
                else if (fr == 1000)
                    fr = 25;
                // The seek is given in frames: at 25 fps with seekTime 30, playback starts at
                // frame 750.
                var position = (int)(fr * seekTime);
                vfr.Play(position);

                _cancellationTokenSource = new CancellationTokenSource();

                var cToken = _cancellationTokenSource.Token;

                // The four tasks share the single reader vfr and the fields above; the readers
                // fill the queues and the senders drain them at playback speed.
                Task.Factory.StartNew(() => videoWorkThread(cToken));
                Task.Factory.StartNew(() => videoSendWorkThread(cToken));
                Task.Factory.StartNew(() => audioWorkThread(cToken));
                Task.Factory.StartNew(() => audioSendWorkThread(cToken));
            }
        }

        /// <summary>
        /// The picture task reads the files itself, so no reader or queues are set up here.
        /// </summary>
        private void startImageSendThread()
        {
            _cancellationTokenSource = new CancellationTokenSource();

            var cToken = _cancellationTokenSource.Token;

            Task.Factory.StartNew(() => imageWorkThread(cToken));
        }

        /// <summary>
        /// Looks up entries at or around viewtime in both cache folders and merges them; on error,
        /// lstplay stays cleared and callers treat it as empty.
        /// </summary>
        private void getWebRTCFiles(DateTime viewtime)
        {
            try
            {
                lstplay.Clear();
                ("search local file time=" + viewtime.ToString()).LogInfo();
                var lstvideoplaylist = SearchLocalFile.LocalFilePlayList(cw.VideoCacheFolder, viewtime);
                var lstimageplaylist = SearchLocalFile.LocalFilePlayList(cw.ImageCacheFolder, viewtime);

                lstplay = SearchLocalFile.GetTotalPlayList(lstvideoplaylist, lstimageplaylist);
                ("search local file count=" + lstplay.Count.ToString()).LogInfo();
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        /// <summary>
        /// Reads decoded frames from vfr into videobuffer. At the end of a file it moves to the
        /// next entry and reopens the reader, and when no entries remain it sets isend and stops.
        /// </summary>
        private void videoWorkThread(CancellationToken cancellationToken)
        {
            int framecount = 0;

            // Local to this task run, so the one-frame skip at seek happens once per worker set.
            bool isseek = false;
            try
            {
                while (!cancellationToken.IsCancellationRequested && !WellaNoSystem.Instance.IsShuttingDown)
                {
                    try
                    {
                        DateTime beforeRead = DateTime.Now;

                        // The rate is read again for every frame because the reader is replaced
                        // when the next file opens.
                        double framerate = vfr.FrameRate;
                        if (framerate == 0)
                            framerate = 1;
                        else if (framerate == 1000)
                            framerate = 25;

                        var videoFrame = vfr.ReadVideoFrame();

                        // A null frame alone can just mean no frame was ready; only together with
                        // IsEnded does it end the file.
                        if (videoFrame == null && vfr.IsEnded())
                        {
                            // The switch waits until the queue falls below the larger of 20 frames
                            // and five seconds of frames. At 25 fps that is 125, so it goes ahead
                            // at once under the 30-frame cap.
                            if (videobuffer.Count < framerate * 5
                                || videobuffer.Count < 20)
                            {
                                // playNext may itself call viewStop and start the picture task,
                                // which cancels this task's token and ends the loop at its next
                                // check.
                                playNext();

                                // An empty list after playNext means the rebuilt search found
                                // nothing, so the sender is told to finish.
                                if (lstplay.Count == 0)
                                {
                                    isend = true;
                                    break;
                                }

                                framecount = 0;

                                // Opening replaces vfr and sets isnewvideo, so the next frame read
                                // is marked as the start of the new file.
                                bool isopen = tryOpenMedia();

                                if (vfr != null && isopen && vfr.IsOpen)
                                    vfr.Play();
                            }
                            else
                                Thread.Sleep(10);
                        }
                        else if (videoFrame != null)
                        {
                            VideoBuffer vb = new VideoBuffer();

                            double waitTime = (1000 / framerate);

                            TimeSpan readSpan = DateTime.Now.Subtract(beforeRead);

                            // The first frame of a newly opened file carries startread, which
                            // tells the sender to re-time against that file's expected frame
                            // count.
                            if (isnewvideo == true)
                            {
                                // When seeking, the first frame read after opening is dropped
                                // once. isnewvideo stays set, so the following frame gets the
                                // start mark.
                                if (seekTime > 0 && isseek == false)
                                {
                                    isseek = true;
                                    continue;
                                }

                                vb.startread = true;
                                vb.videoStartTime = lstplay[currentindex].playTime;

                                videoreadspeed = speed;

                                isnewvideo = false;
                            }

                            // The read time in milliseconds is kept in the buffer so the sender
                            // can take it off the wait for that frame.
                            var currentTime = Convert.ToInt32(readSpan.TotalMilliseconds);

                            vb.videoimage = videoFrame;
                            vb.videoStartTime = lstplay[currentindex].playTime;
                            vb.waittime = waitTime;
                            vb.readtime = readSpan.TotalMilliseconds;
                            vb.duration = Duration;
                            vb.totalVideoBufferCount = framerate * Duration;

                            // Only the first entry was entered part-way. For a 60 s file at 25 fps
                            // seeked 30 s, the start moves 30 s later, duration becomes 30 and the
                            // expected count 750.
                            if (seekTime > 0 && currentindex == 0)
                            {
                                vb.videoStartTime = lstplay[currentindex].playTime.AddSeconds(seekTime);
                                vb.duration = Duration - seekTime;
                                vb.totalVideoBufferCount = framerate * vb.duration;
                            }

                            videobuffer.Enqueue(vb);

                            framecount++;
                            // The reader blocks here, so decoding runs at most about 30 frames
                            // ahead of sending.
                            while (videobuffer.Count > 30)
                            {
                                Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }

                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                }


            }
            catch (Exception ex)
            {
                // On an error outside the per-frame handler, the reader is closed before logging.
                if (!(ex is ThreadAbortException))
                {
                    vfr.Close();
                    ex.LogError();
                }
            }
        }

        /// <summary>
        /// Sends queued frames to the session at recorded speed divided by speed. It caps how many
        /// are pushed per second and sends progress reports when the speed mode changes. When
        /// playback has ended it hands over to live or reports the end.
        /// </summary>
        private void videoSendWorkThread(CancellationToken cancellationToken)
        {
            int framecount = 0;

            DateTime beforeSend = DateTime.MinValue;

            DateTime beforescreenSend = DateTime.MinValue;

            // waittime and totalCount describe the previous file: the per-frame interval in whole
            // milliseconds and the expected frame count, used to pace across a file change.
            int waittime = 1; double totalCount = 1;

            while (!cancellationToken.IsCancellationRequested && !WellaNoSystem.Instance.IsShuttingDown)
            {
                // While paused, frames stay queued and the reader stalls on the full queue, so
                // both tasks resume from where they stopped.
                if (paused == true)
                {
                    Thread.Sleep(200);
                    continue;
                }

                // An empty queue with isend set means every file has been sent.
                if (videobuffer.Count == 0)
                {
                    if (isend == true)
                    {
                        bool isCamconnected = cw.Camobject.detector.isconnected
                                        && !cw.Camobject.settings.IsStopCamera;

                        // In the live branch the loop does not exit itself; it keeps running until
                        // the token is cancelled or the system shuts down.
                        if (WellaNoSystem.Instance.EnableLiveViewing 
                            && isCamconnected)
                            ChangeToLive(DateTime.MaxValue);
                        else
                        {
                            SendSyncVideoProgressByRemote(DateTime.Now, "2", "2", "1", cw.cameraStatus);
                            break;
                        }
                    }

                    Thread.Sleep(10);
                }
                else
                {
                    try
                    {
                        DateTime beforeSent = DateTime.Now;


                        VideoBuffer vb = null;

                        videobuffer.TryDequeue(out vb);

                        // The push limit is 20 frames per second, or 10 when the frame is larger
                        // than 1920×1080.
                        int defaultlimit = 20;

                        if (vb.videoimage.Width > 1920 || vb.videoimage.Height > 1080)
                            defaultlimit = 10;

                        // Effective rate is frames per second times speed. For a 10 fps source
                        // (100 ms) at speed 4 that is 40, over 20, so limitSpeed becomes 20 × 100
                        // / 1000 = 2.
                        if ((1000.0 / vb.waittime * speed) > defaultlimit)
                        {
                            limitSpeed = (defaultlimit) * vb.waittime / 1000.0;
                        }

                        // A zero duration would divide by zero in the per-second count below, so
                        // that frame is dropped after a short sleep.
                        if (vb.duration == 0)
                        {
                            Thread.Sleep(50);
                            continue;
                        }

                        // Frames per second of the file, found by dividing the expected count by
                        // the duration, both cut to whole numbers.
                        var perframe = (int)vb.totalVideoBufferCount / (int)vb.duration;

                        // The floor of 1 means the gap between pushes is never stretched above
                        // 1000 / limit milliseconds.
                        if (limitSpeed < 1)
                            limitSpeed = 1;

                        SafeBitmap safeBitmap = new SafeBitmap(vb.videoimage);

                        TimeSpan safespan = DateTime.Now.Subtract(beforescreenSend);

                        // A frame is pushed when at least (1000 / limit / limitSpeed − read time)
                        // ms have passed since the last push. With limit 20 and limitSpeed 2 that
                        // is 25 ms less the read time. Slow sources, at five or fewer frames per
                        // second after speed, are always pushed.
                        if (safespan.TotalMilliseconds - (int)((1000 / (defaultlimit) / limitSpeed) - vb.readtime) >= 0 || perframe * speed <= 5)
                        {
                            WebRTCSendVideo(safeBitmap, sessionID);

                            beforescreenSend = DateTime.Now;
                        }

                        safeBitmap.Dispose();

                        TimeSpan readSpan = DateTime.Now.Subtract(beforeSent);

                        // A start-of-file frame re-times the pacing. The very first file is timed
                        // from this frame alone, and later files also wait out frames the previous
                        // file expected but never delivered.
                        if (vb.startread == true)
                        {
                            // At the first file the pacing values are taken from this frame, and a
                            // speed report goes out when playback starts at a speed other than 1.
                            if (localfileduration == 0)
                            {
                                totalCount = vb.totalVideoBufferCount;
                                waittime = (int)vb.waittime;
                                localfileduration = vb.duration;

                                if (speed != 1 || speed != 1)
                                {
                                    speedMode = "2";

                                    SendSyncVideoProgressByRemote(vb.videoStartTime, "0", "2", "2", cw.cameraStatus);
                                    dataChannelSendTime = vb.videoStartTime;
                                }

                                // The wait is the frame interval over speed, less read and send
                                // time. For 40 ms at speed 2 with 5 ms read and 3 ms send, it
                                // sleeps 12 ms.
                                int wait = (int)((vb.waittime / speed) - vb.readtime) - (int)readSpan.TotalMilliseconds;

                                if (wait > 0)
                                {
                                    Thread.Sleep(wait);
                                    beforeSend = DateTime.Now;
                                }
                                else
                                {
                                    // When already behind, beforeSend is moved back by the
                                    // overrun, so the next frame's elapsed time includes it and
                                    // its wait is shorter.
                                    beforeSend = DateTime.Now.AddMilliseconds(wait);
                                }
                            }
                            else
                            {
                                // At speed other than 1, a progress report is sent at most once
                                // per second of recording time, and only if the session is still
                                // listed and connected.
                                if (speed != 1 && speed != 1
                                    && dataChannelSendTime.AddSeconds(1) <= vb.videoStartTime)
                                {
                                    speedMode = "2";

                                    if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID) &&
                                        MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                        SendSyncVideoProgressByRemote(vb.videoStartTime, "0", "2", "2", cw.cameraStatus);
                                    dataChannelSendTime = vb.videoStartTime;
                                }

                                TimeSpan waittimespan = DateTime.Now.Subtract(beforeSend);

                                // Adds the previous file's missing frames. For 250 expected and
                                // 240 sent at 40 ms and speed 1, that is 400 ms plus this frame's
                                // interval less its read time, before the time already spent is
                                // taken off.
                                var remaintime = (int)(vb.waittime / speed - vb.readtime + Math.Round(totalCount - framecount) * (waittime / speed));

                                var remesstime = remaintime - (int)waittimespan.TotalMilliseconds;

                                // When no frames were missing, the time since the last send is not
                                // taken off.
                                if (totalCount - framecount < 1)
                                    remesstime = remaintime;

                                if (remesstime > 0)
                                {
                                    Thread.Sleep(remesstime);
                                    beforeSend = DateTime.Now;
                                }
                                else
                                {
                                    beforeSend = DateTime.Now;
                                }

                                waittime = (int)vb.waittime;
                                localfileduration = vb.duration;
                                framecount = 0;
                                totalCount = vb.totalVideoBufferCount;
                            }
                        }
                        else
                        {
                            // Mid-file frames report their own recording time, the file start plus
                            // framecount intervals, at most once per recording second.
                            if (speed != 1 && speed != 1 &&
                                dataChannelSendTime.AddSeconds(1) <= vb.videoStartTime.AddMilliseconds(framecount * vb.waittime))
                            {
                                speedMode = "2";
                                if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID) &&
                                       MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                    SendSyncVideoProgressByRemote(vb.videoStartTime.AddMilliseconds(framecount * vb.waittime),
                                                                    "0", "2", "2", cw.cameraStatus);
                                dataChannelSendTime = vb.videoStartTime.AddMilliseconds(framecount * vb.waittime);
                            }

                            TimeSpan waittimespan = DateTime.Now.Subtract(beforeSend);

                            // Same wait rule as at file start; the overrun is carried forward
                            // through beforeSend below.
                            int wait = (int)((vb.waittime / speed) - vb.readtime) - (int)waittimespan.TotalMilliseconds;

                            if (wait > 0)
                            {
                                Thread.Sleep(wait);
                                beforeSend = DateTime.Now;
                            }
                            else
                                beforeSend = DateTime.Now.AddMilliseconds(wait);

                            totalCount = vb.totalVideoBufferCount;
                        }

                        // When speed returns to 1 after a faster or slower run, a single report
                        // with speedMode "1" restores normal-speed display.
                        if (speed == 1 || speed == 1)
                        {
                            if (speedMode == "2")
                            {
                                speedMode = "1";
                                if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID) &&
                                      MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                    SendSyncVideoProgressByRemote(vb.videoStartTime.AddMilliseconds(framecount * (vb.waittime)), "0", "2", "1", cw.cameraStatus);
                                dataChannelSendTime = vb.videoStartTime;
                            }
                        }

                        framecount++;
                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                }
            }

            // After the end of playback, viewStop cancels the remaining tasks and releases the
            // reader and queues.
            if (isend == true)
            {
                viewStop();
            }
        }

        /// <summary>
        /// Reads audio from the same reader vfr into audiobuffer, working out each chunk's play
        /// time from its size and the stream format.
        /// </summary>
        private void audioWorkThread(CancellationToken cancellationToken)
        {
            try
            {
                int framecount = 0;

                byte[] raw = null;

                while (!cancellationToken.IsCancellationRequested && !WellaNoSystem.Instance.IsShuttingDown)
                {
                    try
                    {
                        DateTime beforeRead = DateTime.Now;

                        raw = vfr.ReadAudioFrame();

                        if (raw != null)
                        {
                            AudioBuffer ab = new AudioBuffer();

                            // Milliseconds of sound in the chunk, worked out in integer
                            // arithmetic. For 4096 bytes at 44100 Hz, 16 bit and 2 channels
                            // (176400 bytes/s), it is 4096000 / 176400 = 23.
                            double waitTime = (raw.Length * 1000) / (vfr.SampleRate * vfr.BitsPerSample * vfr.Channels / 8);
                            localSampleRate = vfr.SampleRate;
                            localBitsPerSample = vfr.BitsPerSample;
                            localChannels = vfr.Channels;

                            // Marks the first chunk of a newly opened file, as the frame reader
                            // does, so the audio sender re-times at the file change.
                            if (isnewaudio == true)
                            {
                                ab.startread = true;
                                audioreadspeed = speed;
                                isnewaudio = false;
                            }

                            // Expected chunk count for the file: a 60 s file at 23 ms per chunk
                            // expects about 2609.
                            ab.totalAudioBufferCount = (Duration * 1000) / waitTime;

                            TimeSpan diffResult = DateTime.Now.Subtract(beforeRead);

                            var currentTime = Convert.ToInt32(diffResult.TotalMilliseconds);

                            audiochannel = vfr.Channels;

                            ab.audiobyte = raw;
                            ab.waittime = waitTime;
                            ab.readtime = diffResult.TotalMilliseconds;
                            ab.duration = Duration;

                            // With a seek into the first entry, the expected count covers only the
                            // part that remains.
                            if (seekTime > 0 && currentindex == 0)
                            {
                                ab.duration = Duration - seekTime;
                                ab.totalAudioBufferCount = (ab.duration * 1000) / waitTime;
                            }

                            audiobuffer.Enqueue(ab);

                            framecount++;

                            // Caps decoded audio at about 30 chunks ahead of sending.
                            while (audiobuffer.Count > 30)
                            {
                                Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                    ex.LogError();
            }
        }
        /// <summary>
        /// Paces queued audio with the same rules as videoSendWorkThread: a start-of-file chunk
        /// re-times and waits out missing chunks, and other chunks wait their length over speed.
        /// </summary>
        private void audioSendWorkThread(CancellationToken cancellationToken)
        {
            DateTime beforeSend = DateTime.Now;

            int count = 0;
            int waittime = 1;
            double totalCount = 1;
            while (!cancellationToken.IsCancellationRequested && !WellaNoSystem.Instance.IsShuttingDown)
            {
                if (paused == true)
                {
                    Thread.Sleep(200);
                    continue;
                }

                if (audiobuffer.Count == 0)
                {
                    Thread.Sleep(1);
                }
                else
                {
                    try
                    {
                        DateTime beforeSent = DateTime.Now;

                        AudioBuffer ab = null;

                        audiobuffer.TryDequeue(out ab);

                        // Sound is sent only at normal speed; at other speeds chunks are still
                        // dequeued and paced so the queue keeps draining in step with video.
                        if (speed == 1 || speed == 1)
                        {
                            sendAudio(ab.audiobyte, true, speed);
                        }

                        TimeSpan readSpan = DateTime.Now.Subtract(beforeSent);

                        // A start-of-file chunk re-times pacing against the file just opened; the
                        // first one since viewStop takes the initial branch.
                        if (ab.startread == true)
                        {
                            if (localaudiofileduration == 0)
                            {
                                totalCount = ab.totalAudioBufferCount;
                                waittime = (int)(ab.waittime);
                                localaudiofileduration = ab.duration;

                                int wait = (int)((ab.waittime / speed) - ab.readtime) - (int)readSpan.TotalMilliseconds;

                                if (wait > 0)
                                {
                                    Thread.Sleep(wait);
                                    beforeSend = DateTime.Now;
                                }
                                else
                                {
                                    beforeSend = DateTime.Now.AddMilliseconds(wait);
                                }
                            }
                            else
                            {
                                TimeSpan waittimespan = DateTime.Now.Subtract(beforeSend);
                                // Previous file's missing chunks times its chunk interval over
                                // speed, plus this chunk's interval less read time; for 10 missing
                                // 23 ms chunks at speed 1 that is 230 ms extra.
                                var remaintime = (int)((ab.waittime) / speed - ab.readtime + (totalCount - count) * (waittime / speed));

                                var remesstime = (int)remaintime - (int)waittimespan.TotalMilliseconds;
                                if (totalCount - count < 1)
                                {
                                    remesstime = remaintime;
                                }

                                if (remesstime > 0)
                                {
                                    Thread.Sleep(remesstime);
                                    beforeSend = DateTime.Now;
                                }
                                else
                                {
                                    beforeSend = DateTime.Now;
                                }
                                waittime = (int)ab.waittime;
                                localfileduration = ab.duration;
                                count = 0;
                                totalCount = ab.totalAudioBufferCount;
                            }
                        }
                        else
                        {
                            // Mid-file pacing: chunk length over speed, less read time and time
                            // since the last send, with any overrun carried forward through
                            // beforeSend.
                            TimeSpan waittimespan = DateTime.Now.Subtract(beforeSend);

                            int wait = (int)((ab.waittime / speed) - ab.readtime) - (int)waittimespan.TotalMilliseconds;

                            if (wait > 0)
                            {
                                Thread.Sleep(wait);
                                beforeSend = DateTime.Now;
                            }
                            else
                                beforeSend = DateTime.Now.AddMilliseconds(wait);

                            totalCount = ab.totalAudioBufferCount;
                        }

                        count++;
                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                }
            }
        }

        /// <summary>
        /// Sends cached pictures one at a time. Each picture stays up for the recording time until
        /// the next one, capped at one second and divided by speed. When the list runs out it hands
        /// over to live or reports the end.
        /// </summary>
        private void imageWorkThread(CancellationToken cancellationToken)
        {
            try
            {
                DateTime beforeSend = DateTime.MinValue;
                DateTime speedUpdate = DateTime.MinValue;

                while (!cancellationToken.IsCancellationRequested && !WellaNoSystem.Instance.IsShuttingDown)
                {
                    try
                    {
                        // When currentindex is past the end, the loop spins without sending until
                        // it is cancelled.
                        if (lstplay.Count - 1 >= currentindex)
                        {
                            DateTime beforeRead = DateTime.Now;
                            // A picture deleted since the list was made is not sent; playback goes on to the next.
                            if (File.Exists(lstplay[currentindex].path))
                            {
                                SafeBitmap safeBitmap = new SafeBitmap(new Bitmap(lstplay[currentindex].path));

                                WebRTCSendVideo(safeBitmap, sessionID);

                                // The first picture sent by this task run reports its time and the
                                // speed mode, and starts the timing chain in beforeSend.
                                if (beforeSend == DateTime.MinValue)
                                {
                                    speedMode = (speed == 1 || speed == 1) ? "1" : "2";
                                    SendSyncVideoProgressByRemote(lstplay[currentindex].playTime, "0", "2", speedMode, cw.cameraStatus);
                                    beforeSend = lstplay[currentindex].playTime;
                                }

                                safeBitmap.Dispose();
                            }

                            // After playNext, currentindex points at the next entry; a switch to
                            // video cancels this task's token and the loop stops at its next
                            // check.
                            playNext();

                            // The task ends here whichever way it hands over.
                            if (lstplay.Count == 0)
                            {
                                bool isCamconnected = cw.Camobject.detector.isconnected
                                                && !cw.Camobject.settings.IsStopCamera;

                                if (WellaNoSystem.Instance.EnableLiveViewing
                                && isCamconnected)
                                    ChangeToLive(DateTime.MaxValue);
                                else
                                {
                                    speedMode = (speed == 1 || speed == 1) ? "1" : "2";
                                    SendSyncVideoProgressByRemote(DateTime.Now, "2", "2", speedMode, cw.cameraStatus);
                                }

                                break;
                            }

                            TimeSpan diff = DateTime.Now.Subtract(beforeRead);

                            // The gap is the recording time between the picture just shown and the
                            // next one.
                            int waittime = (int)(lstplay[currentindex].playTime - beforeSend).TotalMilliseconds;

                            // A gap over one second is treated as a break in recording: at speed 1
                            // the new position is reported and the wait is cut to 1000 ms.
                            if (waittime > 1000) //load next image, need sync time
                            {
                                if (speed == 1 || speed == 1)
                                {
                                    if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID)
                                        && MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                        SendSyncVideoProgressByRemote(lstplay[currentindex].playTime, "0", "2", "2", cw.cameraStatus);
                                }
                                waittime = 1000;
                            }
                            else if (waittime <= 0)
                            {
                                waittime = 0;
                            }

                            // At speed other than 1, a speed-mode report is sent at most once per
                            // second of recording time, tracked by speedUpdate.
                            if (speed != 1 && speed != 1)
                            {
                                if (speedUpdate.AddSeconds(1) <= beforeSend)
                                {
                                    speedMode = "2";
                                    if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID)
                                        && MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                        SendSyncVideoProgressByRemote(lstplay[currentindex].playTime, "0", "2", "2", cw.cameraStatus);
                                    speedUpdate = lstplay[currentindex].playTime;
                                }
                            }
                            else
                            {
                                // On return to speed 1, a single report switches the viewer back
                                // to speedMode "1".
                                if (speedMode == "2")
                                {
                                    if (speed == 1 || speed == 1)
                                    {
                                        speedMode = "1";
                                        if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(sessionID)
                                          && MainForm.CurrentMainForm.webRTCServer.UserList[sessionID].isConnected)
                                            SendSyncVideoProgressByRemote(lstplay[currentindex].playTime, "0", "2", speedMode, cw.cameraStatus);
                                        speedUpdate = lstplay[currentindex].playTime;
                                    }
                                }
                            }

                            // A load longer than the wait leaves none.
                            Thread.Sleep(Math.Max(0, (int)((waittime / speed) - diff.TotalMilliseconds)));

                            // The next picture's time becomes the base for the following gap.
                            beforeSend = lstplay[currentindex].playTime;

                        }
                    }
                    catch (Exception ex)
                    {
                        (ex.ToString() + " image path=" + lstplay[currentindex].path).LogError();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        /// <summary>
        /// Replaces vfr with a new reader for the current entry and opens it on a separate task,
        /// waiting up to 30 seconds. The result is true only if the open finished without error
        /// within that time. The caller must still check IsOpen.
        /// </summary>
        private bool tryOpenMedia()
        {
            bool isopenSucceed = false;
            try
            {
                // The reader of the file played before is released first.
                if (vfr != null)
                    vfr.Dispose();
                vfr = new VideoFileReader();
                // getFileTime runs inside the task, so its progress report and play-time update
                // happen before the wait returns.
                Task t = new Task(() =>
                 {
                     try
                     {
                         ("lstplay count=" + lstplay.Count.ToString() + "; currentindex=" + currentindex.ToString()
                            + "; filename=" + lstplay[currentindex].path).LogInfo();

                         vfr.Open(lstplay[currentindex].path, true, 0, 0, true);

                         getFileTime();

                         if (vfr.IsOpen)
                         {
                             isnewvideo = true;
                             isnewaudio = true;

                             // Duration in whole seconds: 1500 frames at 25 fps gives 60 when the
                             // reader reports no duration, and a 60500 duration gives 60.
                             if (vfr.Duration <= 0)
                                 Duration = (int)(vfr.FrameCount / vfr.FrameRate);
                             else
                                 Duration = (int)(vfr.Duration) / 1000;
                         }
                         // Set even when IsOpen is false, as long as Open did not throw.
                         isopenSucceed = true;
                     }
                     catch (Exception ex)
                     {
                         ex.LogError();
                     }
                 });
                t.Start();
                // If the open takes longer than 30 s, the method returns false while the open task
                // keeps running.
                t.Wait(30000);
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
            // Returns false on a timeout or exception.
            return isopenSucceed;
        }

        /// <summary>
        /// Works out the recording start time from the file name, reports it when playback starts
        /// or after a gap between files, and updates the remote play time.
        /// </summary>
        private void getFileTime()
        {
            try
            {
                // Back at the first entry, the gap check is reset so the next file is reported
                // unconditionally.
                if (currentindex == 0)
                    fileendtime = DateTime.MinValue;

                ("getFileTime(); lstplay count=" + lstplay.Count.ToString() + "; currentindex"
                    + currentindex.ToString()).LogInfo();

                FileInfo fi = new FileInfo(lstplay[currentindex].path);

                if (!(fi.Name.Contains("_no")))
                {
                    // The time is read from the last two underscore-separated parts: a name ending
                    // _<yyyy-MM-dd>_<HH-mm-ss>.<ext> gives that date and time. Names containing
                    // "_no" are skipped.
                    string[] subs = fi.Name.Split('_');

                    var second = subs[subs.Length - 1].Split('.')[0];

                    // A name that does not match the format throws here; the error message is
                    // logged and no report is sent.
                    DateTime changetime = DateTime.ParseExact(subs[subs.Length - 2] + " " +
                                    second, "yyyy-MM-dd HH-mm-ss",
                                  System.Globalization.CultureInfo.CurrentCulture);

                    if (currentindex == 0 && seekTime > 0)
                    {
                        changetime = changetime.AddSeconds(seekTime);
                    }

                    // The first file after a reset is always reported.
                    if (fileendtime == DateTime.MinValue)
                    {
                        fileendtime = fi.LastWriteTime;
                        SendSyncVideoProgressByRemote(changetime, "0", "2", "1", cw.cameraStatus);
                    }
                    else
                    {
                        // A later file is reported only when it starts more than one second after
                        // the previous file's last write, or when it follows a seeked first entry.
                        if (changetime > fileendtime.AddSeconds(1)
                            || (currentindex == 1 && seekTime > 0))
                            SendSyncVideoProgressByRemote(changetime, "0", "2", "1", cw.cameraStatus);

                        fileendtime = fi.LastWriteTime;
                    }

                    // The remote play time is passed as a universal-time string.
                    MainForm.CurrentMainForm.UpdateRemotePlayTime(sessionID, changetime.ToUniversalTime().ToString(), true);
                }
            }
            catch (Exception ex)
            {
                ex.Message.LogError();
            }
        }

        /// <summary>
        /// Ends the current worker set: it cancels the token, releases the reader and empties both
        /// queues. It does nothing if no worker set was ever started.
        /// </summary>
        public void viewStop()
        {
            try
            {
                "Start to close local webrtc.".LogInfo();
                // The reader is only touched when a worker set has been started, since only then
                // is the token source set.
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();

                    if (vfr != null)
                    {
                        vfr.Close();
                        vfr.Dispose();
                    }

                    ClearVideoQueue(this.videobuffer);
                    ClearAudioQueue(this.audiobuffer);

                    // Resetting these makes the next start-of-file buffer take the initial pacing
                    // branch again.
                    localfileduration = 0;
                    localaudiofileduration = 0;
                    "End to close local webrtc.".LogInfo();
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        public void Close()
        {
            viewStop();
        }

        /// <summary>
        /// Drains the queue and drops each frame's bitmap reference; any error is ignored.
        /// </summary>
        public void ClearVideoQueue(ConcurrentQueue<VideoBuffer> videoBuffers)
        {
            try
            {
                if (videoBuffers != null)
                {
                    while (videoBuffers.Count > 0)
                    {
                        VideoBuffer vb;
                        videoBuffers.TryDequeue(out vb);
                        if (vb != null)
                            vb.videoimage = null;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Drains the queue and drops each chunk's byte array; any error is ignored.
        /// </summary>
        public void ClearAudioQueue(ConcurrentQueue<AudioBuffer> audioBuffers)
        {
            try
            {
                if (audioBuffers != null)
                {
                    while (audioBuffers.Count > 0)
                    {
                        AudioBuffer ab;
                        audioBuffers.TryDequeue(out ab);
                        if (ab != null)
                            ab.audiobyte = null;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves to the next entry. When the list runs out it searches again from the last file's
        /// write time and starts at index 0. When the media kind changes it stops the current
        /// worker set and starts the other.
        /// </summary>
        public void playNext()
        {
            currentindex++;

            // The new search picks up files written after the last entry, so playback can follow a
            // recording that is still growing.
            if (currentindex >= lstplay.Count)
            {
                currentindex = 0;

                ("playNext(); lstplay count=" + lstplay.Count.ToString()).LogInfo();

                // Uses the last entry of the old list, before getWebRTCFiles replaces it.
                FileInfo fi = new FileInfo(lstplay[lstplay.Count - 1].path);

                getWebRTCFiles(fi.LastWriteTime);

                ("playNext(); end search; lstplay count=" + lstplay.Count.ToString()).LogInfo();
            }

            // An empty list is left for the caller to treat as the end of playback.
            if (lstplay.Count > 0)
            {
                // Video to picture: stops the video tasks, which include the calling reader, and
                // starts the picture task.
                if (isLastVideoFile == true && isVideoFile() == false)
                {
                    isLastVideoFile = isVideoFile();
                    viewStop();
                    startImageSendThread();
                }

                // Picture to video: the seek offset is cleared so the new file plays from its
                // start.
                if (isLastVideoFile == false && isVideoFile() == true)
                {
                    isLastVideoFile = isVideoFile();
                    viewStop();
                    seekTime = 0;
                    startVideoSendThread();
                }
            }
        }

        /// <summary>
        /// Pushes one bitmap to the session as an I420 frame. If the session is gone, lacks a
        /// WebRtc object, or is cancelled and disconnected, playback is stopped. Frames are dropped
        /// while playback or streaming is paused.
        /// </summary>
        public unsafe void WebRTCSendVideo(SafeBitmap safeBitmap, string remoteID)
        {
            if (paused == true)
                return;

            WebRtcSession rtcsession = null;

            // A missing session or one with no WebRtc ends playback through viewStop.
            if (!MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID) ||
                    MainForm.CurrentMainForm.webRTCServer.UserList[remoteID].WebRtc == null)
            {
                viewStop();
                return;
            }
            else
                rtcsession = MainForm.CurrentMainForm.webRTCServer.UserList[remoteID];

            // Playback stops only when the session is both cancelled and disconnected; one
            // condition alone does not stop it.
            if (rtcsession.Cancel.Token.IsCancellationRequested == true && rtcsession.isConnected == false)
            {
                viewStop();
                return;
            }

            // While the session pauses streaming, frames are dropped but playback keeps its
            // timing.
            if (rtcsession.IsStreamingPaused == true)
                return;

            safeBitmap.LockandExecute(() =>
            {
                var image = safeBitmap.Bitmap;
                IntPtr ptr = IntPtr.Zero;
                if (image.Width == 1366)
                {
                    //1366 resolution, white screen
                    image = (Bitmap)ImageUtil.ImageResize(image, 1368, image.Height);
                }

                // Locking as 24-bit RGB gives the byte layout that EncodeRGB24to420 reads from
                // Scan0.
                var data = image.LockBits(
                          new Rectangle(0, 0, image.Width, image.Height),
                          ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                try
                {
                    ptr = data.Scan0;
                    // The I420 buffer is sized to the image, which may be the resized width from
                    // above.
                    var i420data = rtcsession.WebRtc.
                                       VideoCapturerI420Buffer((uint)image.Width, (uint)image.Height);

                    // A zero buffer pointer skips conversion, but PushFrame below still runs.
                    if ((ulong)i420data != 0)
                    {
                        MainForm.CurrentMainForm.webRTCServer.yuvEncoder.
                            EncodeRGB24to420(i420data, (uint)image.Width, (uint)image.Height, (byte*)ptr);
                    }
                    rtcsession.WebRtc.PushFrame();
                }
                catch (Exception ex)
                {
                    ex.LogError();
                }
                finally
                {
                    // Unlocking in finally keeps the bitmap usable even when encoding or pushing
                    // throws.
                    image.UnlockBits(data);
                }
            });

        }

        private object objLock = new object();

        /// <summary>
        /// Live audio frames wait here for the WebRTCSendAudio thread, separate from the file
        /// playback queues.
        /// </summary>
        ConcurrentQueue<AudioAction> _audioRTCBuffer = new ConcurrentQueue<AudioAction>();
        /// <summary>
        /// Together with objLock, it keeps at most one WebRTCSendAudio thread running per instance.
        /// </summary>
        bool isRunning;

        /// <summary>
        /// Queues a live audio frame for sending; frames that arrive while paused are dropped.
        /// </summary>
        public void WebRTCAudioNewFrame(AudioAction audio)
        {
            try
            {
                if (paused == true)
                    return;

                _audioRTCBuffer.Enqueue(audio);
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        /// <summary>
        /// Starts the live audio thread once, using a check, then a lock, then a second check. It
        /// clears Stop first, so calling it after StopWebRTCSender but before the old thread exits
        /// keeps that thread running.
        /// </summary>
        public void StartWebRTCSender()
        {
            Stop = false;
            if (!isRunning)
            {
                lock (objLock)
                {
                    if (!isRunning)
                    {
                        Thread t = new Thread(WebRTCSendAudio);
                        t.Start();
                        isRunning = true;
                        Stop = false;
                    }
                }
            }
        }

        /// <summary>
        /// Drains the live audio queue until Stop is set, sending each decoded frame as non-local
        /// audio at speed 1; frames with no decoded data are skipped.
        /// </summary>
        public void WebRTCSendAudio()
        {
            while (!Stop)
            {
                if (_audioRTCBuffer.Count == 0)
                {
                    Thread.Sleep(1);
                }
                else
                {
                    try
                    {
                        AudioAction audio;
                        _audioRTCBuffer.TryDequeue(out audio);

                        if (audio.Decoded != null)
                        {
                            sendAudio(audio.Decoded, false, 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                }
            }
            // Cleared on exit so a later StartWebRTCSender starts a new thread.
            isRunning = false;
        }

        /// <summary>
        /// Cuts audio into 10 ms chunks and pushes each one to every connected, unpaused session of
        /// this camera whose islocalview matches. Bytes that do not fill a whole chunk are held for
        /// the next call.
        /// </summary>
        unsafe void sendAudio(byte[] audiodata, bool islocalview = false, double speed = 1)
        {
            // Format defaults are 16 bit, mono, 8000 Hz. The live audio source, then the
            // on-the-fly recording format, override them in that order, and local playback uses
            // the file's format instead.
            int bitPerSample = 16, numChannels = 1, SampleRate = 8000;
            if (cw.VolumeControl != null && islocalview == false && cw.VolumeControl.AudioSource != null
                && cw.VolumeControl.AudioSource.RecordingFormat != null)
            {
                //16bit  1channel 8k
                bitPerSample = cw.VolumeControl.AudioSource.RecordingFormat.BitsPerSample;
                numChannels = cw.VolumeControl.AudioSource.RecordingFormat.Channels;
                SampleRate = cw.VolumeControl.AudioSource.RecordingFormat.SampleRate;
            }

            if (cw.RecordingOnFly != null && islocalview == false)
            {
                bitPerSample = cw.RecordingOnFly.WaveFormat.BitsPerSample;
                numChannels = cw.RecordingOnFly.WaveFormat.Channels;
                SampleRate = cw.RecordingOnFly.WaveFormat.SampleRate;
            }

            if (islocalview == true)
            {
                SampleRate = localSampleRate;
                bitPerSample = localBitsPerSample;
                numChannels = localChannels;
            }

            // Bytes per sample frame: 16 bit stereo gives 4.
            int bytesPerBuffer = bitPerSample / 8 * numChannels;

            // Samples in 10 ms: 8000 Hz gives 80, so a 16-bit mono chunk is 160 bytes.
            int sizePerBuffer = SampleRate / 100;

            byte[] reader;

            // Leftover bytes from the previous call go in front, so chunk boundaries stay
            // continuous across calls.
            if (RTCByte == null)
                reader = audiodata;
            else
            {
                reader = new byte[RTCByte.Length + audiodata.Length];
                RTCByte.CopyTo(reader, 0);
                audiodata.CopyTo(reader, RTCByte.Length);
            }

            // Count of whole chunks: 500 bytes at 160 bytes per chunk gives 3.
            int remain = (int)(Math.Floor((double)(reader.Length / (sizePerBuffer * bytesPerBuffer))));

            byte[] workinginfo;

            // In that case the first 480 bytes are sent and the last 20 are kept in RTCByte.
            if (reader.Length % (sizePerBuffer * bytesPerBuffer) != 0)
            {
                RTCByte = reader.Skip(sizePerBuffer * bytesPerBuffer * remain).Take(reader.Length % (sizePerBuffer * bytesPerBuffer)).ToArray();
                workinginfo = reader.Skip(0).Take(sizePerBuffer * bytesPerBuffer * remain).ToArray();
            }
            else
            {
                workinginfo = reader;
                RTCByte = null;
            }

            // The array is pinned so chunk pointers can be handed to PushAudioFrame.
            fixed (byte* ptr_ = workinginfo)
            {
                int count = 0;
                while (count < workinginfo.Length)
                {
                    foreach (var userlist in MainForm.CurrentMainForm.webRTCServer.UserList)
                    {
                        // Sessions are matched by camera id and by islocalview, so local playback
                        // audio and live audio go to separate viewers.
                        if (userlist.Value.srcCameraID == cw.Camobject.id.ToString()
                            && !userlist.Value.Cancel.IsCancellationRequested
                             && userlist.Value.isConnected
                            && !userlist.Value.IsStreamingPaused
                            && userlist.Value.islocalview == islocalview)
                            userlist.Value.WebRtc.PushAudioFrame(ptr_ + count, bitPerSample * numChannels, SampleRate, numChannels, sizePerBuffer);
                    }
                    // The step is one chunk times speed; the callers here pass 1, so every chunk
                    // is sent.
                    count = count + (int)(sizePerBuffer * bytesPerBuffer * speed);
                }
            }
        }

        /// <summary>
        /// Read by WebRTCSendAudio on its own thread to leave its loop.
        /// </summary>
        bool Stop = false;

        /// <summary>
        /// Drops queued live audio and signals the live audio thread to finish after its current
        /// pass.
        /// </summary>
        public void StopWebRTCSender()
        {
            if (_audioRTCBuffer.Count > 0)
                _audioRTCBuffer.ClearQueue(); //When stop ,clear the releated camera queue

            Stop = true;
        }

        /// <summary>
        /// Stops both senders at their next check without cancelling tasks or clearing queues.
        /// </summary>
        public void Pause()
        {
            paused = true;
        }

        /// <summary>
        /// Lets the senders carry on from the frames still queued.
        /// </summary>
        public void Resume()
        {
            paused = false;
        }
    }
}
