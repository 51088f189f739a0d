/*
 * Lets the user pick a DirectShow webcam, one of its frame size and rate combinations, and an
 * audio capture endpoint, with a live preview, then writes those choices into Camobject. On Load,
 * addVideoDevice fills the device lists and selects the first webcam, which raises
 * SelectedIndexChanged and so calls changeWebVideoSource to open it. Frames then arrive in
 * NewImgFrame, which hides the status label and stops the reconnect timer; until then the timer
 * reopens the device every 10 seconds. The visibility of lblConected is the shared readiness
 * signal that btnNext_Click checks before SetupVideoSource and AddMicrophone save the choices.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using NAudio.CoreAudioApi;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.Common.Util;
using System.Linq;
using AForge.Video;
using System.Threading;
using AForge.Vision.Motion;


namespace SecCamSystem.Forms
{
    public partial class FormAddWebCamera : FormBase
    {
        /// <summary>
        /// Compared with DateTimeUtil in NewImgFrame to limit how often the preview is repainted.
        /// </summary>
        private DateTime lastShowTime = DateTime.MinValue;
        /// <summary>
        /// Fires every 10 seconds (AutoReset) and reopens the webcam. NewImgFrame stops it once a
        /// frame arrives, changeWebVideoSource starts it again on each open, and OK or closing the
        /// form closes it.
        /// </summary>
        private System.Timers.Timer reconnect;
        /// <summary>
        /// True when the constructor got no source string; the form is then adding a camera rather
        /// than editing one.
        /// </summary>
        private bool isAddNewCamera;
        /// <summary>
        /// Set to true only after changeWebVideoSource has started a device; btnNext_Click refuses
        /// to save while it is false.
        /// </summary>
        private bool webCameraEnabled;
        private FilterInfoCollection _videoDevices;
        private VideoCaptureDevice _videoCaptureDevice;
        public objectsCamera Camobject;
        public objectsMicrophone VolumeControl;
        /// <summary>
        /// Moniker of the webcam the edited camera already uses. That webcam is exempt from the
        /// "already used" check, and its saved capability index is restored.
        /// </summary>
        public string VideoSourceString;
        /// <summary>
        /// The device currently streaming into the preview; stopVideoSource detaches and clears it
        /// before any new one is opened.
        /// </summary>
        private VideoCaptureDevice videoSource;
        private Bitmap bitMap;
        /// <summary>
        /// When true, an "Access is denied" error only updates the label and does not ask the user
        /// again.
        /// </summary>
        private bool isrefresh;
        /// <summary>
        /// Index of the webcam whose capabilities are currently listed in cbCapabilities; it starts
        /// at 0.
        /// </summary>
        private int selectednum;
        /// <summary>
        /// Index into the sorted capability list that changeWebVideoSource applies as the video
        /// resolution.
        /// </summary>
        private int cbCapabilitiesselect;
        /// <summary>
        /// True while cbCapabilities is being refilled, so cbCapabilities_SelectedIndexChanged
        /// ignores the index changes that the refill itself causes.
        /// </summary>
        private bool fillingCapabilities;
        public FormAddWebCamera(objectsCamera oc,
          string camerasourcestring = "")
        {
            InitializeComponent();
            isAddNewCamera = camerasourcestring == "";
            VideoSourceString = camerasourcestring;
            Camobject = oc;
            // Setting Checked raises ckbproperty_CheckedChanged, which writes the same values back
            // into Camobject.
            ckbRotate.Checked = Camobject.rotate90;
            ckbFlipX.Checked = Camobject.flipx;
            ckbFlipY.Checked = Camobject.flipy;
            // Started here, before Load, so a webcam that never delivers a frame keeps being
            // retried.
            reconnect = new System.Timers.Timer(10000);
            reconnect.Elapsed +=
              new System.Timers.ElapsedEventHandler(
                reconnectTimerElapsed);
            reconnect.AutoReset = true;
            reconnect.Start();
        }
        private void reconnectTimerElapsed(object sender,
          System.Timers.ElapsedEventArgs e)
        {
            // Marks this open as automatic, so an access-denied error during it does not show a
            // prompt.
            isrefresh = true;
            mUISync.Execute(async () =>
            {
                changeWebVideoSource();
            });
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // A manual refresh is also treated as automatic for the access-denied prompt.
            isrefresh = true;
            addVideoDevice();
        }
        private void btnReconnect_Click(object sender, EventArgs e)
        {
            changeWebVideoSource();
        }
        private void addVideoDevice()
        {
            try
            {
                // Together with NewImgFrame, this is the only place the status label is hidden.
                lblConected.Visible = false;
                comboVideoDevice.Items.Clear();
                comboAudioDevice.Items.Clear();
                // Enumerates DirectShow video input devices; the combo entries keep the same
                // order, so a combo index is also an index into _videoDevices.
                _videoDevices = new FilterInfoCollection(
                  FilterCategory.VideoInputDevice);
                foreach (AForge.Video.DirectShow.FilterInfo VideoCaptureDevice in _videoDevices)
                {
                    comboVideoDevice.Items.Add(VideoCaptureDevice.Name);
                }
                if (comboVideoDevice.Items.Count > 0)
                {
                    comboVideoDevice.Enabled = true;
                    // connect to microphones
                    try
                    {
                        var enumerator = new MMDeviceEnumerator();
                        foreach (var endpoint in
                          enumerator.EnumerateAudioEndPoints(
                            DataFlow.Capture, DeviceState.Active))
                        {
                            var auname = endpoint.FriendlyName;
                            comboAudioDevice.Items.Add(auname);
                        }
                    }
                    catch (Exception ex3)
                    {
                        MessageBoxGalriTra.Show(this, ex3.Message);
                    }
                    // The audio list ends up as [endpoints..., Default Microphone, Do not record
                    // microphone], or just [Do not record microphone] when no endpoint is active.
                    // SetupVideoSource and btnNext_Click rely on "Do not record" being the last
                    // item.
                    if (comboAudioDevice.Items.Count > 0)
                    {
                        comboAudioDevice.Items.Add(
                               "Default Microphone");
                    }
                    comboAudioDevice.Items.Add(
                        "Do not record microphone");
                    if (!isAddNewCamera)
                    {
                        // editing a webcam object
                        if (comboAudioDevice.Items.Count == 1)
                        {
                            // The only item is "Do not record microphone".
                            comboAudioDevice.SelectedIndex = 0;
                        }
                        else
                        {
                            // select the currently set microphone
                            for (int i = 0;
                              i < comboAudioDevice.Items.Count; i++)
                            {
                                string auname =
                                  comboAudioDevice.GetItemText(
                                    comboAudioDevice.Items[i]);
                                // A camera saved with the default microphone gets "Default
                                // Microphone", which is second from the end. Its stored name is
                                // the endpoint's name at save time, so the name is not used for
                                // matching here.
                                if (Camobject.defaultMic)
                                {
                                    comboAudioDevice.SelectedIndex = comboAudioDevice.Items.Count - 2;
                                    break;
                                }
                                // SetupVideoSource stores the item text, including "Do not record
                                // microphone", so a saved "do not record" choice is matched here
                                // too.
                                if (Camobject.microphonename == auname)
                                {
                                    comboAudioDevice.SelectedIndex = i;
                                }
                            }
                        }
                        if (comboAudioDevice.SelectedIndex < 0)
                        {
                            // No stored name matched, so the first entry is selected.
                            comboAudioDevice.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // default to the first microphone
                        comboAudioDevice.SelectedIndex = 0;
                    }
                    comboAudioDevice.Enabled = true;
                }
                else
                {
                    // The placeholder is at index 0 while _videoDevices is empty, so
                    // changeWebVideoSource's range check rejects it.
                    comboVideoDevice.Items.Add(AppResource.NoCaptureDevices);
                    comboVideoDevice.Enabled = false;
                    webCameraEnabled = false;
                    lblConected.Text = AppResource.NoCaptureDevices;
                    lblConected.Visible = true;
                }
                // The Clear above left the index at -1. Selecting entry 0 raises
                // SelectedIndexChanged, which opens that webcam or rejects the placeholder.
                if (comboVideoDevice.SelectedIndex == -1)
                {
                    comboVideoDevice.SelectedIndex = 0;
                }
                // Refresh stays disabled for about one second so repeated clicks cannot
                // re-enumerate the devices back to back.
                btnRefresh.Enabled = false;
                System.Threading.ThreadPool.QueueUserWorkItem((o) =>
                {
                    System.Threading.Thread.Sleep(1000);
                    mUISync.Execute(() =>
                    {
                        btnRefresh.Enabled = true;
                    });
                });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        private void setWebCameraControls()
        {
            try
            {
                // Runs after addVideoDevice on Load, so the saved names override the defaults
                // chosen there. On these drop-down lists, setting Text selects the item with
                // matching text; a different webcam then reopens through SelectedIndexChanged.
                if (!string.IsNullOrEmpty(Camobject.settings.LocalCameraName))
                {
                    comboVideoDevice.Text =
                        Camobject.settings.LocalCameraName;
                    comboAudioDevice.Text =
                        Camobject.settings.LocalCameraAudio;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        private void SourceVideoSourceError(object sender,
          VideoSourceErrorEventArgs eventArgs)
        {
            try
            {
                // Only "Access is denied" gets handled; any other error description is ignored
                // here.
                if (eventArgs.Description == "Access is denied")
                {
                    mUISync.Execute(async () =>
                    {
                        try
                        {
                            lblConected.Text = string.Format(AppResource.AccessDenied, _videoDevices[comboVideoDevice.SelectedIndex].Name);
                            // The link stays visible until a frame arrives, so the user can still
                            // open the privacy settings after dismissing the prompt.
                            lbsetting.Visible = true;
                            if (isrefresh)
                            {
                                return;
                            }
                            var re = MessageBoxGalriTra.Show(this, string.Format(AppResource.AccessDenied, _videoDevices[comboVideoDevice.SelectedIndex].Name) + " Are you sure to open sysytem settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (re == DialogResult.Yes)
                            {
                                await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-webcam"));
                            }
                            // Set after the first prompt so later errors for the same webcam stay
                            // silent. Choosing a different webcam clears it again.
                            isrefresh = true;
                        }
                        catch (Exception exa)
                        {
                            LogUtil.LogError(exa);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        private void NewImgFrame(object sender,
          Video.DirectShow.Internals.NewSafeFrameEventArgs eventArgs)
        {
            if (!DateTimeUtil.TotalMillSceondsMoreThan(100, lastShowTime))
            {
                return;
            }
            SafeBitmap bitmapx = eventArgs.Frame as SafeBitmap;
            Bitmap localbit = null;
            // The frame's Bitmap is read only inside the SafeBitmap's lock.
            bitmapx.LockandExecute(() =>
            {
                localbit = bitmapx.Bitmap.MemoryClone();
            });
            if (localbit == null)
            {
                return;
            }
            mUISync.Execute(() =>
            {
                btnReconnect.Visible = false;
                lblConected.Visible = false;
                lbsetting.Visible = false;
                if (localbit != null)
                {
                    // A frame proves the connection works, so automatic reconnecting stops.
                    reconnect.Stop();
                    var oldImage = picBox.Image;
                    picBox.Image = localbit;
                    // The old image is disposed only after picBox holds the new one, so the
                    // control never paints a disposed bitmap.
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                }
            });
        }
        /// <summary>
        /// Pairs the camera with a microphone object, creating one only if no microphone is
        /// registered under Camobject.settings.micpair. audioSourceIndex is used only for that
        /// creation. The source name and channel count are refreshed from the selected entry each
        /// time.
        /// </summary>
        public void AddMicrophone(int audioSourceIndex)
        {
            try
            {
                var frmmain = MainForm.CurrentMainForm;
                VolumeControl =
                  frmmain.GetMicrophones(Camobject.settings.micpair);
                if (VolumeControl == null)
                {
                    VolumeControl = MainForm.NewMicrophone(audioSourceIndex);
                    VolumeControl.id = MainForm.NextMicrophoneId;
                    Camobject.settings.micpair = VolumeControl.id;
                    VolumeControl.settings.needsupdate = true;
                    VolumeControl.settings.vlcargs = "";
                    VolumeControl.settings.samples = 8000;
                    MainForm.Microphones.Add(VolumeControl);
                }
                // This is the combo text, either an endpoint's friendly name or "Default
                // Microphone".
                VolumeControl.settings.sourcename =
                  comboAudioDevice.SelectedItem.ToString();
                var enumerator = new MMDeviceEnumerator();
                var devicelist =
                  enumerator.EnumerateAudioEndPoints(
                    DataFlow.Capture, DeviceState.Active);
                // For "Default Microphone", the channel count comes from whichever capture
                // endpoint is currently the multimedia default.
                if (VolumeControl.settings.sourcename == "Default Microphone")
                {
                    var dm = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
                    VolumeControl.settings.channels = dm.AudioClient.MixFormat.Channels;
                }
                else
                {
                    // If no active endpoint has this name, channels keeps its previous value.
                    foreach (var endpoint in devicelist)
                    {
                        if (endpoint.FriendlyName ==
                          VolumeControl.settings.sourcename)
                        {
                            VolumeControl.settings.channels =
                            endpoint.AudioClient.MixFormat.Channels;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Requires videoSource to be open, since its Source becomes the saved source string. The
        /// capability index and the microphone choice are read straight from the combos.
        /// </summary>
        private void SetupVideoSource()
        {
            Camobject.settings.videosourcestring = videoSource.Source;
            LogUtil.LogInfo("Get webCamera videosource :" + videoSource.Source);
            Camobject.settings.sourceindex = 3;
            Camobject.settings.login = "";
            Camobject.settings.password = "";
            Camobject.settings.useragent =
              Application.ProductName + Program.GetVersion();
            // Sorts with the same chain as changeWebVideoSource so that cbCapabilities indexes
            // match. OrderBy is stable, so the second sort orders by height and keeps width order
            // within equal heights. Example: 1280x720, 848x480, 640x480, 320x240 becomes 320x240,
            // 640x480, 848x480, 1280x720.
            var filteredvc = new VideoCaptureDevice(videoSource.Source).VideoCapabilities.OrderBy(x => x.FrameSize.Width).OrderBy(x => x.FrameSize.Height).ToList();
            Camobject.settings.width =
              filteredvc[cbCapabilities.SelectedIndex].FrameSize.Width;
            Camobject.settings.height =
              filteredvc[cbCapabilities.SelectedIndex].FrameSize.Height;
            Camobject.settings.webframe =
              filteredvc[cbCapabilities.SelectedIndex].FrameRate;
            // The index is saved so changeWebVideoSource can reselect this entry when the same
            // webcam is edited later.
            Camobject.settings.webframeratenum = cbCapabilities.SelectedIndex;
            if (comboAudioDevice != null && comboAudioDevice.SelectedItem != null)
            {
                // The last item is "Do not record microphone".
                if (comboAudioDevice.SelectedIndex ==
                  comboAudioDevice.Items.Count - 1)
                {
                    Camobject.settings.audionum = -1;
                    Camobject.settings.Recordmicphone = false;
                }
                else
                {
                    Camobject.settings.audionum = comboAudioDevice.SelectedIndex;
                    Camobject.settings.Recordmicphone = true;
                }
                if (comboAudioDevice.SelectedItem.ToString() == "Default Microphone")
                {
                    var enumerator = new MMDeviceEnumerator();
                    // The saved name is the endpoint that is default right now, while defaultMic
                    // makes the next edit select "Default Microphone" again rather than this name.
                    var dm = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
                    Camobject.microphonename = dm.FriendlyName;
                    Camobject.defaultMic = true;
                }
                else
                {
                    Camobject.microphonename = comboAudioDevice.SelectedItem.ToString();
                    Camobject.defaultMic = false;
                }
            }
        }
        private void devicesCombo_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Picking a different webcam allows one access-denied prompt again for it.
            if (selectednum != comboVideoDevice.SelectedIndex)
            {
                isrefresh = false;
            }
            changeWebVideoSource();
        }
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!webCameraEnabled)
            {
                // The webcam is refused because another camera uses it; the loop finds that camera
                // by moniker to show its name.
                if (lblConected.Text == AppResource.CameraAdded)
                {
                    foreach (var item in MainForm.Cameras)
                    {
                        if (item.settings.videosourcestring == _videoDevices[comboVideoDevice.SelectedIndex].MonikerString)
                        {
                            MessageBoxGalriTra.Show(this, "This webcamera is already used by " + item.name, AppResource.Note);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBoxGalriTra.Show(this, AppResource.Validate_SelectCamera, AppResource.Note);
                    return;
                }
            }
            // Every open shows the label, and it is hidden only when a frame arrives, so OK goes
            // ahead only after the preview has shown a frame. If the "already used" loop above
            // found no camera, the request also stops here.
            if (lblConected.Visible)
            {
                MessageBoxGalriTra.Show(this,
             AppResource.CameraAddWarning, "",
    MessageBoxButtons.OK);
                return;
            }
            // The timer is closed first so it cannot reopen the device while the settings are
            // written.
            reconnect.Close();
            SetupVideoSource();
            Camobject.settings.LocalCameraName = comboVideoDevice.Text;
            Camobject.settings.LocalCameraAudio = comboAudioDevice.Text;
            // Indexes 0 to Count-2 are real endpoints or "Default Microphone". The last index, or
            // no selection, removes the camera's microphone.
            if (comboAudioDevice.SelectedIndex >= 0 &&
                    comboAudioDevice.SelectedIndex < comboAudioDevice.Items.Count - 1)
            {
                // they selected a microphone
                AddMicrophone(0);
            }
            else
            {
                MainForm.CurrentMainForm.RemoveMicrophone(Camobject);
            }
            Camobject.settings.ManufactureName = "";
            Camobject.settings.ManufactureVersion = "";
            Camobject.settings.IP = "";
            Camobject.settings.VSSFingerPrint = ckbtimestamp.Checked;
            Camobject.rotate90 = ckbRotate.Checked;
            Camobject.flipx = ckbFlipX.Checked;
            Camobject.flipy = ckbFlipY.Checked;
            Camobject.settings.IPPort = 0;
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void FormAddWebCamera_Load(object sender, EventArgs e)
        {
            addVideoDevice();
            setWebCameraControls();
        }
        private void FormAddWebCamera_FormClosing(object sender,
          FormClosingEventArgs e)
        {
            if (videoSource != null)
            {
                videoSource.Stop();
                videoSource = null;
            }
            reconnect.Close();
        }
        private void ckbproperty_CheckedChanged(object sender, EventArgs e)
        {
            // Writes into Camobject at once, so these three values stay changed even when the
            // dialog is cancelled.
            Camobject.rotate90 = ckbRotate.Checked;
            Camobject.flipx = ckbFlipX.Checked;
            Camobject.flipy = ckbFlipY.Checked;
        }
        private async void lbsetting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the Windows camera privacy settings page through the WinRT launcher; a
                // failure is only logged.
                await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-webcam"));
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Opens the webcam chosen in comboVideoDevice for the preview. When the device changed its
        /// capabilities are listed in cbCapabilities, in the order SetupVideoSource indexes them.
        /// A webcam that another camera already uses is not opened: the label then says so, which
        /// btnNext checks.
        /// </summary>
        private void changeWebVideoSource()
        {
            try
            {
                // Only one device streams at a time; the previous one is detached and stopped
                // before the next opens.
                stopVideoSource();
                picBox.Image = null;
                int index = comboVideoDevice.SelectedIndex;
                // Covers an empty device list and the "no capture devices" placeholder;
                // cbCapabilities is emptied so nothing stale can be saved.
                if (_videoDevices == null || index < 0 || index >= _videoDevices.Count)
                {
                    webCameraEnabled = false;
                    cbCapabilities.Items.Clear();
                    return;
                }
                string moniker = _videoDevices[index].MonikerString;
                // Editing keeps the camera's own webcam; any other camera's webcam is refused.
                if (moniker != VideoSourceString && MainForm.CurrentMainForm != null && MainForm.CurrentMainForm.ExistCamera(moniker))
                {
                    webCameraEnabled = false;
                    selectednum = index;
                    cbCapabilities.Items.Clear();
                    lblConected.Text = AppResource.CameraAdded;
                    lblConected.Visible = true;
                    btnReconnect.Visible = false;
                    return;
                }
                videoSource = new VideoCaptureDevice(moniker);
                var capabilities = videoSource.VideoCapabilities.OrderBy(x => x.FrameSize.Width).OrderBy(x => x.FrameSize.Height).ToList();
                // The list is refilled when the webcam changed or its capability count differs. On
                // the first open, selectednum is 0 but cbCapabilities is empty, so webcam 0 still
                // gets its list. A reopen from cbCapabilities keeps the user's choice.
                if (index != selectednum || cbCapabilities.Items.Count != capabilities.Count)
                {
                    selectednum = index;
                    fillingCapabilities = true;
                    cbCapabilities.Items.Clear();
                    foreach (var c in capabilities)
                    {
                        cbCapabilities.Items.Add(c.FrameSize.Width + " x " + c.FrameSize.Height + ", " + c.FrameRate + " fps");
                    }
                    // The saved choice when editing this webcam, otherwise the first size of at
                    // least 480 lines (or the largest).
                    int choice = capabilities.FindIndex(x => x.FrameSize.Height >= 480);
                    if (choice < 0)
                    {
                        choice = capabilities.Count - 1;
                    }
                    if (moniker == VideoSourceString && Camobject.settings.webframeratenum >= 0 && Camobject.settings.webframeratenum < capabilities.Count)
                    {
                        choice = Camobject.settings.webframeratenum;
                    }
                    // Set before SelectedIndex so the handler would find no change even without
                    // the filling flag.
                    cbCapabilitiesselect = choice;
                    cbCapabilities.SelectedIndex = choice;
                    fillingCapabilities = false;
                }
                // Guards against an index kept from a previous list that is out of range for this
                // one.
                if (cbCapabilitiesselect >= 0 && cbCapabilitiesselect < capabilities.Count)
                {
                    videoSource.VideoResolution = capabilities[cbCapabilitiesselect];
                }
                videoSource.NewFrame += NewImgFrame;
                videoSource.VideoSourceError += SourceVideoSourceError;
                webCameraEnabled = true;
                // Shown until the first frame arrives (NewImgFrame hides both).
                lblConected.Text = AppResource.Connecting;
                lblConected.Visible = true;
                btnReconnect.Visible = true;
                videoSource.Start();
                // Restarts the retry timer for this open; NewImgFrame stops it on the first frame.
                reconnect.Start();
            }
            catch (Exception ex)
            {
                // Cleared here too, so a failure during the refill does not leave cbCapabilities
                // ignoring the user for good.
                fillingCapabilities = false;
                LogUtil.LogError(ex);
            }
        }

        private void stopVideoSource()
        {
            if (videoSource != null)
            {
                // Handlers are detached before Stop, so frames or errors from the old device no
                // longer reach this form after a switch.
                videoSource.NewFrame -= NewImgFrame;
                videoSource.VideoSourceError -= SourceVideoSourceError;
                videoSource.Stop();
                videoSource = null;
            }
        }

        /// <summary>Reopens the webcam at the chosen frame size and rate.</summary>
        private void cbCapabilities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made by the refill, an empty selection, and reselecting the entry that
            // is already applied.
            if (fillingCapabilities || cbCapabilities.SelectedIndex < 0 || cbCapabilities.SelectedIndex == cbCapabilitiesselect)
            {
                return;
            }
            cbCapabilitiesselect = cbCapabilities.SelectedIndex;
            // The webcam index is unchanged and the count matches, so changeWebVideoSource keeps
            // the list and applies cbCapabilitiesselect.
            changeWebVideoSource();
        }
    }
}
