/*
 * Shows one remote viewer's WebRTC session for one camera inside the main form's camera panel, and
 * feeds that session either the live camera or recorded playback through a WebRTCSender bound to
 * the matching CameraWindow. The constructor finds that CameraWindow and wires the sender.
 * CreateSession then registers a WebRtcSession in the server's UserList under remoteID + cam.ID
 * and requests an offer. After that the session drives the control through callbacks:
 * OnRenderRemote turns incoming I420 frames into a pinned RGB buffer wrapped by a Bitmap that
 * OnPaint draws, OnAudioRenderRemote plays audio through NAudio, and OnConnected,
 * onChangeLocalPlayTime and OnDisConnected switch between live and recorded playback and release
 * resources. The frame buffer and Bitmap are shared by OnRenderRemote, OnPaint and OnDisConnected
 * under remoteImgLock, and the audio player under the static locker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AForge.Controls;

using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using WebRtc.NET;
using NAudio.Wave;
namespace SecCamSystem.Controls
{
    public class ViewerWindow : AForge.Controls.PictureBox
    {

        /// <summary>
        /// Camera ID from the CameraSource; with viewID it is passed to the server in every
        /// progress sync this control sends.
        /// </summary>
        private String cameraID;
        private String viewID;
        private SecCamSystem.AppCode.WebRTCSender webRTCLocalSender;
        /// <summary>
        /// The CameraWindow whose Camobject.id matches the camera; stays null when no panel control
        /// matches.
        /// </summary>
        private CameraWindow cw;

        /// <summary>
        /// When true, OnPaint draws the camera's own frame from cw.cwPaintFrame instead of the
        /// frame received from the remote side.
        /// </summary>
        public bool isShowFullRemote;

        public bool isnormal;
        public int normalwidth;
        public int normalheight;
        public Point normalpoint;

        /// <summary>
        /// ID holds cam.ID and sessionID holds remoteID + cam.ID, the UserList key; both are set
        /// only when CreateSession gets past its early return.
        /// </summary>
        public String ID;
        public String sessionID;

        private WebRtcSession session;

        public const int screenWidth = 640;
        public const int screenHeight = 480;
        /// <summary>
        /// Bitmap over imgBufRemotePtr, plus the size it was built for; OnRenderRemote rebuilds it
        /// whenever an incoming frame has another size.
        /// </summary>
        private Bitmap remoteImg;
        private int remoteWidh;
        private int remoteHeight;

        private YUVEncoder yuvEncoder = new YUVEncoder();

        private SafeBitmap safeBitmap;

        /// <summary>
        /// Guards imgBufRemote, its pin handle, remoteImg and safeBitmap across OnRenderRemote,
        /// OnPaint and OnDisConnected.
        /// </summary>
        private readonly object remoteImgLock = new object();

        /// <summary>
        /// Pinned in CreateSession so native code can write into it through imgBufRemotePtr. A 640
        /// × 480 frame needs 1920 × 480 = 921,600 bytes, exactly this length, so it fits without
        /// regrowth.
        /// </summary>
        private unsafe byte[] imgBufRemote = new byte[921600];
        private unsafe IntPtr imgBufRemotePtr = IntPtr.Zero;
        private GCHandle imgBufRemoteHandle;

        /// <summary>
        /// NAudio output built lazily in OnAudioRenderRemote for the current audio format and torn
        /// down in OnDisConnected.
        /// </summary>
        private WaveOutEvent waveOut;
        private BufferedWaveProvider waveProvider;
        private WaveFormat waveFormat;

        /// <summary>
        /// Time the audio player was last rebuilt; incoming samples are dropped until
        /// DateTimeUtil.TotalSceondMoreThan(1, ...) reports true for it.
        /// </summary>
        private DateTime lastSetAudioPlayer = DateTime.Now;

        private const int BorderWidth = 2;

        /// <summary>
        /// Start time for recorded playback, used by OnConnected only when IsEndSearchFile is true.
        /// </summary>
        public DateTime playlocaltime;
        public Boolean IsEndSearchFile;

        /// <summary>
        /// Size set by ResetViewer; OnPaint fits the image to it when the control's aspect ratio
        /// differs from the frame's.
        /// </summary>
        private int normalWidth;
        private int normalHeight;
        private int normalY;

        /// <summary>
        /// Playback speed given to the local sender at construction.
        /// </summary>
        private double speed = 1;

        /// <summary>
        /// Order matters: the CameraWindow must be found before the WebRTCSender is built from it,
        /// and the sender's callbacks are set before CreateSession so they are in place if the
        /// session connects at once.
        /// </summary>
        public ViewerWindow(string remoteID, WebRTCServerSignalR.CameraSource cam, bool islocalview, int width, int height, double viewspeed = 1)
        {
            InitializeComponent();
            speed = viewspeed;
            viewID = remoteID;
            cameraID = cam.ID;
            // Each panel control is cast to CameraWindow, so the panel is expected to hold only
            // CameraWindow controls; the first whose Camobject.id string equals cam.ID wins.
            foreach (Control c in MainForm.CurrentMainForm._pnlCameras.Controls)
            {
                if (((CameraWindow)c).Camobject.id.ToString() == cam.ID)
                {
                    cw = ((CameraWindow)c);
                    break;
                }
            }

            webRTCLocalSender = new SecCamSystem.AppCode.WebRTCSender(cw);
            webRTCLocalSender.ChangeToLive = onChangeLocalPlayTime;
            webRTCLocalSender.SendSyncVideoProgressByRemote = SendSyncVideoProgressByRemote;
            webRTCLocalSender.speed = speed;
            if (webRTCLocalSender == null)
            {
                LogUtil.LogInfo("Fail to create local webRTCSender.");
            }

            CreateSession(remoteID, cam, islocalview, width, height);
        }

        /// <summary>A live view of the camera at its own size (FormWebRTC's tabs).</summary>
        public ViewerWindow(string remoteID, WebRTCServerSignalR.CameraSource cam) : this(remoteID, cam, false, cam.width, cam.height)
        {
        }

        /// <summary>
        /// Pins the frame buffer, builds a WebRtcSession wired to this control's callbacks, stores
        /// it in the server's UserList under remoteID + cam.ID, and finally requests an offer. Any
        /// exception is logged and swallowed, so the caller gets no signal that the session was not
        /// created.
        /// </summary>
        public unsafe void CreateSession(string remoteID, WebRTCServerSignalR.CameraSource cam, bool islocalview, int width, int height)
        {
            try
            {
                // An entry that already has a WebRtc object means a live session for this viewer
                // and camera exists; nothing is pinned or created and session stays null. Example:
                // remoteID "v1" with cam.ID "3" looks up key "v13".
                if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID + cam.ID.ToString()) && MainForm.CurrentMainForm.webRTCServer.UserList[remoteID + cam.ID.ToString()].WebRtc != null)
                {
                    return;
                }

                // Pinning keeps the garbage collector from moving imgBufRemote while native code
                // and the Bitmap use its address; the handle is freed in OnRenderRemote on
                // regrowth or in OnDisConnected.
                imgBufRemoteHandle = GCHandle.Alloc(imgBufRemote, GCHandleType.Pinned);
                imgBufRemotePtr = imgBufRemoteHandle.AddrOfPinnedObject();

                session = new WebRtcSession();
                session.remoteViewerID = remoteID;
                session.srcCameraID = cam.ID;
                session.call = Program.Conf.EnableCall ? "1" : "0";
                session.clientType = "pc";
                session.ver = Application.ProductVersion;//ProductVersion
                session.islocalview = islocalview;


                // All hooks are attached before session.CreateSession so they are in place if it
                // raises any of them during setup.
                session.OnSendMessage = OnSendMessage;
                session.OnRenderRemote = OnRenderRemote;
                session.OnAudioRenderRemote = OnAudioRenderRemote;
                session.OnDisConnected = OnDisConnected;
                session.OnViewerUIChange = OnViewerUIChange;
                session.OnConnected = OnConnected;
                session.OnChangeSpeed = OnChangeSpeed;
                session.OnChangeLocalPlayTime = onChangeLocalPlayTime;
                // OnPause is an event, subscribed with +=, while the other hooks are plain
                // delegate assignments.
                session.OnPause += new Action<string> (OnRemoteViewerChangedState);
                session.CreateSession(Program.CurrentUserName, cam, width, height,0,0);
                // Reaching here means any existing entry has a null WebRtc; it is removed, its
                // Cancel token is cancelled if not yet cancelled, and the new session takes its
                // key.
                if (!MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID + cam.ID.ToString()))
                {
                    MainForm.CurrentMainForm.webRTCServer.UserList[remoteID + cam.ID.ToString()] = session;
                }
                else
                {
                    WebRtcSession webRtcSession2;
                    MainForm.CurrentMainForm.webRTCServer.UserList.TryRemove(remoteID + cam.ID.ToString(), out webRtcSession2);
                    if (!webRtcSession2.Cancel.IsCancellationRequested)
                    {
                        webRtcSession2.Cancel.Cancel();
                    }
                    MainForm.CurrentMainForm.webRTCServer.UserList[remoteID + cam.ID.ToString()] = session;
                }
                ID = cam.ID;
                this.sessionID = remoteID + cam.ID.ToString();
                if (!MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID + cam.ID.ToString()))
                {
                    string strKey = remoteID + cam.ID.ToString();
                    MainForm.CurrentMainForm.webRTCServer.UserList[strKey] = session;
                    MainForm.CurrentMainForm.webRTCServer.AddCandidates(strKey);
                    LogUtil.LogInfo("Add session to list.");

                }

                // OnOfferRequest uses session.WebRtc, so it runs last, after the session is
                // created and registered.
                isnormal = true;
                OnOfferRequest();

            }
            catch (Exception e)
            {
                LogUtil.LogError(e);
            }
        }

        /// <summary>
        /// Called by the session with an I420 frame; converts it into imgBufRemote as 24-bit RGB,
        /// publishes a SafeBitmap over it to the CameraWindow, and asks for a repaint. A zero
        /// imgBufRemotePtr means the viewer was disconnected, and the frame is ignored.
        /// </summary>
        public unsafe void OnRenderRemote(byte* yuv, uint w, uint h)
        {
            try
            {
                // Computed in long because the row size (w * 3 rounded up to a multiple of four)
                // times h can overflow uint on large frames. Anything above int.MaxValue is
                // dropped, since array and Bitmap sizes take int. Example: 1920 × 1080 × 3 =
                // 6,220,800 bytes, which forces a regrow of the 921,600-byte default.
                long needed = (((long)w * 3 + 3) & ~3L) * h;
                if (needed > int.MaxValue)
                {
                    return;
                }
                lock (remoteImgLock)
                {
                if (imgBufRemotePtr == IntPtr.Zero)
                {
                    return;
                }
                // The old Bitmap points into the old buffer, so it is disposed before the buffer
                // is replaced, and the old handle is freed only after the new one is pinned and
                // the pointer switched.
                if (needed > imgBufRemote.Length)
                {
                    if (remoteImg != null)
                    {
                        remoteImg.Dispose();
                        remoteImg = null;
                    }
                    GCHandle oldHandle = imgBufRemoteHandle;
                    imgBufRemote = new byte[needed];
                    imgBufRemoteHandle = GCHandle.Alloc(imgBufRemote, GCHandleType.Pinned);
                    imgBufRemotePtr = imgBufRemoteHandle.AddrOfPinnedObject();
                    if (oldHandle.IsAllocated)
                    {
                        oldHandle.Free();
                    }
                }

                // Row size rounded up to four bytes, as a GDI+ Bitmap stride must be: w = 641
                // gives 1923 rounded to 1924.
                int stride = ((int)w * 3 + 3) & ~3;
                if (remoteImg == null)
                {
                    remoteWidh = (int)w;
                    remoteHeight = (int)h;
                    // The Bitmap wraps imgBufRemotePtr rather than copying it, so each
                    // EncodeI420toRGB24 call below updates its pixels in place. Rows are w * 3
                    // bytes padded to a multiple of four: 640 wide gives 1920 bytes per row.
                    remoteImg = new Bitmap((int)w, (int)h, stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, imgBufRemotePtr);
                }
                else
                {
                    // A size change rebuilds the Bitmap over the current pointer, which the
                    // regrowth above may have just changed.
                    if (remoteWidh != w || remoteHeight != h)
                    {
                        remoteImg.Dispose();
                        remoteWidh = (int)w;
                        remoteHeight = (int)h;
                        remoteImg = new Bitmap((int)w, (int)h, stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, imgBufRemotePtr);
                    };
                }

                yuvEncoder.EncodeI420toRGB24(yuv, w, h, (byte*)imgBufRemotePtr.ToPointer());
                // The loop treats the encoder output as rows packed back to back at w * 3 bytes
                // and moves each to its padded offset row * stride, from the last row down so no
                // row is overwritten before it moves; row 0 is already in place. It runs only when
                // padding exists: w = 641 moves row 1 from offset 1923 to 1924, while w = 640
                // skips it.
                for (int row = (int)h - 1; row > 0 && stride != (int)w * 3; row--)
                {
                    Array.Copy(imgBufRemote, row * (int)w * 3, imgBufRemote, row * stride, (int)w * 3);
                }

                // A new SafeBitmap wraps the same Bitmap each frame; the CameraWindow reads it
                // through viewerfullimage, which OnDisConnected clears only if it still holds this
                // one.
                safeBitmap = new SafeBitmap(remoteImg);
                this.cw.viewerfullimage = safeBitmap;
                }
                // Invalidate is called after the lock is released, and OnPaint takes the lock
                // again to draw.
                this.Invalidate();


            }
            catch (Exception e)
            {
                TALRORO.Common.Util.LogUtil.LogError(e);
            }
        }

        /// <summary>
        /// Turns on double-buffered user painting and starts hidden; OnViewerUIChange makes the
        /// control visible.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ViewerWindow
            // 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);//重绘双缓冲 
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);//禁止擦除背景. 
            this.SetStyle(ControlStyles.UserPaint, true);//自行绘制 
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MinimumSize = new System.Drawing.Size(80, 60);
            this.Size = new System.Drawing.Size(240, 180);
            this.Visible = false;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Plays remote audio when calls are enabled. The player is rebuilt whenever the sample
        /// rate, bit depth or channel count changes, so each chunk is queued in the format the
        /// player was built for.
        /// </summary>
        unsafe void OnAudioRenderRemote(byte* audio_data, int bits_per_sample, int sample_rate, uint number_of_channels, uint number_of_frames)
        {
            if (!Program.Conf.EnableCall)
            {
                return;
            }
            // locker is static, so the audio callbacks and the player teardown in OnDisConnected
            // of every ViewerWindow run one at a time.
            lock (locker)
            {
                try
                {
                    if (waveOut == null || waveFormat == null ||
               waveFormat.SampleRate != sample_rate ||
               waveFormat.BitsPerSample != bits_per_sample ||
               waveFormat.Channels != number_of_channels)
                    {

                        if (waveOut != null)
                        {
                            waveOut.Stop();
                            waveOut.Dispose();
                            waveOut = null;
                        }

                        if (waveOut == null)
                        {
                            lastSetAudioPlayer = DateTime.Now;
                            waveOut = new WaveOutEvent();
                            int bytesPerSample = bits_per_sample / 8;
                            waveFormat = new WaveFormat(sample_rate, bits_per_sample, (int)number_of_channels);
                            LogUtil.LogInfo("sample_rate:" + sample_rate.ToString() + "bits_per_sample: " + bits_per_sample.ToString() + "number_of_channels: " + number_of_channels.ToString());
                            waveProvider = new BufferedWaveProvider(waveFormat);
                            // A 300 ms buffer that drops samples on overflow keeps queued audio
                            // short instead of letting it grow or throw when data arrives faster
                            // than it plays.
                            waveProvider.BufferDuration = TimeSpan.FromMilliseconds(300);
                            waveProvider.DiscardOnBufferOverflow = true;
                            // With ReadFully false the provider returns only what it holds, so
                            // output can stop when the buffer runs dry; the PlaybackState check
                            // below starts it again.
                            waveProvider.ReadFully = false;
                            waveOut.Volume = 1;

                            waveOut.PlaybackStopped += delegate (object o, StoppedEventArgs sea)
                            {

                            };
                            waveOut.Init(waveProvider);
                            waveOut.Play();
                        }
                    }

                    // Bytes in this chunk are channels × frames × bits / 8, e.g. 2 × 480 × 16 / 8
                    // = 1920 bytes.
                    int len = (int)(number_of_channels * number_of_frames * bits_per_sample / 8);

                    {
                        // Samples are queued only once TotalSceondMoreThan reports true for the
                        // last rebuild time, so chunks arriving right after a rebuild are dropped.
                        if (DateTimeUtil.TotalSceondMoreThan(1, lastSetAudioPlayer))
                        {
                            byte[] bytes = new byte[len];
                            Marshal.Copy((IntPtr)audio_data, bytes, 0, len);
                            waveProvider.AddSamples(bytes, 0, bytes.Length);
                        }
                    }
                    if (waveOut.PlaybackState == PlaybackState.Stopped)
                    {
                        waveOut.Play();
                    }
                }
                catch (Exception ex)
                {
                    // Clearing waveOut makes the next call rebuild the player.
                    waveOut = null;
                }
            }
        }

        private static Object locker = new Object();

        /// <summary>
        /// Draws either the camera's own frame (isShowFullRemote) or the last remote frame, centred
        /// and fitted to the control, then the selection border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            DateTime start = DateTime.Now;

            Graphics gCam = pe.Graphics;

            SolidBrush whiteBrush = new SolidBrush(Color.White);
            var rect = this.ClientRectangle;
            PointF dateLocation = new PointF(5, rect.Height - 15);

            // Defaults used when the control's aspect ratio already matches the image's.
            int paintWidth = 240;
            int paintHeight = 180;

            try
            {
                if (this.isShowFullRemote == true)
                {
                    if (this.cw != null && this.cw.cwPaintFrame != null)
                    {
                        // Drawing uses a clone of cwPaintFrame, which is disposed right after
                        // drawing.
                        var cameraframe = this.cw.cwPaintFrame.Clone();
                        cameraframe.LockandExecute(() =>
                        {
                            var image = cameraframe.Bitmap;
                            // Aspect ratios are compared in integer arithmetic. Example: control
                            // and normal size 320 × 240, image 640 × 360: 240 × 640 / 360 = 426 ≠
                            // 320; dd = 320 × 360 / 640 = 180 < 240, so it paints 320 × 180 with
                            // its top at (240 − 180) / 2 = 30.
                            if (this.Height * image.Width / image.Height != this.Width)
                            {
                                int dd = normalWidth * image.Height / image.Width;
                                if (dd < this.Height)
                                {

                                    paintHeight = normalWidth * image.Height / image.Width;
                                    paintWidth = normalWidth;
                                }
                                else if (dd > this.Height)
                                {
                                    paintHeight = normalHeight;
                                    paintWidth = normalHeight * image.Width / image.Height;
                                }
                                else
                                {
                                    paintWidth = normalWidth;
                                }
                            }

                            Rectangle cwRect = new Rectangle((this.Width - paintWidth) / 2, (this.Height - paintHeight) / 2, this.Width, this.Height);
                            gCam.Clear(MainForm.BackgroundColor);
                            ImageUtil.DrawimageUniform(cwRect, gCam, image, 0, 0);
                        });
                        cameraframe.Dispose();

                    }
                }
                else if (remoteImg != null)
                {
                    // Same fitting as the branch above, done under remoteImgLock so OnRenderRemote
                    // and OnDisConnected cannot swap or dispose the Bitmap mid-draw.
                    lock (remoteImgLock)
                    {
                    safeBitmap.LockandExecute(() =>
                    {
                        var image = safeBitmap.Bitmap;
                        if (this.Height * image.Width / image.Height != this.Width)
                        {
                            int dd = normalWidth * image.Height / image.Width;
                            if (dd < this.Height)
                            {

                                paintHeight = normalWidth * image.Height / image.Width;
                                paintWidth = normalWidth;
                            }
                            else if (dd > this.Height)
                            {
                                paintHeight = normalHeight;
                                paintWidth = normalHeight * image.Width / image.Height;
                            }
                            else
                            {
                                paintWidth = normalWidth;
                            }
                        }

                        Rectangle cwRect = new Rectangle((this.Width - paintWidth) / 2, (this.Height - paintHeight) / 2, this.Width, this.Height);
                        gCam.Clear(MainForm.BackgroundColor);
                        ImageUtil.DrawimageUniform(cwRect, gCam, image, 0, 0);
                    });
                    }

                }


            }
            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
            // Drawn outside the try, so the border appears even when drawing the image failed; it
            // is highlighted when this is the main form's selected viewer.
            System.Drawing.Color borderColor = MainForm.BorderDefaultColor;
            if (this == MainForm.CurrentMainForm.SelectedViewerWindow)
            {
                borderColor = MainForm.BorderHighlightColor;
            }

            SolidBrush brush = new SolidBrush(borderColor);
            Pen p = new Pen(brush, 2);
            gCam.DrawRectangle(p, 0, 0, rect.Width - 1, rect.Height - 1);
            p.Dispose();
            brush.Dispose();
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Gaining focus makes this the main form's selected viewer, which decides the highlighted
        /// border colour.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            MainForm.CurrentMainForm.SelectViewerUpdate(this);
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Redraws only the border straight onto the control, without a full repaint, in the colour
        /// for its current selection state.
        /// </summary>
        public void changeFocus()
        {
            Graphics g = this.CreateGraphics();



            System.Drawing.Color borderColor = MainForm.BorderDefaultColor;
            if (this == MainForm.CurrentMainForm.SelectedViewerWindow)
            {
                borderColor = MainForm.BorderHighlightColor;
            }

            SolidBrush brush = new SolidBrush(borderColor);
            Pen p = new Pen(brush, 2);

            var rect = this.ClientRectangle;
            g.DrawRectangle(p, 0, 0, rect.Width - 1, rect.Height - 1);
            p.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Forwards the session's signaling messages to the server connection.
        /// </summary>
        void OnSendMessage(string msg, string sourceCameraID, string destRemoteViewerID)
        {
            MainForm.CurrentMainForm.webRTCServer.OnSendMessage(msg, sourceCameraID, destRemoteViewerID);
        }

        /// <summary>
        /// State "0" pauses streaming to the remote viewer; any other value resumes it.
        /// </summary>
        private void OnRemoteViewerChangedState(string state)
        {
            if (this.session == null)
            {
                return;
            }

            if(state == "0")
            { 
                session.IsStreamingPaused = true;
            }
            else
            {
                session.IsStreamingPaused = false;
            }
        }

        /// <summary>
        /// Sends the camera property first: isStopCamera is "0" when the camera is stopped and "1"
        /// when running, while the record flag is "1" when recording is on. Then a local view
        /// starts recorded playback at playlocaltime from index 0 only if IsEndSearchFile is set,
        /// and a live view sends the server a progress sync stamped with the current time.
        /// </summary>
        void OnConnected(string destRemoteViewerID)
        {
            string isStopCamera = this.cw.Camobject.settings.IsStopCamera ? "0" : "1";
            string openrecordstate = this.cw.Camobject.settings.IsOpenRecord ? "1" : "0";

            if (Program.Conf.EnableRemoteCameraControl)
            {
                session.SendCamProperty(isStopCamera, openrecordstate, cw.recordInSchedule, "", "", "", false);
            }
            else
            {
                this.session.SendCommond("camproperty");
            }
            if (session.islocalview)
            {
                if (this.webRTCLocalSender == null)
                {
                    return;
                }
                webRTCLocalSender.sessionID = this.sessionID;
                if (this.IsEndSearchFile)
                {
                    webRTCLocalSender.currentindex = 0;
                    webRTCLocalSender.StartPlaying(this.playlocaltime);
                }
            }
            else
            {
                MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(DateTime.Now, "0", cameraID, viewID, "1", "1", cw.cameraStatus);
            }
        }
        /// <summary>
        /// The parameter hides the speed field, so only the sender's speed changes here; the field
        /// keeps its constructor value.
        /// </summary>
        void OnChangeSpeed(double speed)
        {
            try
            {
                if (this.webRTCLocalSender != null)
                {
                    webRTCLocalSender.speed = speed;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Switches between live and recorded playback for a requested time; the sender's
        /// ChangeToLive and the session both call it. Past the null check, a time later than now
        /// always means live: clear islocalview, restore the call flag, resend the camera property,
        /// stop the sender and send a live sync. An earlier time while already local only restarts
        /// the sender at that time; while live it sets islocalview, sets the call flag to "0",
        /// resends the property and starts playing from index 0.
        /// </summary>
        private void onChangeLocalPlayTime(DateTime dateTime)
        {
            if (this.webRTCLocalSender == null)
            {
                return;
            }
            if (this.session.islocalview)
            {
                if (dateTime > DateTime.Now)
                {
                    this.session.islocalview = false;
                    this.session.call = Program.Conf.EnableCall ? "1" : "0";
                    string isStopCamera = this.cw.Camobject.settings.IsStopCamera ? "0" : "1";
                    string openrecordstate = this.cw.Camobject.settings.IsOpenRecord ? "1" : "0";
                    if (Program.Conf.EnableRemoteCameraControl)
                    {
                        session.SendCamProperty(isStopCamera, openrecordstate, cw.recordInSchedule, "", "", "", false);
                    }
                    else
                    {
                        this.session.SendCommond("camproperty");
                    }
                    this.webRTCLocalSender.viewStop();
                    MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(DateTime.Now, "0", cameraID, viewID, "1", "1", cw.cameraStatus);
                }
                else
                {

                    this.webRTCLocalSender.viewStop();
                    webRTCLocalSender.sessionID = this.sessionID;
                    webRTCLocalSender.currentindex = 0;
                    webRTCLocalSender.StartPlaying(dateTime);
                }
            }
            else
            {
                if (dateTime > DateTime.Now)
                {
                    this.session.islocalview = false;
                    this.session.call = Program.Conf.EnableCall ? "1" : "0";
                    string isStopCamera = this.cw.Camobject.settings.IsStopCamera ? "0" : "1";
                    string openrecordstate = this.cw.Camobject.settings.IsOpenRecord ? "1" : "0";
                    if (Program.Conf.EnableRemoteCameraControl)
                    {
                        session.SendCamProperty(isStopCamera, openrecordstate, cw.recordInSchedule, "", "", "", false);
                    }
                    else
                    {
                        this.session.SendCommond("camproperty");
                    }
                    this.webRTCLocalSender.viewStop();
                    MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(DateTime.Now, "0", cameraID, viewID, "1", "1", cw.cameraStatus);
                }
                else
                {
                    this.session.islocalview = true;
                    this.session.call = "0";

                    string isStopCamera = this.cw.Camobject.settings.IsStopCamera ? "0" : "1";
                    string openrecordstate = this.cw.Camobject.settings.IsOpenRecord ? "1" : "0";
                    if (Program.Conf.EnableRemoteCameraControl)
                    {
                        session.SendCamProperty(isStopCamera, openrecordstate, cw.recordInSchedule, "", "", "", false);
                    }
                    else
                    {
                        this.session.SendCommond("camproperty");
                    }
                    webRTCLocalSender.sessionID = this.sessionID;
                    webRTCLocalSender.currentindex = 0;
                    webRTCLocalSender.StartPlaying(dateTime);
                }
            }
        }

        /// <summary>
        /// Adds this viewer's camera and viewer IDs to the progress sync the local sender reports.
        /// </summary>
        void SendSyncVideoProgressByRemote(DateTime dateTime, string fileStatus, string status, string speedMode, SignalRConnHub.CameraStatus cameraStatus)
        {
            MainForm.CurrentMainForm.webRTCServer.SendSyncVideoProgressByRemote(dateTime, fileStatus, cameraID, viewID, status, speedMode, cameraStatus);
        }


        /// <summary>
        /// Releases everything tied to the session in order: local playback, then audio under
        /// locker, then the image under remoteImgLock, and last removes the control from the main
        /// form.
        /// </summary>
        void OnDisConnected(string destRemoteViewerID)
        {
            if (this.session.islocalview)
            {
                stopLocalView();
            }

            if (this.waveProvider != null)
            {
                this.waveProvider.ClearBuffer();
            }

            lock (locker)
            {
                if (this.waveOut != null)
                {
                    this.waveOut.Stop();
                    this.waveOut.Dispose();
                    this.waveOut = null;
                }
            }

            // The Bitmap points into the pinned buffer, so it is disposed before the handle is
            // freed; a zero pointer makes any later OnRenderRemote return early. viewerfullimage
            // is cleared only when it still holds this viewer's SafeBitmap.
            lock (remoteImgLock)
            {
                if (this.cw != null && this.safeBitmap != null && this.cw.viewerfullimage == this.safeBitmap)
                {
                    this.cw.viewerfullimage = null;
                }
                if (remoteImg != null)
                {
                    remoteImg.Dispose();
                    remoteImg = null;
                }
                if (imgBufRemoteHandle.IsAllocated)
                {
                    imgBufRemoteHandle.Free();
                }
                imgBufRemotePtr = IntPtr.Zero;
            }

            MainForm.CurrentMainForm.RemoveCameraRTC(this);



        }
        public void stopLocalView()
        {
            if (webRTCLocalSender == null)
            {
                return;
            }
            webRTCLocalSender.Close();
        }


        /// <summary>
        /// Sets the control's size and position and stores the normal size OnPaint fits images to;
        /// normalY is the bottom edge, e.g. Y 100 with height 180 gives 280.
        /// </summary>
        public void ResetViewer(int width, int height, Point p)
        {
            this.Width = width;
            this.normalWidth = width;
            this.Height = height;
            this.normalHeight = height;
            this.Location = p;
            this.normalY = p.Y + height;
        }
        /// <summary>
        /// Hands the main form's offer message to the session's WebRtc object, so session must
        /// already exist.
        /// </summary>
        void OnOfferRequest()
        {
            session.WebRtc.OnOfferRequest(MainForm.CurrentMainForm.offermessgae);
        }

        /// <summary>
        /// Runs method on the UI thread synchronously: Invoke blocks the caller until it finishes.
        /// </summary>
        public void UIThread(MethodInvoker method)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method.Invoke();
            }
        }

        /// <summary>
        /// Shows or hides this viewer for its camera and keeps MainForm.Viewerlist counting shown
        /// viewers per camera ID. With calls disabled a show request is ignored, but a hide still
        /// runs.
        /// </summary>
        private void OnViewerUIChange(bool isShow)
        {
            if (Program.Conf.EnableCall == false && isShow == true)
            {
                return;
            }
            UIThread(() =>
            {
                // Every matching camera window is handled, as the loop has no break; the local cw
                // hides the field.
                foreach (Control ctl in MainForm.CurrentMainForm._pnlCameras.Controls)
                {
                    CameraWindow cw = ((CameraWindow)ctl);
                    if (((CameraWindow)ctl).Camobject.id.ToString() == ID)
                    {
                        if (cw.RecordingOnFly != null)
                        {
                            cw.RecordingOnFly.StopRecordSpeaker(isShow);

                        }
                        // A missing or non-positive count restarts at 1; otherwise it rises by
                        // one, e.g. 2 becomes 3.
                        if (isShow == true)
                        {
                            this.Visible = true;
                            this.BringToFront();
                            if (MainForm.CurrentMainForm.Viewerlist.ContainsKey(ID.ToString()) && MainForm.CurrentMainForm.Viewerlist[ID.ToString()] > 0)
                            {
                                MainForm.CurrentMainForm.Viewerlist[ID.ToString()] = MainForm.CurrentMainForm.Viewerlist[ID.ToString()] + 1;
                            }
                            else
                            {
                                MainForm.CurrentMainForm.Viewerlist[ID.ToString()] = 1;
                            }
                        }
                        else
                        {
                            this.Visible = false;


                            // The count only drops while above zero, so it never goes negative: 1
                            // becomes 0, and 0 stays 0.
                            if (MainForm.CurrentMainForm.Viewerlist.ContainsKey(ID.ToString()) && MainForm.CurrentMainForm.Viewerlist[ID.ToString()] > 0)
                            {
                                MainForm.CurrentMainForm.Viewerlist[ID.ToString()] = MainForm.CurrentMainForm.Viewerlist[ID.ToString()] - 1;
                            }

                        }
                        // Called with the camera window after each show or hide, once the count is
                        // updated.
                        MainForm.CurrentMainForm.setViewerSize(cw);
                    }
                }

            });

        }



    }
}
