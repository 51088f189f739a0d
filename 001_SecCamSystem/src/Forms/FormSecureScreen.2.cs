/*
 * Runs a dialog that sets up a secure screen recording source: the user picks a monitor, a
 * microphone, a speaker, and an optional webcam overlay with its shape and capture interval. The
 * constructor fills the device lists, and each selection change restarts a live preview. Screen
 * frames replace the PictureBox image, and webcam frames feed a draggable WebcamWindow placed
 * inside that PictureBox. On OK, SetupVideoSource writes the chosen screen index, devices, native
 * resolution and overlay geometry into the shared objectsCamera. Both OK and Cancel stop the
 * preview sources before the form closes.
 */
using SecCamSystem.AppCode;
using TALRORO.Common.Util;
using TALRORO.Common.VideoManager;
using TALRORO.Common.Melbedor;
using SecCamSystem.Controls;
using SecCamSystem.Resources;
using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using NAudio.CoreAudioApi;
using Windows.System;

namespace SecCamSystem.Forms
{
    public partial class FormSecureScreen : FormBase
    {
        /// <summary>
        /// When true, the form picks defaults (first screen, first webcam not used by another
        /// camera); when false, it restores the selections and overlay geometry saved in Camobject.
        /// </summary>
        private bool isAddNewCamera = false;
        public objectsCamera Camobject;
        private FilterInfoCollection _videoDevices;
        private WebcamWindow webcam;
        private Camera cam;
        private int selectednum;
        /// <summary>
        /// Screen index, as a string, that this camera already records. changeVideoSource uses it
        /// so the camera's own screen is not reported as taken by another camera.
        /// </summary>
        public string VideoSourceString=string.Empty;
        private VideoCaptureDevice videoSource;
        private bool isusewebcam = false;
        private VideoCaptureDevice _videoCaptureDevice;
        private Camera screenCam;
        /// <summary>
        /// Capture intervals in minutes, in the same order as the comcapture items; 0 pairs with
        /// "Always recording". Camobject.webcapture holds these values times 60.
        /// </summary>
        private int[] capture = new int[] { 0, 1, 10, 30, 60 };
        /// <summary>
        /// 分析原始分辨率
        /// </summary>
        private int nativewidth;
        private int nativeheight;
        /// <summary>
        /// Size and location of picimage as laid out by the designer, cached on the first
        /// changeVideoSource call. Width and height of 0 mean not yet cached.
        /// </summary>
        private int normalwidth;
        private int normalheight;
        private Point normallocation;
        private int cbCapabilitiesselect;
        /// <summary>
        /// The last moment when we show new image
        /// </summary>
        DateTime lastShowTime = DateTime.MinValue;

        public FormSecureScreen(objectsCamera oc, bool isnew)
        {
            // The overlay window must exist before the device lists are filled, because setting
            // SelectedIndex on comScreen and comwebcam fires handlers that read and move webcam.
            InitializeComponent();
            Camobject = oc;
            this.isAddNewCamera = isnew;
            this.VideoSourceString = Camobject.settings.videosourcestring;
            initialViewButton();
            addVideoDevice();
            addWebcamDevice();
            // Maps the stored interval back to a list index. For example, webcapture 600 gives
            // 600/60 = 10, which matches capture[2], "Capture every 10 mins". A value with no
            // match leaves the index at -1, and the check below then falls back to 0.
            for (int i = 0; i < capture.Length; i++)
            {
                if (capture[i] == Camobject.webcapture / 60)
                {
                    comcapture.SelectedIndex = i;
                    break;
                }
            }
            // This fires comsharp_SelectedIndexChanged, but webcam.isload is still false, so the
            // shape is applied later in FormSecureScreen_Load_1.
            comsharp.SelectedIndex = Camobject.sharp;
            cbremoteview.Checked = Camobject.settings.isopenwebcam;
            if (comcapture.SelectedIndex == -1)
            {
                comcapture.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates the webcam overlay as a child of picimage, so its Location is relative to the
        /// screen preview. It wires the drag handlers, and for an existing camera it restores the
        /// saved position and size.
        /// </summary>
        private void initialViewButton()
        {
            try
            {
                webcam = new WebcamWindow();
                webcam.MouseDown += new MouseEventHandler(this.CameraControlMouseDown);
                webcam.MouseMove += new MouseEventHandler(this.CameraControlMouseMove);
                webcam.ResumeLayout();
                picimage.Controls.Add(webcam);
                if (!isAddNewCamera)
                {
                    webcam.Location = new Point((int)Camobject.webcampointx, (int)Camobject.webcampointy);
                    webcam.Width = (int)Camobject.webcamwidth;
                    webcam.Height = (int)Camobject.webcamheight;
                }
            }
            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Drags the overlay. The new edge is the current edge plus the cursor's movement from the
        /// point grabbed in CameraControlMouseDown. For example, Left 50, grab x 10 and e.X 25 give
        /// 65. Negative values are clamped to 0, and an axis moves only while the overlay stays
        /// within picimage's width or height minus its own size.
        /// </summary>
        private void CameraControlMouseMove(object sender, MouseEventArgs e)
        {
            WebcamWindow dragViewButton = (WebcamWindow)sender;
            if (e.Button == MouseButtons.Left)
            {

                int xMove = dragViewButton.Left + (e.X - Camobject.x);

                int yMove = dragViewButton.Top + (e.Y - Camobject.y);

                if (xMove < 0)
                {
                    xMove = 0;
                }

                if (yMove < 0)
                {
                    yMove = 0;
                }

                if (xMove + dragViewButton.Width > 5 && xMove < this.picimage.Width - dragViewButton.Width)
                {
                    dragViewButton.Left = xMove;
                }

                if (yMove + dragViewButton.Height > 5 && yMove < this.picimage.Height - dragViewButton.Height)
                {
                    dragViewButton.Top = yMove;
                }
            }
        }


        /// <summary>
        /// Stores the grab offset inside the overlay in Camobject.x/y, which CameraControlMouseMove
        /// then subtracts on each move.
        /// </summary>
        private void CameraControlMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Camobject.x = (int)e.X;
                Camobject.y = (int)e.Y;
            }
        }

        private void FormSecureScreen_Load(object sender, EventArgs e)
        {
            addVideoDevice();
            addWebcamDevice();
        }
        /// <summary>
        /// Fills the screen, microphone and speaker lists, and then selects entries. Each
        /// assignment to comScreen.SelectedIndex runs changeVideoSource and restarts the screen
        /// preview.
        /// </summary>
        private void addVideoDevice()
        {
            comScreen.Items.Clear();
            commic.Items.Clear();
            comspeaker.Items.Clear();
            foreach (System.Windows.Forms.Screen ss in System.Windows.Forms.Screen.AllScreens)
            {
                string showitem = ss.DeviceName;
                // Screen device names use the "\\.\DISPLAYn" form, so only the text after the last
                // backslash is shown, e.g. "DISPLAY1".
                string[] s = showitem.Split('\\');
                comScreen.Items.Add(s[s.Length - 1]);
            }
            try
            {
                MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                // Only the default render endpoint is offered as a speaker, while every active
                // capture endpoint is listed as a microphone. If NAudio throws, the error is
                // logged and the lists get only the fixed entries added below.
                MMDevice defaultdevice = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                MMDeviceCollection MicphoneDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                comspeaker.Items.Add(defaultdevice.FriendlyName);
                foreach (MMDevice device in MicphoneDevices)
                {
                    String tempdevicename = device.FriendlyName;
                    commic.Items.Add(tempdevicename);
                    LogUtil.LogInfo("Add micphone device: " + tempdevicename + " to micphone list.");
                }

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
            }
            // The recording flags follow whether any real device was found, and the "Default ..."
            // entry is added only in that case.
            if (comspeaker.Items.Count == 0)
            {
                Camobject.settings.EnableRecordspeaker = false;
            }
            else
            {
                Camobject.settings.EnableRecordspeaker = true;
                comspeaker.Items.Add("Default Speaker");
            }
            if (commic.Items.Count == 0)
            {
                Camobject.settings.EnableRecordmicphone = false;
            }
            else
            {
                Camobject.settings.EnableRecordmicphone = true;
                commic.Items.Add("Default Microphone");
            }
            // These entries are always appended, so neither list is ever empty and the index-0
            // fallbacks below are always valid.
            commic.Items.Add("Do not record microphone");
            comspeaker.Items.Add("Do not record speaker");
            // Saved selections are matched by display text. If a saved name is no longer present,
            // the index stays -1 and is reset to 0 below.
            if (!isAddNewCamera)
            {
                for (int j = 0; j < comScreen.Items.Count; j++)
                {
                    string s = comScreen.GetItemText(comScreen.Items[j]);
                    if (Camobject.settings.LocalCameraName == s)
                    {
                        comScreen.SelectedIndex = j;
                    }
                }
                for (int j = 0; j < comspeaker.Items.Count; j++)
                {
                    string s = comspeaker.GetItemText(comspeaker.Items[j]);
                    if (Camobject.speakername == s)
                    {
                        comspeaker.SelectedIndex = j;
                    }
                }
                for (int j = 0; j < commic.Items.Count; j++)
                {
                    string s = commic.GetItemText(commic.Items[j]);
                    if (Camobject.microphonename == s)
                    {
                        commic.SelectedIndex = j;
                    }
                }
            }
            else
            {
                comScreen.SelectedIndex = 0;
            }
            if(comScreen.SelectedIndex==-1)
            {
                comScreen.SelectedIndex = 0;
            }
            if (commic.SelectedIndex == -1)
            {
                commic.SelectedIndex = 0;
            }
            if (comspeaker.SelectedIndex == -1)
            {
                comspeaker.SelectedIndex = 0;
            }
            this.commic.Enabled = true;
        }
        /// <summary>
        /// Lists the DirectShow video input devices in enumeration order, then "No Webcam" last, so
        /// list index i matches _videoDevices[i]. A new camera gets the first device not already
        /// used by another camera (ExistCamera by moniker). An existing one gets its saved moniker.
        /// In all other cases "No Webcam" is selected. Any failure is logged.
        /// </summary>
        private void addWebcamDevice()
        {
            try
            {
                comwebcam.Items.Clear();
                _videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                foreach (FilterInfo device in _videoDevices)
                {
                    comwebcam.Items.Add(device.Name);
                }
                comwebcam.Items.Add("No Webcam");
                // A count of 1 means only "No Webcam" was added, so no devices were found.
                if (comwebcam.Items.Count == 1)
                {
                    comwebcam.SelectedIndex = 0;
                    return;
                }
                if (isAddNewCamera)
                {
                    for (int i = 0; i < _videoDevices.Count; i++)
                    {
                        if (!MainForm.CurrentMainForm.ExistCamera(_videoDevices[i].MonikerString))
                        {
                            comwebcam.SelectedIndex = i;
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _videoDevices.Count; i++)
                    {
                        if (Camobject.settings.webcamvideosource == _videoDevices[i].MonikerString)
                        {
                            comwebcam.SelectedIndex = i;
                            return;
                        }
                    }
                }
                if(comwebcam.SelectedIndex == -1)
                {
                    comwebcam.SelectedIndex = comwebcam.Items.Count-1;
                }
            }
            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Switches the preview to the chosen webcam through changeWebVideoSource, then reapplies
        /// the overlay shape once the form has loaded and the overlay is showing.
        /// </summary>
        private void comwebcam_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeWebVideoSource();
            if (webcam.isload && webcam.Visible)
            {
                if (comsharp.SelectedIndex == 2)
                {
                    // For the "Circle" shape (index 2), both sides are set to the smaller one. For
                    // example, 160x120 becomes 120x120, and the height line then compares the
                    // already reduced width.
                    webcam.Width = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
                    webcam.Height = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
                }
                webcam.SetWindowRegion(this.comsharp.SelectedIndex);
            }
        }
        /// <summary>
        /// Reacts only to the "Access is denied" error. On the UI thread, it asks the user whether
        /// to open the Windows webcam privacy page through the ms-settings URI. Failures to show
        /// the prompt or launch the page are logged.
        /// </summary>
        private void SourceVideoSourceError(object sender,VideoSourceErrorEventArgs eventArgs)
        {
            try
            {
                if(eventArgs.Description == "Access is denied")
                {
                  this.mUISync.Execute( async()=>
                    {
                        try
                        {
                            if (MessageBoxGalriTra.Show(this, string.Format(AppResource.AccessDenied, _videoDevices[comwebcam.SelectedIndex].Name) + " Are you sure to open sysytem settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                await Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-webcam"));
                            }
                        }
                        catch (Exception launchEx)
                        {
                            TALRORO.Common.Util.LogUtil.LogError(launchEx);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
        }
        private void NewImgFrameProcessed(SafeBitmap safeBitmap)
        {
            NewImgFrame(null, new Video.DirectShow.Internals.NewSafeFrameEventArgs(safeBitmap));
        }
        /// <summary>
        /// Handles a webcam frame. It returns early unless
        /// DateTimeUtil.TotalMillSceondsMoreThan(100, lastShowTime) passes. It reads the frame's
        /// Bitmap only inside LockandExecute and hands the MemoryClone result to the overlay. It
        /// also sets isusewebcam, which makes SetupVideoSource save the overlay geometry.
        /// </summary>
        private void NewImgFrame(object sender, Video.DirectShow.Internals.NewSafeFrameEventArgs eventArgs)
        {
            if (!DateTimeUtil.TotalMillSceondsMoreThan(100, lastShowTime))
                return;
            // get new frame
            SafeBitmap safeBitmap = eventArgs.Frame;
            Bitmap bitMap2 = null;
            safeBitmap.LockandExecute(() =>
            {
                bitMap2 = safeBitmap.Bitmap.MemoryClone();
            });
            if (bitMap2 == null)
                return;
            this.mUISync.Execute(() =>
            {
                this.webcam.Visible = true;
            });
            isusewebcam = true;
            webcam.webcamimage = bitMap2;
        }
        private void comScreen_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeVideoSource();
        }
        /// <summary>
        /// Restarts the screen preview for the chosen monitor and resizes picimage to that
        /// monitor's aspect ratio, centred in its designer area.
        /// </summary>
        private void changeVideoSource()
        {
            try
            {
                // Restoring the cached designer size before each recalculation stops repeated
                // selections from shrinking the preview further each time.
                if (normalwidth == 0 && normalheight == 0)
                {
                    normalwidth = picimage.Width;
                    normalheight = picimage.Height;
                    normallocation = picimage.Location;
                }
                else
                {
                    picimage.Width = normalwidth;
                    picimage.Height = normalheight;
                    picimage.Location = normallocation;
                }
                // If another camera already records this screen and it is not this camera's own
                // source, the preview is stopped and the "added" label is shown. btnFinish refuses
                // OK while that label is visible. The label is hidden again when a screen frame
                // arrives.
                if (MainForm.CurrentMainForm.ExistScreen(comScreen.SelectedIndex.ToString()) && VideoSourceString != comScreen.SelectedIndex.ToString())
                {

                    if (screenCam != null)
                    {
                        screenCam.Stop();
                    }
                    lblConected.Visible = true;
                    lblConected.Text = AppResource.CameraAdded;
                    return;
                }
                if (screenCam != null)
                {
                    screenCam.Stop();
                }
                Screen screen = System.Windows.Forms.Screen.AllScreens[comScreen.SelectedIndex];
                Rectangle bounds = screen.Bounds;
                this.nativewidth = Screeninfo.getscreenwidth(screen.DeviceName);
                this.nativeheight = Screeninfo.getscreenheight(screen.DeviceName);
                // Fits the native resolution inside picimage. For example, a 378x252 box with
                // 1920x1080 gives 378*1080/1920 = 212 (integer division), which fits, so the
                // height becomes 212. With 1080x1920, the result 672 exceeds 252, so the width
                // becomes 1080*252/1920 = 141.
                if (nativewidth >= nativeheight)
                {
                    int height = picimage.Width * nativeheight / nativewidth;
                    if (height <= picimage.Height)
                    {
                        picimage.Height = height;
                    }
                    else
                    {
                        picimage.Width = nativewidth * picimage.Height / nativeheight;
                    }
                }
                else
                {
                    int height = picimage.Width * nativeheight / nativewidth;
                    if (height <= picimage.Height)
                    {
                        picimage.Height = height;
                    }
                    else
                    {
                        picimage.Width = nativewidth * picimage.Height / nativeheight;
                    }

                }
                // Centres the shrunk box within the original area. A height of 212 out of 252
                // moves it down by (252-212)/2 = 20.
                picimage.Location = new Point(picimage.Location.X + (normalwidth - picimage.Width) / 2, picimage.Location.Y + (normalheight - picimage.Height) / 2);
                // Places the overlay at the bottom centre of the resized preview, because its
                // coordinates are relative to picimage.
                webcam.Location = new Point((picimage.Width - webcam.Width) / 2, picimage.Height - (webcam.Height));
                Rectangle sourceRectangle = System.Drawing.Rectangle.Empty;
                // Captures the screen selected by index at native resolution. The empty rectangle
                // is passed as the source area, and each frame goes to NewScreenFrameProcessed.
                DesktopStream stream = new DesktopStream(Convert.ToInt32(comScreen.SelectedIndex.ToString()), sourceRectangle, nativewidth, nativeheight, false);
                stream.FrameInterval = 5;
                Camobject.screen = true;
                screenCam = new Camera(stream, null);
                screenCam.CameraControl = new CameraWindow(Camobject, false);
                screenCam.NewFrame += NewScreenFrameProcessed;
                screenCam.Start();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Shows a screen frame. The clone is made under the SafeBitmap lock. On the UI thread, it
        /// hides the "already used" label, swaps the clone into picimage, and disposes the previous
        /// image only after it has been replaced.
        /// </summary>
        private void NewScreenFrameProcessed(SafeBitmap safeBitmap)
        {
            Bitmap bitMap2 = null;
            safeBitmap.LockandExecute(() =>
            {
                bitMap2 = safeBitmap.Bitmap.MemoryClone();
            });
            if (bitMap2 == null)
                return;
            this.mUISync.Execute(() =>
            {
                if (bitMap2 != null)
                {
                    this.lblConected.Visible = false;
                    Image oldImage = picimage.Image;
                    picimage.Image = bitMap2;
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                }
            });
        }

 
        private void FormSecureScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            stopvideosource();
        }
        /// <summary>
        /// Refuses to close while the selected screen is taken. Otherwise it copies the settings
        /// into Camobject, clears the manufacture and network fields that this source does not use,
        /// marks the result OK, and stops all preview sources before closing.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (lblConected.Visible)
            {
                MessageBoxGalriTra.Show(this, "This screen is already used.", AppResource.Note);
                return;
            }
            SetupVideoSource();
            Camobject.settings.LocalCameraName = comScreen.Text;
            Camobject.settings.ManufactureName = "";
            Camobject.settings.ManufactureVersion = "";
            Camobject.settings.IP = "";
            Camobject.settings.IPPort = 0;
            Camobject.screen = true;
            DialogResult = DialogResult.OK;
            stopvideosource();
            Close();
        }
        /// <summary>
        /// screenCam is stopped but kept, so changeVideoSource can stop it again later. cam is
        /// stopped and cleared.
        /// </summary>
        private void stopvideosource()
        {
            if(this.screenCam!=null)
            this.screenCam.Stop();
            if (this.cam!=null)
            {
                cam.Stop();
                cam = null;
            }

            if (videoSource != null)
            {
                videoSource.Stop();
            }

        }
        private void btnBack_Click(object sender, EventArgs e)
        {
            stopvideosource();
            this.Close();
        }

        /// <summary>
        /// The Load event is where isload becomes true, so the shape handlers change the overlay
        /// only after this point. The shape stored at construction is applied here.
        /// </summary>
        private void FormSecureScreen_Load_1(object sender, EventArgs e)
        {
            this.webcam.isload = true;
            if (this.webcam.Visible)
            {
                webcam.SetWindowRegion(this.comsharp.SelectedIndex);
            }

        }

        /// <summary>
        /// Reapplies the overlay shape when the user picks another one, using the same circle
        /// squaring as comwebcam_SelectedIndexChanged.
        /// </summary>
        private void comsharp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (webcam.isload && webcam.Visible)
            {
                if (comsharp.SelectedIndex == 2)
                {
                    webcam.Width = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
                    webcam.Height = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
                }
                webcam.SetWindowRegion(this.comsharp.SelectedIndex);
            }
        }

        /// <summary>
        /// Copies the dialog state into Camobject. Overlay position and size are stored only if a
        /// webcam frame was shown. They are relative to picimage, whose size is saved alongside in
        /// swidth/sheight. webcapture is stored in seconds, e.g. index 3 gives 30*60 = 1800.
        /// Exceptions are only logged, so Camobject may be left partly updated.
        /// </summary>
        private void SetupVideoSource()
        {
            try
            {
                if(isusewebcam)
                {
                    Camobject.settings.webcamvideosource = videoSource.Source;
                    Camobject.webcampointx = Convert.ToDouble(webcam.Location.X);
                    Camobject.webcampointy = Convert.ToDouble(webcam.Location.Y);
                    Camobject.webcamwidth = Convert.ToDouble(webcam.Width);
                    Camobject.webcamheight = Convert.ToDouble(webcam.Height);
                    
                    Camobject.swidth = Convert.ToDouble(picimage.Width);
                    Camobject.sheight = Convert.ToDouble(picimage.Height);
                    Camobject.webcapture = (this.capture[this.comcapture.SelectedIndex]) * 60;
                    Camobject.sharp = this.comsharp.SelectedIndex;
                }
               
                Camobject.settings.width = nativewidth;
                Camobject.settings.height = nativeheight;
                Camobject.settings.isopenwebcam = this.cbremoteview.Checked;
                // The screen index string stored here is the value compared against
                // VideoSourceString and ExistScreen when the dialog is opened again.
                Camobject.settings.videosourcestring = comScreen.SelectedIndex.ToString();
                Camobject.settings.sourceindex = 4;
                Camobject.settings.login = "";
                Camobject.settings.password = "";
                Camobject.settings.useragent = Application.ProductName + Program.GetVersion();
                Camobject.settings.webframeratenum = this.comcapabilities.SelectedIndex;
                Camobject.speakername = this.comspeaker.SelectedItem.ToString();
                Camobject.microphonename = this.commic.SelectedItem.ToString();
                Camobject.issecurescreen = true;
                Camobject.settings.Recordspeaker = true;
                Camobject.settings.Recordmicphone = true;
                Camobject.settings.VSSFingerPrint = true;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
            }

        }
    }
}
