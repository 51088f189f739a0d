/*
 * Records a camera window's frames into MP4 files via the AForge FFMPEG VideoFileWriter, or into
 * single JPEG snapshots in record mode, and then registers finished files in the window's FileList
 * and FTP queue. CameraNewFrame and AudioNewFrame feed two concurrent queues that are trimmed of
 * entries older than MainForm.BUFFERSECONDS, so a new file starts with buffered pre-roll.
 * doAutoRecording decides when to start or stop. StartSaving launches a background task running
 * VideoRecord, which opens a writer and runs parallel audio and video drain tasks until StopSaving
 * sets IsStopWrite; it then writes a thumbnail, copies the raw "_no.mp4" file to its final name
 * and hands it to the upload logic. Writer open and close are serialized through
 * Program.WriterMutex, and the writes of one file are serialized by locking the writer.
 */
using AForge.Video.FFMPEG;
using SecCamSystem.Controls;
using TALRORO.Common;
using TALRORO.Common.Util;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Each instance serves one camera window in one role. isLocalRecorder selects whether frame
    /// rate, size, profile and frequency come from Camobject.localRecorder or Camobject.recorder,
    /// adds a "_local" suffix to file names, and changes the stop and upload rules.
    /// </summary>
    public class Recorder
    {
        /// <summary>
        /// Extension of the final file. VideoRecord writes folderDate + "_no.mp4", then copies it
        /// to folderDate + this extension.
        /// </summary>
        private const string CODECEXTENSION = ".mp4";

        //max record duration, in seconds
        public static double MaxRecordtime = StringUtil.StrToDouble(DictUtil.GetValue("RecordTime"), 120);

        /// <summary>
        /// The "RecordSize" setting is multiplied by 1024 * 1024, so the default of 2 gives
        /// 2,097,152. doAutoRecording stops a non-local recording once recordedsize passes five
        /// times this value. Both static limits are read from settings once, when the class is
        /// first used.
        /// </summary>
        public static long MaxRecordSize = StringUtil.StrToLong(DictUtil.GetValue("RecordSize"), 2) * 1024 * 1024;

        /// <summary>
        /// This is the only signal that ends a recording. It starts as true, VideoRecord and
        /// ImageRecord set it to false, and StopSaving sets it back to true. Both drain loops in
        /// VideoRecord, and writeAudio, exit as soon as it is true.
        /// </summary>
        public bool IsStopWrite = true;
        /// <summary>
        /// Path of the raw file being written. openWriter opens it, and VideoRecord copies it to
        /// the final name and then deletes it.
        /// </summary>
        public string videoPath = "";
        /// <summary>
        /// Full JPEG path built by ImageRecord, with backslash separators.
        /// </summary>
        private string imagePath = "";

        private CameraWindow cameraWindow;
        private bool isLocalRecorder;

        /// <summary>
        /// Frames with their capture timestamps. CameraNewFrame enqueues them and VideoRecord's
        /// encode task dequeues them. Each FrameAction holds its own bitmap and is disposed by
        /// whoever removes it.
        /// </summary>
        private ConcurrentQueue<FrameAction> _videoWriterBuffer = new ConcurrentQueue<FrameAction>();
        /// <summary>
        /// Decoded audio blocks. AudioNewFrame enqueues them and writeAudio drains them while a
        /// video is being written.
        /// </summary>
        private ConcurrentQueue<AudioAction> _audioWriterBuffer = new ConcurrentQueue<AudioAction>();

        /// <summary>
        /// Earliest time the next frame is accepted outside record mode. Each accepted frame moves
        /// it forward by one frame interval.
        /// </summary>
        private DateTime nextframeTime = DateTime.Now;

        /// <summary>
        /// Timestamp of the first frame in the current file, or MinValue while no frame has been
        /// written yet. writeVideoFrame measures every frame offset from it. The save methods store
        /// it as CreatedDateTicks.
        /// </summary>
        private DateTime firstFrameTime = DateTime.MinValue;
        private DateTime lastrecordTime = DateTime.MinValue;

        private DateTime lastFailedWriteTime = DateTime.Now;

        /// <summary>
        /// Settings source chosen in the constructor from the recorder role.
        /// </summary>
        private objectsCameraRecorder cameraRecorder;

        public CameraWindow CameraControl;

        /// <summary>
        /// Set to true by StartSaving whenever recording is disabled, which makes checkNeedUpload
        /// register the next saved video unconditionally. VideoRecord clears it after saving a
        /// file.
        /// </summary>
        private bool isFirstRecord;
        /// <summary>
        /// The IsEnableRecord value seen by the previous StartSaving call.
        /// </summary>
        private bool oldLocalRecord;

        /// <summary>
        /// True while VideoRecord runs, and also set by StartSaving when it finds the previous task
        /// still running. doAutoRecording uses it to choose between its stop checks and its start
        /// checks.
        /// </summary>
        private bool isRecording;

        /// <summary>
        /// Timestamp of the oldest buffered frame when writing began, or the current time if the
        /// buffer was empty. The buffered pre-roll therefore counts toward the time limits in
        /// doAutoRecording and StopSaving.
        /// </summary>
        private DateTime _recordingStartTime;
        private long recordedsize;
        /// <summary>
        /// Task running VideoRecord. StartSaving does not launch another one while this task
        /// reports Running.
        /// </summary>
        private Task _recordingTask;
        /// <summary>
        /// Time of the last snapshot. In record mode, doAutoRecording waits
        /// cameraRecorder.frequency milliseconds from this time before taking another.
        /// </summary>
        private DateTime lastRecordTime;

        public Recorder(CameraWindow cw, bool islocalRecorder)
        {
            cameraWindow = cw;
            isLocalRecorder = islocalRecorder;
            cameraRecorder = islocalRecorder ? cameraWindow.Camobject.localRecorder : cameraWindow.Camobject.recorder;
        }

        public bool IsRecording
        {
            get { return isRecording; }
        }

        /// <summary>
        /// Empties both queues, for example before a new session, so that stale pre-roll is not
        /// written into the next file.
        /// </summary>
        public void ClearBuffer()
        {
            _videoWriterBuffer.ClearQueue();
            _audioWriterBuffer.ClearQueue();
        }

        /// <summary>
        /// Takes ownership of safeBitmap and disposes it on every path: on the early return for
        /// rate-limited frames, and at the end after the try/catch. Only a clone is queued, so the
        /// queued frame outlives the caller's bitmap. The original frame is also passed to
        /// cameraWindow.Writerlive when that writer is open.
        /// </summary>
        public void CameraNewFrame(SafeBitmap safeBitmap)
        {
            try
            {
                if (!cameraWindow.Camobject.detector.recordmode)
                {
                    // Frame interval in milliseconds. At 10 fps it is 100 ms.
                    double frameSpan = 1000d / cameraRecorder.framerate;
                    // A frame that arrives before its slot is dropped without being queued.
                    if (DateTime.Now < nextframeTime)
                    {
                        if (DateTimeUtil.TotalSceondMoreThan(2, nextframeTime))
                            nextframeTime = DateTime.Now;


                        safeBitmap.Dispose();
                        return; //if frame time is earlier than the last frame, the frame will be discard
                    }

                    // The next slot is counted from the previous slot, not from now, so the
                    // average rate stays at the configured framerate. At 10 fps with frames
                    // arriving every 30 ms, the frames at 0, 120, 210 and 300 ms are accepted and
                    // the others are dropped.
                    nextframeTime = nextframeTime.AddMilliseconds(frameSpan);

                    int imgWidth = cameraRecorder.recordWidth;
                    int imgHeight = cameraRecorder.recordHeight;
                    if (imgWidth == 0 || imgHeight == 0)
                        VMData.GetVideoSize(cameraRecorder.profile, out imgWidth, out imgHeight);

                    // Old frames are trimmed before the enqueue, so the buffer holds about
                    // BUFFERSECONDS of frames until a recording starts consuming it.
                    DiscardVideoFrames();

                    _videoWriterBuffer.Enqueue(new FrameAction(safeBitmap.Clone(), DateTime.Now));
                }
                else
                {
                    // In record mode every frame is queued without rate limiting. ImageRecord only
                    // needs the buffer to be non-empty, and takes its picture from paintFrame.
                    DiscardVideoFrames();

                    _videoWriterBuffer.Enqueue(new FrameAction(safeBitmap.Clone(), DateTime.Now));
                }
                // The live writer is fed under the bitmap's lock. A live writer that exists but is
                // no longer open is closed and detached here.
                if (cameraWindow.Writerlive != null && cameraWindow.Writerlive.IsOpen)
                {
                    safeBitmap.LockandExecute(()=>
                    {
                        cameraWindow.Writerlive.WriteVideoFrame(safeBitmap.Bitmap);

                    });
                    // In C#, fixed over a zero-length array yields a null pointer, so WriteAudio
                    // receives a null pointer with length 0 after each frame that is written
                    // without audio.
                    if (cameraWindow.VolumeControl == null || cameraWindow.VolumeControl.AudioSource == null || !cameraWindow.Camobject.settings.RecordAudio)
                    {
                        int framelength = 0;
                        unsafe
                        {
                            fixed (byte* pByte = new byte[framelength])
                            {
                                cameraWindow.Writerlive.WriteAudio(pByte, framelength);//empty audio data
                            }
                        }
                    }
                }
                else if (cameraWindow.Writerlive != null)
                {
                    cameraWindow.Writerlive.Close();
                    cameraWindow.Writerlive = null;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex, 300, ref lastLogRecordTime);
            }
            // This also runs after a logged exception, so the caller's bitmap is released in every
            // case.
            safeBitmap.Dispose();
        }

        /// <summary>
        /// Passed by reference to LogUtil.LogError together with 300 by the catch in
        /// CameraNewFrame.
        /// </summary>
        private DateTime lastLogRecordTime;
        /// <summary>
        /// Audio is queued only outside record mode. In record mode the block is neither queued nor
        /// disposed here.
        /// </summary>
        public void AudioNewFrame(AudioAction audio)
        {
            if (!cameraWindow.Camobject.detector.recordmode)
            {
                DiscardAudioFrames(_audioWriterBuffer);

                _audioWriterBuffer.Enqueue(audio);
            }
        }


        /// <summary>
        /// Does nothing while the queue holds five or fewer entries. Otherwise it removes and
        /// disposes entries from the head while the head is older than BUFFERSECONDS, so it relies
        /// on the queue being ordered by time.
        /// </summary>
        private void DiscardAudioFrames(ConcurrentQueue<AudioAction> _audioBuffer)
        {
            if (_audioBuffer.Count <= 5)
                return;

            for (int i = 0; i < _audioBuffer.Count; i++)
            {
                AudioAction action = null;

                _audioBuffer.TryPeek(out action);

                if (action == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, action.TimeStamp))
                    break;

                _audioBuffer.TryDequeue(out action);

                action.Dispose();//(for gc)
            }

        }

        /// <summary>
        /// Does nothing while five or fewer frames are queued. The first loop peeks the same head
        /// on every pass, so tocount ends up as 0 when the head is recent and as the queue length
        /// when the head is stale. The second loop then dequeues and disposes head frames until it
        /// meets one within BUFFERSECONDS or has removed tocount frames. It re-checks each head
        /// because the encode task may dequeue at the same time.
        /// </summary>
        private void DiscardVideoFrames()
        {

            if (_videoWriterBuffer.Count <= 5)
                return;

            int tocount = 0;
            for (int i = 0; i < _videoWriterBuffer.Count; i++)
            {
                FrameAction action = null;

                _videoWriterBuffer.TryPeek(out action);

                if (action == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, action.Timestamp))
                    break;
                tocount++; 
            }


            for (int i = 0; i < tocount; i++)
            {
                FrameAction action = null;
                _videoWriterBuffer.TryPeek(out action);
                if (action == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, action.Timestamp))
                    break;
                
                if (_videoWriterBuffer.TryDequeue(out action) && action != null)
                    action.Dispose();//(for gc)
            }

        }

        /// <summary>
        /// Does nothing unless detector.num1, detector.num2, detector.videototalcount or the
        /// window's FileList count is above zero. While a recording runs, it only checks the stop
        /// conditions. Otherwise it decides between starting a video and taking a snapshot.
        /// </summary>
        public void doAutoRecording()
        {

            if (cameraWindow.Camobject.detector.num1 > 0 || cameraWindow.Camobject.detector.num2 > 0 || cameraWindow.FileList.Count > 0 || cameraWindow.Camobject.detector.videototalcount > 0)
            {
                if (isRecording)
                {

                    // With the default RecordSize of 2, the threshold is 10,485,760.
                    bool stopSave_large = recordedsize > MaxRecordSize * 5;

                    // Both roles read the limit from Camobject.recorder, not from cameraRecorder.
                    bool stopSave_time = DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.recorder.MaxRecordtime, _recordingStartTime);
                    // The time stop needs both checks to hold. With a limit of 120, the recording
                    // stops only after 120 s of wall time since _recordingStartTime, and once the
                    // last written frame lies at least 120 s after the first.
                    bool stopSave_time1 = this.videoSeconds >= cameraWindow.Camobject.recorder.MaxRecordtime;

                    //local recording
                    if (isLocalRecorder)
                    {
                        // For the local recorder the size limit is ignored, and the wall-clock
                        // limit is extended by BUFFERSECONDS. The check on written video length is
                        // unchanged.
                        stopSave_large = false;
                        stopSave_time = DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.recorder.MaxRecordtime + MainForm.BUFFERSECONDS, _recordingStartTime);
                    }

                    bool needStopSave = stopSave_large || (stopSave_time && stopSave_time1);

                    // Disabling recording on the window also ends a recording in progress.
                    if (!cameraWindow.IsEnableRecord || needStopSave)
                    {
                        StopSaving();
                        // A limit of exactly 5 seconds lasts for one recording only: after the
                        // stop it is replaced by the "RecordTime" setting, with a default of 60.
                        if (cameraWindow.Camobject.recorder.MaxRecordtime == 5)
                        {
                            cameraWindow.Camobject.recorder.MaxRecordtime = StringUtil.StrToInt(DictUtil.GetValue("RecordTime"), 60);
                        }
                    }
                }
                else if (cameraWindow.Camera != null && cameraWindow.Camobject != null)
                {

                    if (!cameraWindow.Camobject.detector.recordmode)
                    {

                        // An uploadfrequency above 60 seconds is the merge mode that
                        // checkNeedUpload also tests. For an RTSP source with
                        // IsEnableRTSPLocalRecord set, a new file starts only once uploadfrequency
                        // seconds have passed since lastUploadTime. Any other source starts
                        // immediately.
                        if (cameraWindow.Camobject.detector.uploadfrequency > 60)
                        {
                            if (cameraWindow.Camobject.settings.IsEnableRTSPLocalRecord && cameraWindow.Camobject.settings.videosourcestring.StartsWith("rtsp://", StringComparison.OrdinalIgnoreCase))
                            {
                                if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime))
                                {
                                    StartSaving();
                                }
                            }
                            else
                            {
                                StartSaving();
                            }
                        }
                        else
                        {
                            //motion recording
                            if (cameraWindow.Camobject.detector.recordwithoutmotion || !cameraWindow.Camobject.detector.recordondetect)
                            {
                                StartSaving();
                            }
                            else
                            {
                                if (cameraWindow.Camobject.settings.IsEnableRTSPLocalRecord && cameraWindow.Camobject.settings.videosourcestring.StartsWith("rtsp://", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (cameraWindow.Camera.MotionDetected || cameraWindow.AudioMotion)
                                    {
                                        StartSaving();
                                    }
                                }
                                else
                                {
                                    StartSaving();
                                }
                            }
                        }
                    }
                    else if (DateTimeUtil.TotalMillSceondsMoreThan(cameraRecorder.frequency, lastRecordTime))
                    {
                        if (cameraWindow.IsEnableRecord)
                        {
                            ImageRecord();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when it has launched a new recording task. Every refusal, and any
        /// exception, returns false.
        /// </summary>
        public bool StartSaving()
        {
            try
            {

                // On the first call after IsEnableRecord turns from true to false, this branch
                // only updates the flags. It skips the isRecording, enabled and disk-space checks
                // of the else branch and continues to the connection and task checks.
                if (oldLocalRecord && !cameraWindow.IsEnableRecord)
                {
                    oldLocalRecord = cameraWindow.IsEnableRecord;
                    if (!cameraWindow.IsEnableRecord)
                    {
                        isFirstRecord = !cameraWindow.IsEnableRecord; //Next time the recording will be set to enabled, so need true here when record disabled
                    }
                }
                else
                {

                    oldLocalRecord = cameraWindow.IsEnableRecord;
                    if (!cameraWindow.IsEnableRecord)
                    {
                        isFirstRecord = !cameraWindow.IsEnableRecord; //Next time the recording will be set to enabled, so need true here when record disabled
                    }

                    // Refuses to start when a recording is already marked, when recording is
                    // disabled, or when MainForm.StopRecNotEnoughSpace holds a message.
                    if (isRecording || !cameraWindow.IsEnableRecord || !String.IsNullOrEmpty(MainForm.StopRecNotEnoughSpace))
                        return false;
                }

                if (cameraWindow.Camera == null || !cameraWindow.Camera.IsConnected)
                    return false;

                // The previous VideoRecord task is still finishing, so isRecording is set and no
                // new task is started. Only a later call, after that task ends, can start the next
                // file.
                if (_recordingTask != null && _recordingTask.Status == TaskStatus.Running)
                {
                    isRecording = true;
                    return false;//need wait task compelte
                }

                // A non-empty result means the cache folder could not be found or created. It is
                // also published on MainForm.
                MainForm.StopRecCacheFolderNotExist = MainForm.FindAndCreateFolder(cameraWindow.VideoCacheFolder);
                if (MainForm.StopRecCacheFolderNotExist != "")
                    return false;


                recordedsize = 0;

                // The name is set only once per thread because a thread's Name can be assigned
                // only once in .NET Framework, and pool threads are reused across recordings.
                _recordingTask = Task.Factory.StartNew(() =>
                {
                    lastrecordTime = DateTime.Now;
                    if (Thread.CurrentThread.Name == null)
                        Thread.CurrentThread.Name = "Recording Thread (" + cameraWindow.Camobject.name + " isNormalRecorder=)" + (!isLocalRecorder).ToString();
                    VideoRecord();
                });

                return true;

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;

            }


        }


        /// <summary>
        /// Saves one JPEG of the window's paintFrame, resized to the record size (or to the profile
        /// size when none is set). The file is named by capture time with an optional Alarm_ or
        /// Periodical_ prefix, stored under ImageCacheFolder\yyyy-MM-dd\HH\, and then registered
        /// through saveAndUploadNewRecordImage. It needs a non-empty frame buffer and a paintFrame.
        /// </summary>
        private void ImageRecord()
        {

            IsStopWrite = false;
            string previewImage = "";
            try
            {

                // istest is never changed, so registration below depends only on IsDeleted.
                bool istest = false;
                string folderRoot = cameraWindow.ImageCacheFolder;

                if (_videoWriterBuffer == null || _videoWriterBuffer.Count==0)
                {
                    return; //no video buffer
                }

                if (cameraWindow.paintFrame == null)
                {
                    return; //if video resource issue
                }

                
                DateTime serverNow = DateTime.Now;

                // The capture time doubles as firstFrameTime, which saveAndUploadNewRecordImage
                // stores as CreatedDateTicks.
                firstFrameTime = serverNow;

                // The millisecond part gives two snapshots taken within the same second different
                // names.
                string fullname = serverNow.ToString("yyyy-MM-dd_HH-mm-ss.fff");
                string hourfolder = serverNow.ToString("HH");

                #region file name filter

                // Alarm_ marks a snapshot taken while motion is detected. Periodical_ marks a
                // snapshot taken under motion-triggered recording when more than one hour has
                // passed since both the last video motion and the last audio motion.
                if (cameraWindow.Camera.MotionDetected)
                    fullname = "Alarm_" + fullname;
                else if (cameraWindow.Camobject.detector.recordondetect)
                {
                    TimeSpan ts = System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastMotionDetectedTime);
                    if (ts.TotalHours > 1)
                    {
                        ts = System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastAudioMotiontime);
                        if (ts.TotalHours > 1)
                        {
                            fullname = "Periodical_" + fullname;
                        }
                    }
                }


                #endregion

                // Both motion times are reset at every capture. Without real motion, a Periodical_
                // name therefore appears at most once an hour, and every capture restarts that
                // hour.
                cameraWindow.Camobject.detector.LastMotionDetectedTime = System.DateTime.Now;
                cameraWindow.Camobject.detector.LastAudioMotiontime = System.DateTime.Now;

                string folderDate = serverNow.ToString("yyyy-MM-dd") + "\\" + hourfolder + "\\" + fullname;
                imagePath = folderRoot + folderDate + ".jpg";

                MainForm.CreatFileFolder(imagePath);
                lastRecordTime = DateTime.Now;
              


                try
                {
                    int imgWidth = cameraRecorder.recordWidth;
                    int imgHeight = cameraRecorder.recordHeight;
                    if (imgWidth == 0 || imgHeight == 0)
                        VMData.GetVideoSize(cameraRecorder.profile, out imgWidth, out imgHeight);

                    float destWdith = imgWidth;
                    float dstHeight = imgHeight;

                    if (cameraWindow.paintFrame == null)
                        return;

                    // The image is resized from the clone, which is disposed once the save has
                    // run.
                    SafeBitmap recordimage = cameraWindow.paintFrame.Clone();

                    recordimage.LockandExecute(() =>
                    {
                        // Backslashes are turned into the platform separator only for the save.
                        // imagePath keeps them for File.Exists and for the relative name below.
                        ImageUtil.ImageResize(recordimage.Bitmap, StringUtil.StrToInt(destWdith, 0), StringUtil.StrToInt(dstHeight, 0)).Save(imagePath.Replace('\\', Path.DirectorySeparatorChar), MainForm.Encoder, MainForm.EncoderParams);
                        previewImage = imagePath;
                    });

                    recordimage.Dispose();

                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }

                // A failed save was only logged above. Without a file on disk, nothing is
                // registered.
                if (!File.Exists(imagePath))
                    return;
             
               
                if (!istest && !cameraWindow.IsDeleted)//cameraWindow is not new added or deleted
                {
                    try
                    {
                        // The relative name, for example yyyy-MM-dd\HH\name.jpg, becomes FileName
                        // and is matched by EndsWith when looking up an existing record.
                        string videoName = imagePath.Replace(folderRoot, "");

                        saveAndUploadNewRecordImage(imagePath, videoName);

                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }

                }

            }
            catch (OutOfMemoryException mex)
            {
                OutOfMemoryManager.SetLastStatus(true);
                throw mex;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            finally
            {
                // Clears isRecording on every exit path, including the early returns above.
                isRecording = false;
            }
        }

        /// <summary>
        /// Runs on _recordingTask. It names the file, opens a writer, writes queued audio and video
        /// in two parallel tasks until IsStopWrite is set, then closes the writer under the mutex.
        /// If at least one second of video was written, it copies the raw file to its final .mp4
        /// name, registers it when checkNeedUpload allows, and deletes the raw file. Otherwise it
        /// deletes the raw file.
        /// </summary>
        private void VideoRecord()
        {
            VideoFileWriter Writer = null;
            IsStopWrite = false;
            bool isMotion;
            try
            {
                isRecording = true;
                DateTime serverNow = DateTime.Now;
                // With more than five frames buffered, the file is named after the oldest buffered
                // frame, so the name matches the start of the pre-roll rather than the moment
                // recording was triggered.
                if (_videoWriterBuffer.Count > 5)
                {
                    FrameAction action = null;
                    this._videoWriterBuffer.TryPeek(out action);
                    serverNow = action.Timestamp;
                }
                string fullname = serverNow.ToString("yyyy-MM-dd_HH-mm-ss");

                #region file name filter

                // The prefix records why the file exists: Alarm_motion_ for video motion,
                // Alarm_audio_ for audio motion, and Periodical_ after more than an hour without
                // either under motion-triggered recording. isMotion marks alarm files for the
                // encode loop.
                isMotion = false;
                if ((cameraWindow.Camera.MotionDetected))
                {
                    fullname = "Alarm_motion_" + fullname;
                    
                    isMotion = true;   
                }
                else if (cameraWindow.AudioMotion)
                {
                    fullname = "Alarm_audio_" + fullname;
                    isMotion = true;
                }
                else if (cameraWindow.Camobject.detector.recordondetect)
                {
                    TimeSpan ts = System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastMotionDetectedTime);
                    if (ts.TotalHours > 1)
                    {
                        ts = System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastAudioMotiontime);
                        if (ts.TotalHours > 1)
                        {
                            fullname = "Periodical_" + fullname;
                        }
                    }
                }


                #endregion
                // As in ImageRecord, every recording resets both motion times, which delays the
                // next Periodical_ name by another hour.
                cameraWindow.Camobject.detector.LastMotionDetectedTime = System.DateTime.Now;
                cameraWindow.Camobject.detector.LastAudioMotiontime = System.DateTime.Now;



                // folderDate, of the form yyyy-MM-dd\name (plus "_local" for the local recorder),
                // is the shared relative stem of the raw file, the final file and the thumbnail.
                string folderDate = serverNow.ToString("yyyy-MM-dd") + "\\" + fullname;
                
                
                if (isLocalRecorder)
                    folderDate += "_local";

                string cachefolder = cameraWindow.VideoCacheFolder;

                string folderRoot = cameraWindow.VideoCacheFolder;
                videoPath = cachefolder + folderDate + "_no.mp4";
                
                // Only logs; the schedule does not affect what is recorded.
                CheckInSche();

                MainForm.CreatFileFolder(videoPath);


                // Resetting these makes writeVideoFrame restart the frame offsets and the duration
                // at zero for this file.
                firstFrameTime = DateTime.MinValue;
                videoSeconds = 0;
               
                
                
                // When this returns null, the method exits before the inner try. Only the outer
                // finally runs, which clears isRecording.
                Writer = openWriter();

                if (Writer == null)
                {
                    return; //if video resource issue
                }

                try
                {
                    // Drains the audio queue into the writer, pausing 10 ms between passes, until
                    // IsStopWrite is set.
                    Task audioTask = Task.Factory.StartNew(() =>
                      {
                          while (!IsStopWrite)
                          {
                              writeAudio(Writer);
                              Thread.Sleep(10);
                          }
                      }
                      );

                    if (_videoWriterBuffer.Count == 0)
                        _recordingStartTime = DateTime.Now;
                    else
                    {
                        FrameAction action = null;
                        this._videoWriterBuffer.TryPeek(out action);
                        _recordingStartTime = action.Timestamp;
                    }



                    Bitmap thumbnail=null;
                    // Keeps a copy of the first dequeued frame as the thumbnail source, then
                    // passes every frame to writeVideoFrame, which disposes it.
                    Task encodeVideo = Task.Factory.StartNew(() =>
                                {
                                    while (!IsStopWrite)
                                    {
                                        try
                                        {
                                            while (_videoWriterBuffer.Count > 0 && !IsStopWrite)
                                            {
                                                FrameAction fa = null;
                                                if (_videoWriterBuffer.TryDequeue(out fa))
                                                {
                                                    if (thumbnail == null)
                                                    {
                                                        fa.Frame.LockandExecute(() =>
                                                        {
                                                            thumbnail = (Bitmap)fa.Frame.Bitmap.Clone();
                                                        });
                                                    }
                                                    writeVideoFrame(fa, Writer);

                                                }
                                                // For a file that did not start on motion, motion
                                                // appearing now leaves only the inner loop. The
                                                // outer loop re-enters it on the next pass, so
                                                // writing continues into the same file.
                                                if (!isMotion && cameraWindow.Camera != null && cameraWindow.Camera.MotionDetected)
                                                    break;
                                                if (_videoWriterBuffer.Count == 0)
                                                    Thread.Sleep(50);
                                            }//end while
                                        }
                                        catch (OutOfMemoryException mex)
                                        {
                                            throw mex;
                                        }
                                        catch (Exception ex)
                                        {
                                            LogUtil.LogError(ex);
                                        } 
                                        if(_videoWriterBuffer.Count==0)
                                            Thread.Sleep(10);
                                    }
                                });


                    // Both tasks end only after IsStopWrite is set, normally by StopSaving. An
                    // exception escaping either task arrives here wrapped in an AggregateException
                    // and is handled by the general catch below.
                    Task.WaitAll(audioTask, encodeVideo);


                    // The thumbnail stem is cachefolder + "thumbs\" + folderDate.
                    string thumbFolder = cachefolder + "thumbs\\";
                    if (thumbnail != null)
                    {
                        try
                        {
                            string imagePath = thumbFolder + folderDate;
                            MainForm.CreatFileFolder(imagePath);
                            int width = cameraRecorder.recordWidth, profileHeight;
                            if (width == 0 || cameraRecorder.recordHeight == 0)
                                VMData.GetVideoSize(cameraRecorder.profile, out width, out profileHeight);
                            // The thumbnail width is the record width (the profile's when none is
                            // set) and its height keeps the frame's aspect: a 1280x720 frame with
                            // record width 640 gives 640x360. It is saved as
                            // thumbs\<same relative name>.jpg.
                            float aspectRatio = thumbnail.Width * 1.0f / thumbnail.Height;
                            float nHeight = width / aspectRatio;

                            using (Bitmap re = ImageUtil.Resize(thumbnail, StringUtil.StrToInt(width, 0), StringUtil.StrToInt(nHeight, 0)))
                            {
                                re.Save((imagePath + ".jpg").Replace('\\', Path.DirectorySeparatorChar), MainForm.Encoder, MainForm.EncoderParams);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex);
                        }
                        finally
                        {
                            // Runs whether or not the thumbnail save succeeded.
                            thumbnail.ExtDispose();
                        }
                    }
                }
                catch (OutOfMemoryException mex)
                {
                    throw mex;
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    if (Writer != null)
                    {
                        //Note the "Writer.Dispose();" below does not call the close method, so add them together
                        Program.WriterMutex.WaitOne();
                        try
                        {
                            Writer.Close();
                            Writer.Dispose();
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex);
                        }
                        finally
                        {
                            Program.WriterMutex.ReleaseMutex();
                        }
                        Writer = null;
                    }
                }


                // videoSeconds is truncated to whole seconds, so a file whose frames span 0.9 s
                // counts as empty and is deleted without being registered.
                if (videoSeconds > 0)
                {
                    cachefolder = cameraWindow.VideoCacheFolder;
                    string convertvideoPath = cachefolder + folderDate + CODECEXTENSION;
                    string input = cachefolder + folderDate + "_no.mp4";

                    MainForm.CreatFileFolder(convertvideoPath);
                    // The final file overwrites any existing file with the same name.
                    File.Copy(videoPath, convertvideoPath, true);

                    string videoName = convertvideoPath.Replace(cachefolder, "");

                    // A saved file that checkNeedUpload rejects stays on disk, but no entry is
                    // made in FileList or the FTP queue.
                    if (checkNeedUpload(videoName))
                    {
                        saveAndUploadNewRecordVideo(convertvideoPath, videoName);
                    }
                    isFirstRecord = false;

                    // input and videoPath are built the same way, so they differ only if
                    // VideoCacheFolder returns a different value now than when the recording
                    // began.
                    if(input!= videoPath)
                    {
                        if(Directory.Exists(folderRoot))
                            Directory.Delete(folderRoot,true);
                        FileOperations.Delete(input);
                    }
                    else
                        FileOperations.Delete(videoPath);// No need for the direct recorded file
                }
                else
                {
                    FileOperations.Delete(videoPath);// No video recorded.
                }
            }
            catch (OutOfMemoryException mex)
            {
                OutOfMemoryManager.SetLastStatus(true);
                throw mex;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            finally
            {
                isRecording = false;
            }

        }


        /// <summary>
        /// Returns true when recording is disabled or no video has been saved yet since it was last
        /// disabled. In merge mode it returns true only once uploadfrequency seconds have passed
        /// since lastUploadTime. Otherwise it returns true for continuous recording, and for
        /// motion-triggered recording only for Alarm or Periodical names.
        /// </summary>
        private bool checkNeedUpload(string videoFFName)
        {
            #region checkNeedUpload

            if (!cameraWindow.IsEnableRecord || isFirstRecord)
            {
                return true;
            }

            if (cameraWindow.Camobject.detector.uploadfrequency > 60)//merge video optoin enabled
            {
                if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime))
                {
                    return true;
                }

                return false;
            }
            else
            {
                if (cameraWindow.Camobject.detector.recordwithoutmotion || !cameraWindow.Camobject.detector.recordondetect)
                {
                    return true;
                }
                else if (videoFFName.Contains("Alarm") || videoFFName.Contains("Periodical"))
                {
                    //New file since last record, need upload
                    return true;
                }
                return false;
            }

            #endregion
        }

        /// <summary>
        /// For each active entry of an active schedule that contains the current time, logs a line
        /// unless the entry's EventContent is the FTP-enable event. The local firstFrameTime hides
        /// the field, which stays untouched.
        /// </summary>
        private void CheckInSche()
        {
            DateTime firstFrameTime = DateTime.Now;
            //Check if in schedule time
            if (cameraWindow.Camobject.schedule.active)
            {
                foreach (objectsCameraScheduleEntry entry in cameraWindow.Camobject.schedule.entries)
                {
                    if (!entry.active)
                        continue;
                    string sheduleMethod = entry.EventContent;
                    if (cameraWindow.TimeInSchedule(entry, firstFrameTime))
                    {
                        if (sheduleMethod != AppResource.ScheduleEvent_FtpEnable)
                        {
                            LogUtil.LogInfo("Recording file in sche time.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every queued audio block while IsStopWrite stays false. The lock on the writer is
        /// the same one writeVideoFrame takes, so audio and video writes never run at the same time
        /// on one file. Any exception is swallowed, and the loop moves on to the next block.
        /// </summary>
        private void writeAudio(VideoFileWriter Writer)
        {
            while (_audioWriterBuffer.Count > 0 && !IsStopWrite)
            {
                try
                {
                    AudioAction audio;

                    if (_audioWriterBuffer.TryDequeue(out audio))
                    {
                        if (!IsStopWrite)
                        {
                            unsafe
                            {
                                // Pins the managed buffer so its address stays valid during the
                                // native write.
                                fixed (byte* pByte = audio.Decoded)
                                {
                                    lock (Writer)
                                    {
                                        Writer.WriteAudio(pByte, audio.Decoded.Length);
                                    }
                                }
                            }
                            audio.Dispose();//(for gc)
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Whole seconds between the first and the latest written frame of the current file.
        /// doAutoRecording reads it for the time stop, and the video record stores it as
        /// DurationSeconds.
        /// </summary>
        int videoSeconds = 0; //the seconds of video

        /// <summary>
        /// Creates and opens the writer for videoPath while holding Program.WriterMutex. It uses
        /// the record size (or the profile size when none is set), a CRF, and a video bitrate from
        /// CalcBitRate or from the debug override. There are three audio setups: AAC from the
        /// screen-recording source, no audio, or AAC from the microphone. An exception from Open is
        /// logged, and the writer object is still returned.
        /// </summary>
        private VideoFileWriter openWriter()
        {
            VideoFileWriter Writer = null;
            try
            {
                int width = cameraRecorder.recordWidth;
                int height = cameraRecorder.recordHeight;
                
                if (width == 0 || height == 0)
                    VMData.GetVideoSize(cameraRecorder.profile, out width, out height);

                Program.WriterMutex.WaitOne();//must for new VideoFileWriter() or writer open

                Writer = new VideoFileWriter();
                // In DebugMode, a positive debugbitrate replaces the computed value after
                // multiplying it by 1024: a setting of 500 gives 512,000.
                int vbitrate = CalcBitRate(width * height, cameraRecorder.framerate);
                if (StringUtil.StrToBool(DictUtil.GetValue("DebugMode"), false) && cameraWindow.Camobject.settings.debugbitrate > 0)
                    vbitrate = cameraWindow.Camobject.settings.debugbitrate * 1024;

                float crf = 4 * (6 - cameraWindow.Camobject.detector.bitrate);
                // The CRF passed to Open is 23 for widths below 640. Otherwise it is the
                // "VideoQuality_CRFLevel" setting (default "25"), and float.TryParse leaves 0 if
                // that setting does not parse.
                if (width >= 640)
                    float.TryParse(DictUtil.GetValueWithDefault("VideoQuality_CRFLevel", "25"), out crf);
                else
                    crf = 23;

                bool isHWdecode = cameraWindow.Camobject.HWAccelDecode;

                // Screen capture with a known wave format records that source's audio as AAC,
                // using its sample rate and channel count.
                if (cameraWindow.RecordingOnFly != null && cameraWindow.RecordingOnFly.WaveFormat != null && cameraWindow.Camobject.screen)
                {
                    int audioSampleRate = cameraWindow.RecordingOnFly.WaveFormat.SampleRate;
                    int audioChannels = cameraWindow.RecordingOnFly.WaveFormat.Channels;

                    int audioBitRate = audioBitrate(width, cameraRecorder.framerate);

                    LogUtil.LogInfo("Screen recording, audioSampleRate= " + audioSampleRate + "; audioChannels= " + audioChannels + "; BitsPerSample= " + cameraWindow.RecordingOnFly.WaveFormat.BitsPerSample + "; micname=" + cameraWindow.Camobject.microphonename + "; speakername=" + cameraWindow.Camobject.speakername);
                    Writer.Open(videoPath, width, height, true, crf, AForge.Video.FFMPEG.VideoCodec.Default, vbitrate, AForge.Video.FFMPEG.AudioCodec.AAC, 0, audioBitRate, audioSampleRate, audioChannels, isHWdecode);
                }
                else if (cameraWindow.VolumeControl == null || cameraWindow.VolumeControl.AudioSource == null || cameraWindow.VolumeControl.AudioSource.RecordingFormat == null || !cameraWindow.Camobject.settings.RecordAudio)
                {
                    Writer.Open(videoPath, width, height, true, crf, AForge.Video.FFMPEG.VideoCodec.Default, vbitrate, AForge.Video.FFMPEG.AudioCodec.None, 0, 0, 0, 0, isHWdecode);//no record audio from microphone for IP cam and screen shot

                }
                else
                {
                    int audioSampleRate = cameraWindow.VolumeControl.AudioSource.RecordingFormat.SampleRate;
                    int audioChannels = cameraWindow.VolumeControl.AudioSource.RecordingFormat.Channels;
                    int audioBitRate = audioBitrate(width, cameraRecorder.framerate);
                    LogUtil.LogInfo("audioSampleRate= " + audioSampleRate + "; audioChannels= " + audioChannels + "; BitsPerSample= " + cameraWindow.VolumeControl.AudioSource.RecordingFormat.BitsPerSample + "; name=" + cameraWindow.VolumeControl.Micobject.settings.sourcename);

                    Writer.Open(videoPath, width, height, true, crf, AForge.Video.FFMPEG.VideoCodec.Default, vbitrate, AForge.Video.FFMPEG.AudioCodec.AAC, 0, audioBitRate, audioSampleRate, audioChannels, isHWdecode);
                }

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            finally
            {
                Program.WriterMutex.ReleaseMutex();
            }

            return Writer;
        }

        private static bool ThumbnailCallback()
        {
            return false;
        }


        /// <summary>
        /// w / 640 is integer division before the conversion, so 1279 counts as 1. Width 1280 at 25
        /// fps gives 2^2 * 4000 = 16000, doubled to 32000. Width 640 at 10 fps gives 8000 + 10 *
        /// 400 = 12000. Width 320 gives 4000, which is raised to the 8000 floor. Results are
        /// clamped to 8000..64000.
        /// </summary>
        int audioBitrate(int w, double framerate)
        {
            double size = w / 640;
            int audioBitRate = 0;

            audioBitRate = (int)Math.Pow(2, Math.Round(size)) * 4000;

            int vbitrate = 8000;//8k
            if (framerate >= 20)
                vbitrate = audioBitRate * 2;
            else
                vbitrate = audioBitRate + (int)framerate * (audioBitRate / 20);

            if (vbitrate < 8000)
                vbitrate = 8000;

            if (vbitrate > 64000)
                vbitrate = 64000;

            return vbitrate;
        }

        /// <summary>
        /// Writes one frame at its offset from the file's first frame and always disposes the
        /// FrameAction in finally. Frames in 16-bit RGB565 or RGB555 format are skipped, but their
        /// offset still updates videoSeconds, because the offset is computed before the format
        /// check.
        /// </summary>
        void writeVideoFrame(FrameAction fa, VideoFileWriter Writer)
        {
            if (firstFrameTime == DateTime.MinValue)
            {
                firstFrameTime = fa.Timestamp;
            }

            //Timestamp can be used to calculate the relative position (in milliseconds) from the beginning of the stream of video frames
            TimeSpan framestmp = fa.Timestamp.Subtract(firstFrameTime);
            // Truncated: a frame 12.7 s after the first sets 12.
            videoSeconds = (int)framestmp.TotalSeconds;
            try
            {
                fa.Frame.LockandExecute(()=>
                {
                    Bitmap bitmap = fa.Frame.Bitmap;
                    if ((bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppRgb565) || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppRgb555))
                    {
                        return;
                    }
                    try
                    {
                        lock (Writer)//for crash fix "video found corrupt in the middle"
                        {
                            Writer.WriteVSSVideoFrame(bitmap, framestmp, fa.Timestamp);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex); //For crash here:  memory is insufficient

                    }
                });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            finally
            {
                fa.Dispose(); //(fore gc)
                fa = null;
            }
        }


        #region upload methods

        /// <summary>
        /// Looks up an existing record whose FileName ends with the relative name, or creates a new
        /// one, and fills in size, time and paths. IsNeedUpload is true only when uploadfrequency
        /// seconds have passed since lastUploadTime, stopupload is off, uploadfile is on and this
        /// is not the local recorder. Only a new record that needs upload is added to FileList,
        /// saved and queued for FTP. Returns whether the record is new.
        /// </summary>
        bool saveAndUploadNewRecordImage(string filepath, string fn)
        {
            //Save file to database
            try
            {
                FileInfo fileInf = new FileInfo(filepath);
                FilesFile record = cameraWindow.FileList.FirstOrDefault(p => p.FileName != null && p.FileName.EndsWith(fn));
                bool isNewRecord = false;
                if (record == null)
                {
                    record = new FilesFile();
                    isNewRecord = true;
                }

                record.CameraID = cameraWindow.Camobject.id;

                record.CreatedDateTicks = firstFrameTime.Ticks;
                record.FileName = fn;
                record.SizeBytes = fileInf.Length;
                record.DurationSeconds = 0;
                record.IsUploaded = false;
                
                if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime)
                    && !cameraWindow.Camobject.detector.stopupload)//upload every x seconds 
                {

                    if (cameraWindow.Camobject.detector.uploadfile)
                    {
                        record.IsNeedUpload = !isLocalRecorder;
                        // Stamping the time here restarts the upload interval from this file.
                        cameraWindow.Camobject.detector.lastUploadTime = DateTime.Now;
                    }
                    else
                        record.IsNeedUpload = false;

                }
                else
                    record.IsNeedUpload = false;

                record.Filefold = cameraWindow.ImageCacheFolder + fn;
                record.IsDeleteAfterUpload = false;

                #region Save record to list file and upload
                if (isNewRecord)
                {
                    if (record.IsNeedUpload)
                    {
                        cameraWindow.FileList.Insert(0, record);
                        cameraWindow.SaveFileList();

                        cameraWindow.FtpService.QueueFiles.Enqueue(record);

                        // Dequeues from the head until five entries remain: with seven queued, the
                        // two oldest are dropped from the FTP queue, while they stay in FileList.
                        while (cameraWindow.FtpService.QueueFiles.Count > 5)
                        {
                            try
                            {
                                FilesFile ff = null;
                                cameraWindow.FtpService.QueueFiles.TryDequeue(out ff);
                            }
                            catch { }
                        }
                    }
                }
                #endregion

                return isNewRecord;

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
        }




        /// <summary>
        /// Same flow as saveAndUploadNewRecordImage, with three differences. With uploadfrequency
        /// at 60 or below, every video needs upload, whatever the recorder role. Duration comes
        /// from videoSeconds. On the normal recorder, when local recording is supported and RTSP
        /// local recording is enabled, the file is always uploaded and marked for deletion after
        /// upload.
        /// </summary>
        bool saveAndUploadNewRecordVideo(string filepath, string fn)
        {
            //Save file to database
            try
            {
                string convertvideoPath = filepath;


                FileInfo fileInf = new FileInfo(convertvideoPath);
                FilesFile record = cameraWindow.FileList.FirstOrDefault(p => p.FileName != null && p.FileName.EndsWith(fn));
                bool isNewRecord = false;
                if (record == null)
                {
                    record = new FilesFile();
                    isNewRecord = true;
                }

                record.CameraID = cameraWindow.Camobject.id;

                record.CreatedDateTicks = firstFrameTime.Ticks;
                record.FileName = fn;
                record.SizeBytes = fileInf.Length;
                record.DurationSeconds = videoSeconds;
                record.IsUploaded = false;

                if (cameraWindow.Camobject.detector.uploadfrequency <= 60)
                {
                    record.IsNeedUpload = true;
                }
                else if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime)
                   && !cameraWindow.Camobject.detector.stopupload)//upload every x seconds 
                {
                    if (cameraWindow.Camobject.detector.uploadfile)
                    {
                        record.IsNeedUpload = !isLocalRecorder;
                        cameraWindow.Camobject.detector.lastUploadTime = DateTime.Now;
                    }
                    else
                        record.IsNeedUpload = false;

                }
                else
                    record.IsNeedUpload = false;

                record.Filefold = cameraWindow.VideoCacheFolder + fn;

                if (isLocalRecorder == false)
                {
                    if (cameraWindow.Camobject.settings.IsSupportLocalRecording == false || cameraWindow.Camobject.settings.IsEnableRTSPLocalRecord == false)
                    {
                        record.IsDeleteAfterUpload = false;
                    }
                    else//rtsp added
                    {
                        // In this case the upload is forced even if the interval check above said
                        // no, and the window's own lastUploadTime is stamped.
                        record.IsDeleteAfterUpload = true;
                        record.IsNeedUpload = true;
                        cameraWindow.lastUploadTime = System.DateTime.Now;
                    }
                }



                #region Save record to list file and upload
                if (isNewRecord)
                {
                    if (record.IsNeedUpload)
                    {
                        // lastUploadTime is stamped again when the file is queued, so in merge
                        // mode the next interval counts from this file.
                        cameraWindow.Camobject.detector.lastUploadTime = DateTime.Now;
                        cameraWindow.FileList.Insert(0, record);
                        cameraWindow.SaveFileList();

                        cameraWindow.FtpService.QueueFiles.Enqueue(record);

                        while (cameraWindow.FtpService.QueueFiles.Count > 5)
                        {
                            try
                            {
                                FilesFile ff = null;
                                cameraWindow.FtpService.QueueFiles.TryDequeue(out ff);
                            }
                            catch { }
                        }
                    }
                }

                #endregion

                return isNewRecord;

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
        }

        #endregion
        private void convertVideo(string videoPath, string convertvideoPath)
        {

            try
            {
                VideoUtil2.ConvertVideo(videoPath, convertvideoPath);

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex); 
            }

        }


        /// <summary>
        /// The result depends only on the "VideoQuality" setting: 80000 * 2^(quality - 1). The
        /// default of 8 gives 80000 * 128 = 10,240,000, and quality 1 gives 80000.
        /// </summary>
        private static int CalcBitRate(long frameSize, double frameRate)//in bit
        {
            int videoQuality = StringUtil.StrToInt(DictUtil.GetValue("VideoQuality"), 8);

            return 8000 * Convert.ToInt32(Math.Pow(2, (videoQuality - 1))) * 10;
        }

        private int CalcBitRate1(long frameSize)
        {
            KeyValuePair<long, int> first = (new System.Collections.Generic.Dictionary<long, int>()
            {
                {320 , 200},
                {640 , 200},
                {800 , 20000},
                {1280 , 400000},
                {1920 , 1600000}
            }).First();

            int vbitrate = first.Value;
            foreach (KeyValuePair<long, int> p in (new System.Collections.Generic.Dictionary<long, int>()
            {
                {320 , 200},
                {640 , 200},
                {800 , 20000},
                {1280 , 400000},
                {1920 , 1600000}
            }))
            {
                if (frameSize >= p.Key)
                {
                    vbitrate = p.Value;
                }
            }

            return vbitrate;
        }


        /// <summary>
        /// Sets IsStopWrite so VideoRecord's tasks finish and the file is closed and saved on the
        /// recording thread. It blocks only when the running task is older than MaxRecordtime +
        /// BUFFERSECONDS, using the static limit (default 120). In that case it polls every 100 ms
        /// until the task stops or the application begins shutting down. A younger recording is
        /// only signalled.
        /// </summary>
        public void StopSaving(bool isWaitStop = false)
        {

            try
            {
                IsStopWrite = true;
                // _recordingStartTime comes from the oldest buffered frame, so the pre-roll counts
                // toward the age that decides whether this call waits.
                if (_recordingTask != null && _recordingTask.Status == TaskStatus.Running)
                {
                    if ((DateTime.Now - _recordingStartTime).TotalSeconds > MaxRecordtime + MainForm.BUFFERSECONDS)
                    {
                        while (!WellaNoSystem.Instance.IsShuttingDown)
                        {
                            IsStopWrite = true;

                            if (_recordingTask == null || _recordingTask.Status != TaskStatus.Running)
                                break;
                            Thread.Sleep(100);
                        }
                        isRecording = false;
                    }

                    // With isWaitStop, the caller waits up to another 2 seconds for the task; the
                    // result of the wait is not checked.
                    if (isWaitStop)
                        _recordingTask.Wait(2000);
                }
                // The reference is dropped whether or not the task has finished, so StartSaving's
                // running-task check no longer sees it.
                _recordingTask = null;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

        }
    }
}
