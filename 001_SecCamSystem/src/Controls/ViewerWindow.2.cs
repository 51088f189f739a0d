/*
 * Shows the remote WebRTC video for one camera and plays that session's audio. The constructor
 * creates a WebRtcSession keyed by the remote viewer ID plus the camera ID in the server's
 * UserList. It wires the session callbacks, passes the stored offer, and finds the matching
 * CameraWindow on the main form. Decoded frames arrive in OnRenderRemote and are converted to
 * RGB24 in a pinned buffer that backs remoteImg. OnPaint draws that image, or the camera's own
 * frame in full-remote mode, resizing the window to the image's aspect ratio within the size given
 * to ResetViewer and anchoring it above the camera window's bottom. OnViewerUIChange shows or
 * hides the window and keeps a per-camera count of visible viewers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.Util;
using System.Runtime.InteropServices;
using AForge.Controls;
using TALRORO.Common.WebRTC;
using NAudio.Wave;
using WebRtc.NET;

namespace SecCamSystem.Controls
{ 
	#region ViewerWindow
    public class ViewerWindow : AForge.Controls.PictureBox
	{
		private CameraWindow cw;
		/// <summary>
		/// When set, OnPaint draws the camera window's own frame instead of the remote image, and
		/// hands this window's frame to cw.viewerfullimage.
		/// </summary>
		public bool isShowFullRemote ;
        public bool isnormal;
		public int normalwidth;
		public int normalheight;
		public Point normalpoint;


		public long ID;

        public string sessionID;

        private WebRtcSession session;

        /// <summary>
        /// The buffer starts at 640*480*3 = 921600 bytes. Larger frames make EnsureRemoteBuffer
        /// allocate a bigger one.
        /// </summary>
        public const int screenWidth = 640;
        public const int screenHeight = 480;
        
        private readonly YUVEncoder yuvEncoder = new YUVEncoder();
        private byte[] imgBufRemote = new byte[screenWidth * screenHeight * 3];
        /// <summary>
        /// This points into imgBufRemote while it is pinned. It is replaced whenever the buffer is
        /// reallocated.
        /// </summary>
        private IntPtr imgBufRemotePtr = IntPtr.Zero;
        private GCHandle imgBufRemoteHandle;

        private Bitmap remoteImg;
        private readonly object remoteImgLock = new object();
        /// <summary>
        /// Makes sure MainForm.GetMemory runs only once, after the first rendered frame.
        /// </summary>
        private bool isupdatememory = false;
        private SafeBitmap safeBitmap;
        public ViewerWindow(string remoteID, WebRTCServerSignalR.CameraSource cam)
		{
			InitializeComponent();
            
            CreateSession(remoteID, cam);
		}

        #region private methods
        private unsafe void CreateSession(string remoteID, WebRTCServerSignalR.CameraSource cam)
        {
            try
            {
                // If a session with a WebRtc object already exists for this viewer and camera,
                // nothing is set up. No buffer is pinned, session stays null, ID and sessionID
                // keep their defaults, and cw stays null.
                if (MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID+cam.ID.ToString())
                    && MainForm.CurrentMainForm.webRTCServer.UserList[remoteID+cam.ID.ToString()].WebRtc!=null)
                {
                    return;
                }
                // The buffer is pinned before the session is created, so imgBufRemotePtr is valid
                // when frames start arriving.
                imgBufRemoteHandle = System.Runtime.InteropServices.GCHandle.Alloc(imgBufRemote, System.Runtime.InteropServices.GCHandleType.Pinned);
                imgBufRemotePtr = imgBufRemoteHandle.AddrOfPinnedObject();
                session = new WebRtcSession{remoteViewerID = remoteID,srcCameraID = cam.ID,call = Program.Conf.EnableCall ? "1" : "0"};
                session.OnSendMessage += this.OnSendMessage;
                session.OnRenderRemote += OnRenderRemote;
                session.OnAudioRenderRemote += OnAudioRenderRemote;
                session.OnDisConnected += OnDisConnected;
                session.OnViewerUIChange += OnViewerUIChange;
                session.CreateSession(Program.CurrentUserName, cam);
                // The new session is stored only when the key is absent. An existing entry whose
                // WebRtc is null is left in place.
                if (!MainForm.CurrentMainForm.webRTCServer.UserList.ContainsKey(remoteID + cam.ID.ToString()))
                {
                    MainForm.CurrentMainForm.webRTCServer.UserList[remoteID + cam.ID.ToString()] = session;
                }

                this.ID = cam.ID;
                this.sessionID = remoteID + cam.ID.ToString();
                isnormal = true;

                this.OnOfferRequest();

                // Every control in the camera panel is cast to CameraWindow. Any other control
                // throws, the exception is logged, and cw stays null.
                foreach (Control con in MainForm.CurrentMainForm._pnlCameras.Controls)
                { 
                    CameraWindow cameraWindow = (CameraWindow)con;
                    if (cameraWindow.Camobject.id == this.ID)
                    {
                        this.cw = cameraWindow;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void EnsureRemoteBuffer(uint w, uint h)
        {
            // Counted in long so that the row size (w*3 rounded up to a multiple of four) times h
            // can be checked against int.MaxValue before the array is allocated. For example,
            // 1280x720 needs 2764800 bytes.
            long required = (((long)w * 3 + 3) & ~3L) * h;
            // A zero width or height, or a frame too large for an int-sized array, is rejected.
            // OnRenderRemote's catch then logs it and skips the frame.
            if (w == 0 || h == 0 || required > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException("w", "invalid remote frame size: " + w + "x" + h);
            }
            // The buffer only grows. Frames that fit reuse the existing array and pointer.
            if (required <= imgBufRemote.Length)
            {
                return;
            }
            // The bitmap reads straight from the buffer memory, so it is disposed before that
            // memory is unpinned.
            if (remoteImg != null)
            {
                remoteImg.Dispose();
                remoteImg = null;
            }
            if (imgBufRemoteHandle.IsAllocated)
            {
                imgBufRemoteHandle.Free();
            }
            imgBufRemote = new byte[required];
            imgBufRemoteHandle = GCHandle.Alloc(imgBufRemote, GCHandleType.Pinned);
            imgBufRemotePtr = imgBufRemoteHandle.AddrOfPinnedObject();
        }

        public unsafe void OnRenderRemote(byte* yuv, uint w, uint h)
        {
            try
            {
                // remoteImgLock is also taken by OnPaint, so the buffer, remoteImg and safeBitmap
                // are never swapped while the image is being drawn.
                lock (remoteImgLock)
                {
                EnsureRemoteBuffer(w, h);
                // Each row is w*3 bytes rounded up to a multiple of four. For example, w=641 gives
                // 1923, rounded to 1924.
                int stride = ((int)w * 3 + 3) & ~3;
                if (remoteImg == null)
                {
                    // The Bitmap shares the pinned buffer, with rows of w*3 bytes padded to a
                    // multiple of four, so decoding into the buffer updates the image in place.
                    remoteImg = new Bitmap((int)w, (int)h, stride,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb, imgBufRemotePtr);
                }
                else if (remoteImg.Width != (int)w || remoteImg.Height != (int) h)
                {
                    remoteImg.Dispose();   
                    remoteImg = new Bitmap((int)w, (int)h, stride,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb, imgBufRemotePtr);
                 }

                // The converter writes rows packed at w*3 bytes each.
                yuvEncoder.EncodeI420toRGB24(yuv, w, h, (byte*)((IntPtr)imgBufRemotePtr).ToPointer());
                // Packed rows are moved to their padded positions, working from the bottom up so
                // no row is overwritten before it is copied. Row 0 is already in place. For w=641,
                // row 1 moves from offset 1923 to 1924. The loop does nothing when w*3 is already
                // a multiple of four, as with 640.
                for (int row = (int)h - 1; row > 0 && stride != (int)w * 3; row--)
                {
                    Array.Copy(imgBufRemote, row * (int)w * 3, imgBufRemote, row * stride, (int)w * 3);
                }
                // A new SafeBitmap wraps the same bitmap on each frame. OnPaint uses it for its
                // locked drawing.
                this.safeBitmap = new SafeBitmap(remoteImg);     
                }
                Image = remoteImg;
                if (!isupdatememory)
                {
                    MainForm.CurrentMainForm.GetMemory();
                    isupdatememory = true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
#endregion
		private void InitializeComponent()
		{
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ViewerWindow
            // 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.Cursor = Cursors.Hand;
			this.MinimumSize = new System.Drawing.Size(64, 46);
			this.Size = new System.Drawing.Size(320, 240);
            this.Visible = false;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

        private const int BorderWidth = 2;
        private int normalWidth;
        private int normalHeight;
        private int normalY;

        private static Object locker = new Object();
        /// <summary>
        /// Receives raw PCM from the session and queues it for playback.
        /// </summary>
        private unsafe void OnAudioRenderRemote(byte* audio_data, int bits_per_sample, int sample_rate,
            uint number_of_channels, uint number_of_frames)
        {
            if(!Program.Conf.EnableCall) return;
            // locker is static, so audio callbacks from all viewer windows run one at a time.
            lock (locker)
            {
                try
                {
                    //if new or diffrent
                    if (Wo == null || wf == null || wf.SampleRate != sample_rate
                   || wf.BitsPerSample != bits_per_sample || wf.Channels != number_of_channels)
                    {
                        if (Wo != null)
                        {
                            Wo.Stop();
                            Wo.Dispose();
                            Wo = null;
                        }
                        if (Wo == null)
                        {
                            this.Wo = new WaveOutEvent();                         
                            int bytes_per_frame = bits_per_sample / 8;

                            wf = new WaveFormat(sample_rate, bits_per_sample, (int)number_of_channels);
                            
                            LogUtil.LogInfo("sample_rate:" + sample_rate + "bits_per_sample: " + bits_per_sample + "number_of_channels: " + number_of_channels);
                            bwp = new BufferedWaveProvider(wf);
                            // Up to 300 ms is buffered, and samples arriving while the buffer is
                            // full are dropped, which keeps delay bounded. With ReadFully off,
                            // playback can stop once the buffer runs dry, which is why Play is
                            // called again below.
                            bwp.BufferDuration = TimeSpan.FromMilliseconds(300);
                            bwp.DiscardOnBufferOverflow = true;
                            bwp.ReadFully = false;
                            this.Wo.Volume = 1.0f;
                            Wo.PlaybackStopped += (o, sea) =>
                            {
                            };
                            Wo.Init(bwp);
                            Wo.Play();
                        }
                    }

                    // use bwp ,avoid thread delay

                    int buffer_len = (int)(number_of_channels * number_of_frames * bits_per_sample / 8);

                    byte[] data = new byte[buffer_len];
                    Marshal.Copy((IntPtr)audio_data, data, 0, buffer_len);

                    bwp.AddSamples(data, 0, data.Length);
                    if (Wo.PlaybackState == PlaybackState.Stopped)
                    {
                        Wo.Play();
                    }

                }
                catch(Exception ex)
                {
                    // Clearing Wo makes the next callback build a new output device.
                    Wo = null;
                    return;
                }
            }
        }

        private WaveFormat wf;
        private BufferedWaveProvider bwp;
        private WaveOutEvent Wo;

		protected override void OnPaint(PaintEventArgs pe)
		{
            DateTime tm = DateTime.Now;
              Graphics gCam = pe.Graphics;
            SolidBrush titlebrush = new SolidBrush(Color.White);
            Rectangle r = this.ClientRectangle;
            PointF textpoint = new PointF(5, r.Height - 15);
            try
            {
                if (isShowFullRemote)
                {
                    if (cw != null && cw.paintFrame != null)
                    {
                        cw.viewerfullimage = this.safeBitmap;
                        SafeBitmap cameraframe = cw.paintFrame;
                        cameraframe.LockandExecute(() =>
                        {
                            Bitmap remoteImage = cameraframe.Bitmap;

                            // The window is resized when its aspect ratio differs from the
                            // image's, fitting within normalWidth by normalHeight. For example, at
                            // 320x240 a 640x360 image gives dd=180, so the window becomes 320x180.
                            // A 480x640 image gives dd=426, so the window becomes 180x240.
                            if (this.Height * remoteImage.Width / remoteImage.Height != this.Width)
                            {
                                int dd = normalWidth * remoteImage.Height / remoteImage.Width;
                                if (dd < this.Height)
                                {
                                    this.Height = normalWidth * remoteImage.Height / remoteImage.Width;
                                    this.Width = normalWidth;
                                }
                                else if (dd > this.Height)
                                {
                                    this.Height = normalHeight;
                                    this.Width = normalHeight * remoteImage.Width / remoteImage.Height;
                                }
                                else
                                {
                                    this.Width = normalWidth;
                                }
                            }
                            // The bottom of the window is kept 20 px above the bottom of the
                            // camera window.
                            this.Location = new Point(this.Location.X, cw.Location.Y + cw.Height - this.Height -20);
                            Rectangle r1 = new Rectangle(0, 0, this.Width, this.Height);
                            gCam.Clear(MainForm.BackgroundColor);
                            ImageUtil.DrawimageUniform(r1, gCam, remoteImage, 0, 0);
                        });
                    }
                }
                else
                {
                    lock (remoteImgLock)
                    {
                    // safeBitmap is set together with remoteImg under the same lock, so a non-null
                    // remoteImg means safeBitmap is set.
                    if (remoteImg != null)
                    {
                        this.safeBitmap.LockandExecute(() =>
                        {
                            Bitmap remoteImage = safeBitmap.Bitmap;

                            if (this.Height * remoteImage.Width / remoteImage.Height != this.Width)
                            {
                                int dd = normalWidth * remoteImage.Height / remoteImage.Width;
                                if (dd < this.Height)
                                {
                                    this.Height = normalWidth * remoteImage.Height / remoteImage.Width;
                                    this.Width = normalWidth;
                                }
                                else if (dd > this.Height)
                                {
                                    this.Height = normalHeight;
                                    this.Width = normalHeight * remoteImage.Width / remoteImage.Height;
                                }
                                else
                                {
                                    this.Width = normalWidth;
                                }
                            }
                            this.Location = new Point(this.Location.X, cw.Location.Y + cw.Height - this.Height-20);
                            Rectangle r1 = new Rectangle(0, 0, this.Width, this.Height);
                            gCam.Clear(MainForm.BackgroundColor);
                            ImageUtil.DrawimageUniform(r1, gCam, remoteImage, 0, 0);

                        });
                    }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            // The border is drawn after the content even if drawing failed. The selected viewer
            // gets the highlight color.
            Color temp = MainForm.BorderDefaultColor;
            if (this == MainForm.CurrentMainForm.SelectedViewerWindow)
            {
                temp = MainForm.BorderHighlightColor;
            }
            SolidBrush brush = new SolidBrush(temp);
            Pen pen = new Pen(brush, BorderWidth);
            gCam.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);
            pen.Dispose();
            brush.Dispose();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
            // The main form is told about the selection before the base focus handling runs.
            MainForm.CurrentMainForm.SelectViewerUpdate(this);
			base.OnGotFocus(e);
		}

		public void changeFocus()
		{
			// Draws only the border straight onto the window, without waiting for a full repaint.
			Graphics gCam = this.CreateGraphics();
			Color temp = MainForm.BorderDefaultColor;
			if (this == MainForm.CurrentMainForm.SelectedViewerWindow)
			{
				temp = MainForm.BorderHighlightColor;
			}
			SolidBrush brush = new SolidBrush(temp);
			Pen pen = new Pen(brush, BorderWidth);
			Rectangle r = this.ClientRectangle;
			gCam.DrawRectangle(pen, 0, 0, r.Width - 1, r.Height - 1);
			pen.Dispose();
			brush.Dispose();
		}

        private void OnSendMessage(string msg, long sourceCameraID, string destRemoteViewerID)
        {
            MainForm.CurrentMainForm.webRTCServer.OnSendMessage(msg, sourceCameraID, destRemoteViewerID);
        }
        private void OnDisConnected(string destRemoteViewerID)
        {
            MainForm.CurrentMainForm.RemoveCameraRTC(this);

        }
        /// <summary>
        /// The size given here becomes normalWidth and normalHeight, which OnPaint uses as the box
        /// when fitting the image's aspect ratio.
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
        /// Uses session, so it needs CreateSession to have created one.
        /// </summary>
        private void OnOfferRequest()
        {
            session.WebRtc.OnOfferRequest(MainForm.CurrentMainForm.offermessgae);
        }

        /// <summary>
        /// invoke the ui thread
        /// </summary>
        public void UIThread(MethodInvoker method)
        {
            // Invoke blocks the calling thread until the UI thread has run the method.
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
        }
        private void OnViewerUIChange(bool isShow)
        {
            //不启动语音远程操控功能
            if (!Program.Conf.EnableCall && isShow) return;
            UIThread(() =>
            {
                foreach (Control con in MainForm.CurrentMainForm._pnlCameras.Controls)
                {
                    CameraWindow cameraWindow = (CameraWindow)con;
                    if (cameraWindow.Camobject.id == this.ID)
                    {
                        if (isShow)
                        {
                            Visible = true;
                            BringToFront();
                            // The count of visible viewers for this camera goes up by one, or
                            // starts at 1 if it is missing or not positive.
                            if (MainForm.CurrentMainForm.Viewerlist.ContainsKey(ID.ToString()) &&
                                MainForm.CurrentMainForm.Viewerlist[this.ID.ToString()] > 0)
                            {
                                MainForm.CurrentMainForm.Viewerlist[this.ID.ToString()] += 1;
                            }
                            else
                            {
                                MainForm.CurrentMainForm.Viewerlist[this.ID.ToString()] = 1;
                            }

                        }
                        else
                        {
                            Visible = false;
                            // The count is decreased only while it is positive, so it never goes
                            // below zero.
                            if (MainForm.CurrentMainForm.Viewerlist.ContainsKey(ID.ToString()) &&
                               MainForm.CurrentMainForm.Viewerlist[this.ID.ToString()] > 0)
                            {
                                MainForm.CurrentMainForm.Viewerlist[this.ID.ToString()] -= 1;
                            } 
                        }
                        SecCamSystem.Controls.CameraWindow cw = cameraWindow as SecCamSystem.Controls.CameraWindow;
                        // The main form resizes the viewers for this camera after each show or
                        // hide.
                        MainForm.CurrentMainForm.setViewerSize(cw);
                    }
                } 
            });
        }

	}

	#endregion ViewerWindow
}
