/*
 * Shows one camera as a tile and drives its live pipeline. Start loads the recorded-file list,
 * starts the FTP uploads, opens the source unless the camera is stopped, and starts a one-second
 * timer. Enable builds a Camera from the source chosen by the settings and wires up frames, WebRTC
 * and sound; Disable tears all of that down in reverse. Each timer tick restarts a lost or changed
 * source and lets both recorders decide whether to record. Each new frame is cloned for the
 * recorders and kept as the painted picture, and each sound chunk goes to the recorders, the live
 * writer and remote viewers. Schedule entries decide when recording and uploading are allowed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using SecCamSystem.AppCode;
using SecCamSystem.Forms;
using SecCamSystem.Resources;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.ServiceFTP;
using TALRORO.Common.Util;
using Video.DirectShow;
using static TALRORO.Common.WebRTC.SignalRConnHub;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// The tile of one camera on the main panel. It opens the video source that Camobject.settings
    /// names (webcam, network stream or screen) in a Camera, paints its frames, feeds them and the
    /// sound to the normal and the local Recorder, keeps the list of recorded files and uploads them
    /// through its own FTP service. A timer restarts a lost source and drives the recorders. A tile
    /// made with isMainWindow false only carries Camobject for a Camera used elsewhere.
    /// </summary>
    public class CameraWindow : UserControl
    {
        /// <summary>
        /// The inset around the picture and the width of the selection frame. Full screen drops the
        /// inset to 0.
        /// </summary>
        private const int BorderWidth = 2;
        /// <summary>
        /// The file name, inside the camera's video cache folder, under which FileList is saved as
        /// XML.
        /// </summary>
        private const string FileListName = "filelist.xml";

        public objectsCamera Camobject;
        public Camera Camera;
        public VolumeLevel VolumeControl;
        public RecordingOnFly RecordingOnFly;

        /// <summary>A writer for a live copy of the picture; the recorder feeds it while it is open.</summary>
        public VideoFileWriter Writerlive;

        /// <summary>
        /// Load, save and scan in this class all touch it under lock(FileList).
        /// </summary>
        public List<FilesFile> FileList = new List<FilesFile>();
        public FTPService<FilesFile> FtpService;

        /// <summary>Cursor marks drawn on a screen source.</summary>
        public List<locations> location = new List<locations>();

        public CameraToolbar customToolbar;
        /// <summary>
        /// A WinForms timer, so TimerTick runs on the UI thread once a second. It exists only for
        /// main-window tiles.
        /// </summary>
        public System.Windows.Forms.Timer timer;

        /// <summary>Shown in place of the camera picture while isSmallShow (a remote viewer's video).</summary>
        public SafeBitmap viewerfullimage;

        public bool IsLoaded;
        public bool IsNeedRestart;
        public bool IsDeleted;
        public bool NeedMotionZones = true;
        public bool published;
        public bool isSmallShow;
        public DateTime lastUploadTime;
        public Rectangle RestoreRect = Rectangle.Empty;
        /// <summary>
        /// Set to LiveViewing at the end of Enable and back to Disabled by Disable.
        /// </summary>
        public CameraStatus cameraStatus = CameraStatus.Disabled;

        /// <summary>
        /// When false, the constructor returns early, so recorder, localRecorder, customToolbar and
        /// timer stay null and Start does nothing.
        /// </summary>
        private readonly bool isMainWindow;
        private readonly Recorder recorder;
        private readonly Recorder localRecorder;
        private WebRTCSender liveSender;
        private readonly object paintSync = new object();
        /// <summary>
        /// Swapped under paintSync by SetFrame, which disposes the frame it replaces.
        /// </summary>
        private SafeBitmap lastFrame;
        /// <summary>
        /// These defaults hold until the first frame reports its real size.
        /// </summary>
        private int videoWidth = 320;
        private int videoHeight = 240;
        private DateTime lastAudioMotion = DateTime.MinValue;
        /// <summary>
        /// Set at every Enable attempt, even a failed one. TimerTick waits 5 s after it before
        /// retrying and 30 s before treating a silent source as lost.
        /// </summary>
        private DateTime lastEnableTime = DateTime.MinValue;
        private bool fullScreen;

        public CameraWindow(objectsCamera camobject, bool isMainWindow)
        {
            Camobject = camobject;
            this.isMainWindow = isMainWindow;
            Name = "camera" + camobject.id.ToString(CultureInfo.InvariantCulture);
            DoubleBuffered = true;
            BackColor = Color.Black;
            ForeColor = Color.White;
            if (!isMainWindow)
            {
                return;
            }
            recorder = new Recorder(this, false);
            localRecorder = new Recorder(this, true);
            customToolbar = new CameraToolbar(this) { Dock = DockStyle.Bottom };
            Controls.Add(customToolbar);
            timer = new System.Windows.Forms.Timer { Interval = 1000 };
            timer.Tick += TimerTick;
            // Maximise is reached only when the configuration is unlocked and the tile sits on the
            // main camera panel.
            DoubleClick += (s, e) =>
            {
                // Only a tile on the camera panel goes full screen; in FormCameraFullscreen a double click closes it.
                if (MainForm.CurrentMainForm != null && !MainForm.Conf.Locked && Parent == MainForm.CurrentMainForm._pnlCameras)
                {
                    MainForm.CurrentMainForm.PTZToolUpdate(this);
                    MainForm.CurrentMainForm.Maximise(this);
                }
            };
        }

        #region State

        /// <summary>The latest frame painted (the tile keeps it; callers clone it).</summary>
        public SafeBitmap paintFrame
        {
            // Returns the shared frame without cloning, and the next SetFrame disposes it.
            get { return lastFrame; }
        }

        public SafeBitmap cwPaintFrame
        {
            get { return lastFrame; }
        }

        public int VideoWidth
        {
            get { return videoWidth; }
        }

        public int VideoHeight
        {
            get { return videoHeight; }
        }

        /// <summary>Frames per second asked of the source.</summary>
        public int CaptureFramerate
        {
            get
            {
                // Uses webframe if it is positive, else framerate, else 15. With both at 0 the
                // rate is 15, so a screen source gets 1000 / 15 = 66 ms per frame.
                int rate = Camobject.settings.webframe > 0 ? Camobject.settings.webframe : Camobject.settings.framerate;
                return rate > 0 ? rate : 15;
            }
        }

        public EnumVideoSourceType winstype
        {
            get
            {
                if (IsScreen)
                {
                    return EnumVideoSourceType.Screen;
                }
                // A screen setting wins; otherwise sourceindex is cast only when it is a defined
                // enum value, and anything else maps to UnKNown.
                return Enum.IsDefined(typeof(EnumVideoSourceType), Camobject.settings.sourceindex)
                    ? (EnumVideoSourceType)Camobject.settings.sourceindex : EnumVideoSourceType.UnKNown;
            }
        }

        private bool IsScreen
        {
            get { return Camobject.screen || Camobject.settings.sourceindex == (int)EnumVideoSourceType.Screen; }
        }

        private bool IsWebcam
        {
            // sourceindex 3 counts as a webcam only when the source string has no "://". With a
            // URL it falls through to the stream branches in OpenSource.
            get { return Camobject.settings.sourceindex == 3 && !Camobject.settings.videosourcestring.Contains("://"); }
        }

        /// <summary>The local recorder runs for cameras that keep a local copy of their RTSP stream.</summary>
        private bool LocalRecording
        {
            get { return Camobject.settings.IsSupportLocalRecording && Camobject.settings.IsEnableRTSPLocalRecord; }
        }

        /// <summary>Recording is switched on and, with an active schedule, now is in a recording entry.</summary>
        public bool IsEnableRecord
        {
            get { return Camobject.settings.IsOpenRecord && (!Camobject.schedule.active || InRecordSchedule(DateTime.Now)); }
        }

        public bool IsRecording
        {
            // Always false for a tile made without isMainWindow, because recorder is null there.
            get { return recorder != null && (recorder.IsRecording || localRecorder.IsRecording); }
        }

        /// <summary>"1" while an active schedule has this camera recording, otherwise "0".</summary>
        public string recordInSchedule
        {
            get { return Camobject.schedule.active && InRecordSchedule(DateTime.Now) ? "1" : "0"; }
        }

        /// <summary>
        /// Uploads run unless the active schedule has FTP entries and none of them covers now.
        /// </summary>
        public bool FtpEnabled
        {
            get
            {
                if (!Camobject.schedule.active)
                {
                    return true;
                }
                var ftpEntries = ActiveEntries().Where(e => e.EventContent == AppResource.ScheduleEvent_FtpEnable).ToList();
                // Example: with an active schedule that has no FTP entries, uploads are on. With
                // one FTP entry from 08:00 to 12:00, uploads are off at 13:00.
                return ftpEntries.Count == 0 || ftpEntries.Any(e => TimeInSchedule(e, DateTime.Now));
            }
        }

        /// <summary>Sound above the audio sensitivity within the last 5 seconds.</summary>
        public bool AudioMotion
        {
            get { return Camobject.detector.Audio && (DateTime.Now - lastAudioMotion).TotalSeconds < 5; }
        }

        public string VideoCacheFolder
        {
            get { return MainForm.CurrentMainForm != null ? MainForm.CurrentMainForm.GetCacheDirectory(EnumFolderType.Video, Camobject) : ""; }
        }

        public string ImageCacheFolder
        {
            get { return MainForm.CurrentMainForm != null ? MainForm.CurrentMainForm.GetCacheDirectory(EnumFolderType.Image, Camobject) : ""; }
        }

        #endregion

        #region Schedule

        private IEnumerable<objectsCameraScheduleEntry> ActiveEntries()
        {
            // A null entries array counts as empty, and null or inactive entries are skipped.
            return (Camobject.schedule.entries ?? new objectsCameraScheduleEntry[0]).Where(e => e != null && e.active);
        }

        private bool InRecordSchedule(DateTime time)
        {
            // Every active entry that is not an FTP-enable entry counts as a recording entry.
            return ActiveEntries().Any(e => e.EventContent != AppResource.ScheduleEvent_FtpEnable && TimeInSchedule(e, time));
        }

        /// <summary>
        /// Parses a comma list of DayOfWeek numbers, 0 to 6 with Sunday as 0. Bad parts are
        /// ignored, so "1, 2,x,9" gives {1,2}. An empty set means the entry never matches.
        /// </summary>
        private static HashSet<int> Days(objectsCameraScheduleEntry entry)
        {
            var days = new HashSet<int>();
            foreach (string part in (entry.daysofweek ?? "").Split(','))
            {
                int day;
                if (int.TryParse(part.Trim(), out day) && day >= 0 && day <= 6)
                {
                    days.Add(day);
                }
            }
            return days;
        }

        private static bool TryTime(string text, out TimeSpan time)
        {
            // Accepts forms such as "8:30", "08:30" or "08:30:00" and rejects anything of a full
            // day or more. If start or stop does not parse, the entry is ignored.
            return TimeSpan.TryParseExact((text ?? "").Trim(), new[] { @"h\:mm", @"hh\:mm", @"hh\:mm\:ss" }, CultureInfo.InvariantCulture, out time)
                && time < TimeSpan.FromDays(1);
        }

        /// <summary>
        /// Whether <paramref name="time"/> falls in the entry: on a listed day from start to stop,
        /// or, when stop is not after start, from start on a listed day to stop on the next day.
        /// </summary>
        public bool TimeInSchedule(objectsCameraScheduleEntry entry, DateTime time)
        {
            TimeSpan start, stop;
            if (entry == null || !TryTime(entry.start, out start) || !TryTime(entry.stop, out stop))
            {
                return false;
            }
            HashSet<int> days = Days(entry);
            TimeSpan now = time.TimeOfDay;
            int today = (int)time.DayOfWeek;
            if (stop > start)
            {
                // Same-day window. For 08:00 to 17:00, 17:00 itself is already outside.
                return days.Contains(today) && now >= start && now < stop;
            }
            // Overnight window. For 22:00 to 06:00 with days {5}, Friday at 23:00 matches through
            // the first clause. Saturday at 03:00 matches because (6 + 6) % 7 = 5 is listed. When
            // stop equals start, the window is a full 24 hours from start.
            return (days.Contains(today) && now >= start) || (days.Contains((today + 6) % 7) && now < stop);
        }

        /// <summary>The active recording entry that starts next after <paramref name="time"/>, or null.</summary>
        public objectsCameraScheduleEntry GetNextSchedule(DateTime time)
        {
            objectsCameraScheduleEntry next = null;
            DateTime nextStart = DateTime.MaxValue;
            // Looks only at start times and skips FTP-enable entries.
            foreach (objectsCameraScheduleEntry entry in ActiveEntries().Where(e => e.EventContent != AppResource.ScheduleEvent_FtpEnable))
            {
                TimeSpan start;
                if (!TryTime(entry.start, out start))
                {
                    continue;
                }
                HashSet<int> days = Days(entry);
                // Tries eight days, 0 to 7, so the same weekday next week is reached when today's
                // start has passed. Example: on Monday at 10:00, an entry at 09:00 on {1} fails
                // for d = 0 and matches for d = 7.
                for (int d = 0; d <= 7; d++)
                {
                    DateTime candidate = time.Date.AddDays(d) + start;
                    // The comparison is strict, so an entry starting exactly at time counts from
                    // its next occurrence. The break keeps only the earliest occurrence of each
                    // entry.
                    if (candidate > time && days.Contains((int)candidate.DayOfWeek))
                    {
                        if (candidate < nextStart)
                        {
                            nextStart = candidate;
                            next = entry;
                        }
                        break;
                    }
                }
            }
            return next;
        }

        #endregion

        #region Start and stop

        /// <summary>Loads the file list, starts the uploads and the timer, and the camera unless it is stopped.</summary>
        public void Start()
        {
            if (!isMainWindow)
            {
                return;
            }
            // The list is loaded before the FTP service starts, and the timer starts last. A
            // stopped camera gets the list and the service but no source.
            LoadFileList();
            StartFtpService();
            if (!Camobject.settings.IsStopCamera)
            {
                Enable();
            }
            customToolbar.ConnectCamera(!Camobject.settings.IsStopCamera);
            timer.Start();
        }

        private void StartFtpService()
        {
            // Creates the service only once, and not at all while there is no main form.
            if (FtpService != null || MainForm.CurrentMainForm == null)
            {
                return;
            }
            MainForm main = MainForm.CurrentMainForm;
            FtpService = new FTPService<FilesFile>(Program.FTPSever, Program.CurrentUserName, Program.CurretnPassword);
            FtpService.Name = Camobject.name;
            FtpService.SetFileInfo = main.GetFtpFolder;
            FtpService.GetFileStream = main.GetFileStream;
            FtpService.BeforeUpload += main.Ftpservice_GetBalanceInfo;
            FtpService.Login += main.Ftpservice_Login;
            FtpService.UploadFailed += (s, e) => main.ShowFtpErr(s, e.Arg.Message);
            FtpService.AfterUpload += (s, e) => main.ChangeUploadModifyTime(FtpService.FtpClient, e.Arg, this);
            // SSL is set on the client before Start so the first connection already uses it.
            if (FtpService.FtpClient != null)
            {
                FtpService.FtpClient.useSSL = Program.Conf.EnableSSL;
            }
            FtpService.Start();
        }

        /// <summary>Opens the source the settings name and starts the camera and its sound.</summary>
        private void Enable()
        {
            // Stamped before opening, so a failed open also makes TimerTick wait 5 s before the
            // next try.
            lastEnableTime = DateTime.Now;
            ISafeFrameVideoSource source;
            try
            {
                source = OpenSource();
            }
            catch (Exception ex)
            {
                LogUtil.LogError("Camera " + Camobject.name + ": the source cannot be opened: " + ex.Message);
                // Camera stays null, so TimerTick retries the whole Enable.
                return;
            }

            Camera = new Camera(source, null);
            Camera.CameraControl = this;
            Camera.SupportTCP = Camobject.supportTCP;
            Camera.MotionDetector = new AForge.Vision.Motion.MotionDetector(new AForge.Vision.Motion.TwoFramesDifferenceDetector(), null);
            // Set again on every tick, so a sensitivity change takes effect without a restart.
            Camera.AlarmLevel = AlarmLevel;
            NeedMotionZones = true;
            Camera.NewFrame += CameraNewFrame;
            Camera.NewWebRTCFrame += CameraNewWebRTCFrame;

            // The sender exists before Camera.Start, so CameraNewWebRTCFrame finds it from the
            // first frame.
            liveSender = new WebRTCSender(this);
            liveSender.StartWebRTCSender();

            if (Camobject.settings.micpair != -1 && MainForm.CurrentMainForm != null)
            {
                VolumeControl = MainForm.CurrentMainForm.GetVolumeLevel(Camobject.settings.micpair);
                if (VolumeControl != null && VolumeControl.Enable())
                {
                    // Copies only the first BytesRecorded bytes, because the event buffer can be
                    // longer than the data in it.
                    VolumeControl.AudioSource.DataAvailable += (s, e) => AudioData(e.Buffer.Take(e.BytesRecorded).ToArray());
                }
            }
            // Screen sound applies only to screen sources. If it fails it is logged and dropped
            // while the video goes on.
            if (IsScreen && (Camobject.settings.Recordmicphone || Camobject.settings.Recordspeaker))
            {
                try
                {
                    RecordingOnFly = new RecordingOnFly(Camobject.settings.Recordmicphone ? Camobject.microphonename : null, Camobject.defaultMic,
                        Camobject.settings.Recordspeaker ? Camobject.speakername : null, Camobject.defaultSpeaker);
                    RecordingOnFly.DataAvailable += AudioData;
                    RecordingOnFly.Start();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("Camera " + Camobject.name + ": screen sound cannot be recorded: " + ex.Message);
                    RecordingOnFly = null;
                }
            }

            // Started after every handler is attached, so no early frame or status is missed here.
            Camera.Start();
            cameraStatus = CameraStatus.LiveViewing;
        }

        private ISafeFrameVideoSource OpenSource()
        {
            var settings = Camobject.settings;
            if (IsScreen)
            {
                // videosourcestring must parse as an integer. A non-number throws, and Enable
                // catches it.
                var desktop = new DesktopStream(int.Parse(settings.videosourcestring, CultureInfo.InvariantCulture), Rectangle.Empty,
                    settings.width, settings.height, false);
                desktop.FrameInterval = 1000 / CaptureFramerate;
                return desktop;
            }
            if (IsWebcam)
            {
                var device = new VideoCaptureDevice(settings.videosourcestring);
                // The same order as the capability list the webcam was set up from.
                var capabilities = device.VideoCapabilities.OrderBy(x => x.FrameSize.Width).OrderBy(x => x.FrameSize.Height).ToList();
                // An index out of range leaves the device's own default resolution.
                if (settings.webframeratenum >= 0 && settings.webframeratenum < capabilities.Count)
                {
                    device.VideoResolution = capabilities[settings.webframeratenum];
                }
                return device;
            }
            // A case-insensitive "rtsp" prefix chooses FFMPEGStream; any other source string is
            // opened as JPEGStream2.
            if (settings.videosourcestring.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase))
            {
                return new FFMPEGStream(settings.videosourcestring);
            }
            return new JPEGStream2(settings.videosourcestring);
        }

        /// <summary>The changed fraction of the frame that counts as motion: 0.1 at sensitivity 0, 0 at 100.</summary>
        private double AlarmLevel
        {
            // Example: minsensitivity 80 gives (100 − 80) / 1000 = 0.02. Values above 100 are
            // clamped to 0.
            get { return Math.Max(0, 100 - Camobject.detector.minsensitivity) / 1000.0; }
        }

        /// <summary>
        /// Stops the camera, its sound and the recordings. isDisable also stops the timer, so the
        /// camera stays off until timer.Start(); freshView clears the picture.
        /// </summary>
        public void Disable(bool isDisable, bool freshView)
        {
            // With isDisable false the timer keeps running, and TimerTick opens the source again
            // about 5 s after the last Enable.
            if (isDisable && timer != null)
            {
                timer.Stop();
            }
            if (recorder != null)
            {
                recorder.StopSaving();
                localRecorder.StopSaving();
            }
            // Camera is cleared before disposal so the timer and other readers stop using it, and
            // the handlers are detached before Dispose.
            Camera camera = Camera;
            Camera = null;
            if (camera != null)
            {
                camera.NewFrame -= CameraNewFrame;
                camera.NewWebRTCFrame -= CameraNewWebRTCFrame;
                camera.Dispose();
            }
            if (VolumeControl != null)
            {
                VolumeControl.Disable();
                VolumeControl = null;
            }
            if (RecordingOnFly != null)
            {
                RecordingOnFly.Dispose();
                RecordingOnFly = null;
            }
            if (liveSender != null)
            {
                liveSender.StopWebRTCSender();
                liveSender = null;
            }
            Camobject.detector.isconnected = false;
            cameraStatus = CameraStatus.Disabled;
            if (freshView)
            {
                // Disposes the last frame, so the next paint shows "Connecting..." or "Camera is
                // off".
                SetFrame(null);
                Invalidate();
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            try
            {
                // A stopped camera is torn down once and then each tick returns early, while the
                // timer keeps running.
                if (Camobject.settings.IsStopCamera)
                {
                    if (Camera != null)
                    {
                        Disable(false, true);
                    }
                    return;
                }
                // A restart is asked for after a settings or device change; a source that has
                // sent nothing for 30 s is opened again.
                bool lost = Camera != null && DateTimeUtil.TotalSceondMoreThan(30, Camera.LastFrameTime)
                    && DateTimeUtil.TotalSceondMoreThan(30, lastEnableTime);
                if (Camera != null && (IsNeedRestart || lost))
                {
                    IsNeedRestart = false;
                    // Keeps the timer and the last picture. The Enable below runs in the same tick
                    // only when the last Enable is more than 5 s old, which is always true for a
                    // lost source.
                    Disable(false, false);
                }
                // Camera is also null after a failed Enable, so an open is retried every 5 s.
                if (Camera == null && DateTimeUtil.TotalSceondMoreThan(5, lastEnableTime))
                {
                    IsNeedRestart = false;
                    Enable();
                }
                if (Camera == null)
                {
                    return;
                }
                Camera.AlarmLevel = AlarmLevel;
                Camobject.detector.isconnected = Camera.IsConnected;
                // The recorders decide on each tick whether to start or stop. The local one is
                // asked only when local RTSP recording is on.
                recorder.doAutoRecording();
                if (LocalRecording)
                {
                    localRecorder.doAutoRecording();
                }
                customToolbar.ShowRecordState(Camobject.settings.IsOpenRecord, IsRecording);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        #endregion

        #region Frames and sound

        /// <summary>
        /// The swap happens under the lock and the dispose happens outside it, so painting never
        /// holds the lock during a dispose.
        /// </summary>
        private void SetFrame(SafeBitmap frame)
        {
            SafeBitmap old;
            lock (paintSync)
            {
                old = lastFrame;
                lastFrame = frame;
            }
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>A processed frame from the camera (this tile's own copy).</summary>
        private void CameraNewFrame(SafeBitmap frame)
        {
            try
            {
                // Each recorder gets its own clone, while the frame itself stays here as
                // lastFrame.
                recorder.CameraNewFrame(frame.Clone());
                if (LocalRecording)
                {
                    localRecorder.CameraNewFrame(frame.Clone());
                }
                frame.LockandExecute(() =>
                {
                    videoWidth = frame.Bitmap.Width;
                    videoHeight = frame.Bitmap.Height;
                });
                SetFrame(frame);
                if (IsHandleCreated && !IsDisposed)
                {
                    // Frames arrive off the UI thread, so the repaint is posted. It is skipped
                    // before the handle exists or after disposal.
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void CameraNewWebRTCFrame(SafeBitmap frame, string remoteID, CameraWindow cw)
        {
            try
            {
                WebRTCSender sender = liveSender;
                if (sender != null)
                {
                    sender.WebRTCSendVideo(frame, remoteID);
                }
            }
            finally
            {
                // The frame is disposed here whatever the sender does with it.
                frame.Dispose();
            }
        }

        /// <summary>A chunk of 16-bit PCM from the microphone or the screen sound.</summary>
        private void AudioData(byte[] pcm)
        {
            DateTime now = DateTime.Now;
            // Example: audiominsensitivity 70 makes the threshold 0.30. At 100 the threshold is 0,
            // so every chunk counts as audio motion.
            if (Camobject.detector.Audio && VolumeLevel.Peak(pcm, pcm.Length) >= Math.Max(0, 100 - Camobject.detector.audiominsensitivity) / 100f)
            {
                lastAudioMotion = now;
            }
            // Each consumer gets its own AudioAction wrapper over the same pcm array and
            // timestamp.
            recorder.AudioNewFrame(new AudioAction(pcm, now));
            if (LocalRecording)
            {
                localRecorder.AudioNewFrame(new AudioAction(pcm, now));
            }
            // Read once into a local so the open check and the write use the same writer. fixed
            // pins the array for the pointer WriteAudio takes.
            VideoFileWriter live = Writerlive;
            if (live != null && live.IsOpen)
            {
                unsafe
                {
                    fixed (byte* p = pcm)
                    {
                        live.WriteAudio(p, pcm.Length);
                    }
                }
            }
            WebRTCSender sender = liveSender;
            var server = MainForm.CurrentMainForm != null ? MainForm.CurrentMainForm.webRTCServer : null;
            string id = Camobject.id.ToString(CultureInfo.InvariantCulture);
            // Audio goes out only while some connected, non-local viewer watches this camera's id.
            if (sender != null && server != null && server.UserList.Values.Any(u => u.srcCameraID == id && u.isConnected && !u.islocalview))
            {
                sender.WebRTCAudioNewFrame(new AudioAction(pcm, now));
            }
        }

        #endregion

        #region Recorded files

        private string FileListPath
        {
            // Concatenates the folder and the name; with no main form this is just the bare file
            // name.
            get { return VideoCacheFolder + FileListName; }
        }

        private void LoadFileList()
        {
            string path = FileListPath;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    // Null entries are dropped. On any error the list is left as it was and the
                    // error is logged.
                    var files = (List<FilesFile>)new XmlSerializer(typeof(List<FilesFile>)).Deserialize(stream);
                    lock (FileList)
                    {
                        FileList.Clear();
                        FileList.AddRange(files.Where(f => f != null));
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>Writes the file list beside the recordings (replacing the file as a whole).</summary>
        public void SaveFileList()
        {
            if (VideoCacheFolder == "")
            {
                return;
            }
            try
            {
                List<FilesFile> files;
                lock (FileList)
                {
                    // Copied under the lock so serialising and writing to disk happen without
                    // holding it.
                    files = FileList.ToList();
                }
                string path = FileListPath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Written to a ".tmp" file first, so a failed serialisation leaves the previous
                // list untouched.
                string temp = path + ".tmp";
                using (var stream = File.Create(temp))
                {
                    new XmlSerializer(typeof(List<FilesFile>)).Serialize(stream, files);
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(temp, path);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>Drops the entries whose file is no longer on disk (cleaned up or deleted).</summary>
        public void ScanForMissingFiles()
        {
            string video = VideoCacheFolder;
            string image = ImageCacheFolder;
            int removed;
            lock (FileList)
            {
                // An entry stays if either its Filefold path or its cached file exists.
                // DurationSeconds 0 marks an image, looked up in the image folder; anything else
                // is looked up in the video folder.
                removed = FileList.RemoveAll(f => !File.Exists(f.Filefold ?? "")
                    && !File.Exists((f.DurationSeconds == 0 ? image : video) + f.FileName));
            }
            if (removed > 0)
            {
                SaveFileList();
            }
        }

        #endregion

        #region View

        /// <summary>Repaints, so the selection frame follows the selected tile.</summary>
        public void changeFocus()
        {
            Invalidate();
        }

        /// <summary>The main form went full screen: the tile shows the picture only.</summary>
        public void FullScreenMode()
        {
            // Saves the normal bounds before hiding the toolbar.
            RestoreRect = Bounds;
            fullScreen = true;
            if (customToolbar != null)
            {
                customToolbar.Visible = false;
            }
            Invalidate();
        }

        public void ExitFullScreenMode()
        {
            fullScreen = false;
            if (customToolbar != null)
            {
                customToolbar.Visible = true;
            }
            Invalidate();
        }

        /// <summary>Opens the cloud's camera pages, where the uploaded recordings are.</summary>
        public void ViewHistoryByBrownser()
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetAutoLogonUrl("/Camera/CameraList.aspx"));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int border = fullScreen ? 0 : BorderWidth;
            int toolbar = customToolbar != null && customToolbar.Visible ? customToolbar.Height : 0;
            // The area excludes the border and the visible toolbar. Math.Max(1, …) keeps the size
            // positive on a tiny tile.
            var area = new Rectangle(border, border, Math.Max(1, Width - 2 * border), Math.Max(1, Height - 2 * border - toolbar));

            // While isSmallShow holds an image, the remote viewer's picture replaces the camera
            // frame.
            SafeBitmap picture = isSmallShow && viewerfullimage != null ? viewerfullimage : lastFrame;
            bool drawn = false;
            if (picture != null)
            {
                picture.LockandExecute(() =>
                {
                    Bitmap bmp = picture.Bitmap;
                    // Fits the picture while keeping its aspect ratio. Example: a 640×400 area and
                    // a 320×240 bitmap give scale min(2, 1.667), so 533×400 is drawn 53 px in from
                    // the left.
                    double scale = Math.Min(area.Width / (double)bmp.Width, area.Height / (double)bmp.Height);
                    int w = (int)(bmp.Width * scale), h = (int)(bmp.Height * scale);
                    g.DrawImage(bmp, area.X + (area.Width - w) / 2, area.Y + (area.Height - h) / 2, w, h);
                    drawn = true;
                });
            }
            // The overlay says "Camera is off" when stopped, "Connecting..." while no picture was
            // drawn, and nothing otherwise.
            string state = Camobject.settings.IsStopCamera ? "Camera is off" : (drawn ? "" : "Connecting...");
            using (var font = new Font(Font.FontFamily, 8f))
            using (var brush = new SolidBrush(ForeColor))
            {
                g.DrawString(Camobject.name + (IsRecording ? "  [REC]" : ""), font, brush, area.X + 4, area.Y + 4);
                if (state != "")
                {
                    SizeF size = g.MeasureString(state, font);
                    g.DrawString(state, font, brush, area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2);
                }
            }
            if (border > 0)
            {
                bool selected = MainForm.CurrentMainForm != null && MainForm.CurrentMainForm.SelectedCameraWindow == this;
                using (var pen = new Pen(selected ? Color.Orange : Color.DimGray, BorderWidth))
                {
                    // A pen of width 2 drawn at (1,1) keeps the frame inside the control's edges.
                    g.DrawRectangle(pen, 1, 1, Width - BorderWidth, Height - BorderWidth);
                }
            }
        }

        #endregion

        #region Toolbar actions

        private static bool Locked
        {
            // With no configuration loaded the buttons act as unlocked.
            get { return MainForm.Conf != null && MainForm.Conf.Locked; }
        }

        /// <summary>Switches the camera off or on again.</summary>
        internal void ToggleConnect()
        {
            // ConnectCamera gets the old state and labels the button for the new one. A restarted
            // camera only re-enables the timer; TimerTick opens the source within a few seconds.
            // Stopping also stops the timer.
            bool isstop = Camobject.settings.IsStopCamera;
            customToolbar.ConnectCamera(isstop);
            Camobject.settings.IsStopCamera = !isstop;
            if (isstop)
            {
                timer.Start();
            }
            else
            {
                Disable(true, true);
            }
            SaveObjects();
        }

        /// <summary>
        /// Switches recording off, or on; with an active recording schedule the user first confirms
        /// whether to keep it (FormConfirmRecord).
        /// </summary>
        internal void ToggleRecord()
        {
            if (Camobject.settings.IsOpenRecord)
            {
                Camobject.settings.IsOpenRecord = false;
                recorder.StopSaving();
                localRecorder.StopSaving();
            }
            else
            {
                // Asks only when an active schedule has recording entries. Cancelling leaves
                // recording off and saves nothing.
                if (Camobject.schedule.active && ActiveEntries().Any(e => e.EventContent != AppResource.ScheduleEvent_FtpEnable))
                {
                    using (var confirm = new FormConfirmRecord(this))
                    {
                        if (confirm.ShowDialog(MainForm.CurrentMainForm) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                Camobject.settings.IsOpenRecord = true;
            }
            customToolbar.ShowRecordState(Camobject.settings.IsOpenRecord, IsRecording);
            SaveObjects();
        }

        internal void ShowSettings()
        {
            using (var settings = new CameraSettings(this, 0))
            {
                if (settings.ShowDialog(MainForm.CurrentMainForm) == DialogResult.OK)
                {
                    NeedMotionZones = true;
                    // The next TimerTick reopens the source with the new settings.
                    IsNeedRestart = true;
                    Invalidate();
                }
            }
        }

        internal void ShowHistory()
        {
            using (var history = new FormHistoryRecords(this))
            {
                history.ShowDialog(MainForm.CurrentMainForm);
            }
        }

        /// <summary>
        /// Asks, then takes the camera off the grid and out of the camera list; its recordings are
        /// deleted only when the user ticks that box.
        /// </summary>
        internal void ShowRemove()
        {
            using (var ask = new FormBase { Text = AppResource.FormTitl_DeleteCamera, ClientSize = new Size(380, 150), AllowResize = false,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var deleteFiles = new CheckBox { Name = "ckbDeleteFiles", Text = AppResource.DeleteRecordFiles, AutoSize = true, Location = new Point(20, 75) };
                ask.Controls.Add(new Label { Text = AppResource.AreYouSureDeleteCamera, AutoSize = true, Location = new Point(20, 45) });
                ask.Controls.Add(deleteFiles);
                ask.Controls.Add(new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new Point(190, 110) });
                ask.Controls.Add(new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(280, 110) });
                if (ask.ShowDialog(MainForm.CurrentMainForm) != DialogResult.Yes)
                {
                    return;
                }
                // The folder is read before RemoveCamera, and the delete is recursive.
                string folder = VideoCacheFolder;
                MainForm.CurrentMainForm.RemoveCamera(this);
                if (deleteFiles.Checked && folder != "" && Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        internal void ShowPublish()
        {
            using (var publish = new PublishCamera(this))
            {
                publish.ShowDialog(MainForm.CurrentMainForm);
            }
        }

        private static void SaveObjects()
        {
            if (MainForm.CurrentMainForm != null)
            {
                MainForm.CurrentMainForm.SaveObjects(false);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IsDeleted = true;
                // Stops the timer as well, so nothing can re-enable the camera. The frame is
                // disposed last.
                Disable(true, false);
                if (FtpService != null)
                {
                    FtpService.Stop();
                }
                if (timer != null)
                {
                    timer.Dispose();
                }
                SetFrame(null);
            }
            base.Dispose(disposing);
        }

        /// <summary>The strip of buttons under the picture.</summary>
        public class CameraToolbar : FlowLayoutPanel
        {
            private readonly Button btnConnect;
            private readonly Button btnRecord;

            public CameraToolbar(CameraWindow owner)
            {
                Height = 22;
                BackColor = Color.FromArgb(40, 40, 40);
                Padding = new Padding(0);
                // The connect label starts as "Stop"; Start then sets it from IsStopCamera.
                btnConnect = Add("Stop", owner.ToggleConnect);
                btnRecord = Add(owner.Camobject.settings.IsOpenRecord ? "Recording on" : "Recording off", owner.ToggleRecord);
                Add("Settings", owner.ShowSettings);
                Add("History", owner.ShowHistory);
                Add("Publish", owner.ShowPublish);
                Add(AppResource.TooltipRemove, owner.ShowRemove);
            }

            private Button Add(string text, Action action)
            {
                var button = new Button
                {
                    Text = text,
                    AutoSize = true,
                    Height = 20,
                    Margin = new Padding(1),
                    FlatStyle = FlatStyle.Flat,
                    ForeColor = Color.White,
                    Font = new Font(Font.FontFamily, 7f)
                };
                button.Click += (s, e) =>
                {
                    // The lock is checked at click time, so locking takes effect without
                    // rebuilding the buttons.
                    if (!Locked)
                    {
                        action();
                    }
                };
                Controls.Add(button);
                return button;
            }

            /// <summary>
            /// Shows the connect button for the state after a toggle from <paramref name="isstop"/>:
            /// a camera that was stopped is running, so the button offers to stop it.
            /// </summary>
            public void ConnectCamera(bool isstop)
            {
                btnConnect.Text = isstop ? "Stop" : "Start";
            }

            public void ShowRecordState(bool recordOn, bool recording)
            {
                // "Recording (REC)" appears only while recording is on and a recorder is actually
                // writing.
                btnRecord.Text = recordOn ? (recording ? "Recording (REC)" : "Recording on") : "Recording off";
            }
        }
    }
}
