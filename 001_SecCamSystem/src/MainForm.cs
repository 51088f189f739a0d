/*
 * Manages the camera panel and the lists behind it. A new camera comes from a type dialog, a
 * license check and a settings dialog, and is then registered. Removing a camera tears down its
 * panel, its microphone pairing and its WebRTC entry. Lookups find cameras by source string, IP,
 * MAC address or URL. A form-level FTP upload service runs through callbacks defined here: each
 * queued file is resolved to a remote folder and a local stream, and uploads are gated on a cached
 * account error string. After each upload the remote modification time is stamped. Cameras,
 * Microphones, CamList and _pnlCameras are shared state, so adding or removing a camera updates
 * them together and then calls LayoutObjects so the grid matches the lists.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Web.Services;
using Google.YouTube;
using AForge.Video.DirectShow;
using ONVIF;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using Video.DirectShow;
using TALRORO.Common;
using EventHandlers = TALRORO.Common.EventHandlers;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using TALRORO.Common.Enums;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;
using System.Globalization;
using System.Runtime.InteropServices;
using TALRORO.Common.ServiceFTP;
using TALRORO.FluentFTPExtended;
using SecCamSystem.AppCode;

namespace SecCamSystem
{
    public partial class MainForm : FormBase
    {
        #region FTP related methods

        /// <summary>
        /// Shows the copy dialog modally with this form as owner, so the call blocks until the user
        /// closes it.
        /// </summary>
        public void Formcopy(PublishCamera cw)
        {
            FormCopy formcopy = new FormCopy(cw);
            formcopy.ShowDialog(this);
        }
        public void Formcopyurl(Editpublishedcamera cw)
        {
            FormCopyurl formcopyurl = new FormCopyurl(cw);
            formcopyurl.ShowDialog(this);
        }
        #endregion

        #region Camera Processing

        /// <summary>
        /// Tears down the panel first, then persists the object lists so the saved configuration no
        /// longer contains the removed camera.
        /// </summary>
        public void RemoveCamera(CameraWindow cameraControl)
        {
            RemoveCameraPanel(cameraControl);
            SaveObjects(false);
        }
        /// <summary>
        /// Unsubscribes the form's mouse handlers so the control no longer calls into the form once
        /// it has been removed and disposed.
        /// </summary>
        private void RemoveCameraEvents(CameraWindow cameraControl)
        {
            cameraControl.MouseDown -= CameraControlMouseDown;
            cameraControl.MouseUp -= CameraControlMouseUp;
            cameraControl.MouseMove -= CameraControlMouseMove;
        }
        /// <summary>
        /// Events are detached and the camera disabled before the control leaves the panel, and the
        /// layout is recomputed after removal. The list, license and WebRTC cleanup is skipped
        /// while the system is shutting down. Dispose sits outside the try, so the control is
        /// disposed even when a step throws.
        /// </summary>
        private void RemoveCameraPanel(CameraWindow cameraControl)
        {
            try
            {
                //remove the camera panel
                RemoveCameraEvents(cameraControl);
                cameraControl.Disable(true, false);
                // Persists the camera's file list while the control is still intact, before it is
                // removed and disposed.
                cameraControl.SaveFileList();
                _pnlCameras.Controls.Remove(cameraControl);
                LayoutObjects((EnumLayout)Conf.LayoutMode);
                this.RefreshAccount();

                if (!WellaNoSystem.Instance.IsShuttingDown)
                {
                    objectsCamera objc = cameraControl.Camobject;
                    if (objc != null)
                    {
                        Cameras.Remove(objc);
                        // The local license count always mirrors the number of entries left in
                        // Cameras.
                        ViewModels.StaticViewModels.VMCameraAccount.LocalUsedLicences = Cameras.Count;
                        RemoveMicrophone(objc);

                        // List removal compares with Equals, so the CamList entry removed is
                        // whichever one equals this newly built value made from the camera's
                        // current name, id, detector size, frame rate and audio flag.
                        var cameraSource = new WebRTCServerSignalR.CameraSource
                        {
                            name = objc.name,
                            ID = objc.id.ToString(),
                            width = objc.detector.imagewidth,
                            height = objc.detector.imageheight,
                            captureFps = (int)objc.recorder.framerate,
                            enableaudio = (bool)objc.recorder.isrecordaudio
                        };
                        CamList.Remove(cameraSource);
                        updatecameraID();

                        // RemoveOldCameraID takes an array, so the single id is wrapped. It is
                        // only called when a WebRTC server exists.
                        var cameraIDs = new string[] { objc.id.ToString() };
                        if (webRTCServer != null)
                        {
                            webRTCServer.RemoveOldCameraID(cameraIDs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so a failing cleanup step still lets the
                // control be disposed below.
                LogUtil.LogError(ex);
            }
            cameraControl.Dispose();
        }
        /// <summary>
        /// Removes every microphone whose id equals the pairing, then always resets the pairing to
        /// -1. A second call sees -1 and removes nothing. Example: micpair 3 removes all
        /// microphones with id 3 and leaves micpair at -1.
        /// </summary>
        public void RemoveMicrophone(objectsCamera camobject)
        {
            if (camobject.settings.micpair != -1)
            {
                Microphones.RemoveAll(x => x.id == camobject.settings.micpair);
            }
            camobject.settings.micpair = -1;
        }
        /// <summary>
        /// The camera object is created before the type dialog, and nothing is registered unless
        /// that dialog returns OK. License rule, with LicenceSum 4: if 6 or more licenses are used,
        /// the add is refused with a message. Even then, if the panel holds fewer than 6 controls,
        /// FormDeleteCloudCamera is offered, and the camera is added only if that form sets
        /// isEnableAddCamera. If 4 or 5 are used, a warning is shown and the camera is added. Below
        /// 4, it is added silently.
        /// </summary>
        public void AddCamera()
        {
            objectsCamera objc = NewCameraObject();
            FormSelectCameraType stcform = new FormSelectCameraType(objc);
            if (stcform.ShowDialog(this) == DialogResult.OK)
            {
                var cameraAccount = StaticViewModels.VMCameraAccount.CameraAccount;
                if (cameraAccount == null)
                {
                    // Returning here discards the object built by NewCameraObject; nothing has
                    // been added to any list yet.
                    AppCode.MessageBoxGalriTra.Show(CurrentMainForm, "You are not logged in. Please log in first to continue.");
                    return;
                }

                if (cameraAccount.LicenceUsed >= cameraAccount.LicenceSum + 2)
                {
                    AppCode.MessageBoxGalriTra.Show(CurrentMainForm, $"You don't have enough camera licenses (used {cameraAccount.LicenceUsed} of max {cameraAccount.LicenceSum} camera licenses), Please order more camera licenses on SelneTor.com.");
                    // Compares against the controls on this panel rather than the account's used
                    // count, so the delete-cloud-camera offer depends on how many cameras are
                    // shown locally.
                    if (_pnlCameras.Controls.Count < cameraAccount.LicenceSum + 2)
                    {
                        FormDeleteCloudCamera frmCloudCamera = new FormDeleteCloudCamera(objc);
                        frmCloudCamera.ShowDialog();
                        if (frmCloudCamera.isEnableAddCamera)
                        {
                            InitialNewCamera(objc);
                        }
                    }
                }
                else
                {
                    if (cameraAccount.LicenceUsed >= cameraAccount.LicenceSum && cameraAccount.LicenceUsed < cameraAccount.LicenceSum + 3)
                    {
                        AppCode.MessageBoxGalriTra.Show(CurrentMainForm, $"You don't have enough camera licenses (used {cameraAccount.LicenceUsed} of max {cameraAccount.LicenceSum} camera licenses), After adding this camera, please order more camera licenses on SelneTor.com ASAP.");
                    }
                    InitialNewCamera(objc);
                }
            }
        }

        /// <summary>
        /// The name prefix is the first space-separated word of LocalCameraName; for example "USB
        /// Camera" gives prefix "USB" and a name such as "USB-1". A null LocalCameraName makes
        /// Split throw, and the catch logs it. The control is created and started before the
        /// settings dialog. When toEditProperty is false, the dialog's LoadData and Finish run
        /// without showing it, and the result counts as accepted.
        /// </summary>
        public void InitialNewCamera(objectsCamera oc, bool toEditProperty = true)
        {
            try
            {
                var camprefix = oc.settings.LocalCameraName.Split(' ')[0];
                if (string.IsNullOrEmpty(oc.name))
                {
                    oc.name = CreateNewCameraName(camprefix);
                }
                CameraWindow cameraControl = new CameraWindow(oc, true);
                cameraControl.Location = new System.Drawing.Point(oc.x, oc.y);
                cameraControl.Size = new System.Drawing.Size(320, 240);
                // The tag is the lowest integer not already used as a tag on the panel, so freed
                // slots are reused.
                cameraControl.Tag = GetControlIndex();

                cameraControl.IsNeedRestart = false;
                cameraControl.Start();
                bool isOK = false;
                CameraSettings formcsProperty = new CameraSettings(cameraControl, 0);
                formcsProperty.IsNewCamera = true;
                if (toEditProperty)
                {
                    formcsProperty.ShowDialog(this);
                    if (formcsProperty.DialogResult == DialogResult.OK)
                    {
                        isOK = true;
                    }
                }
                else
                {
                    formcsProperty.LoadData();
                    formcsProperty.Finish();
                    isOK = true;
                }
                // The dialog is disposed before the result is acted on; only the isOK flag carries
                // its outcome forward.
                formcsProperty.Dispose();

                if (isOK)
                {
                    // Registration order matters: the object joins Cameras before
                    // LocalUsedLicences is recomputed from Cameras.Count.
                    Cameras.Add(oc);
                    AddNewCameraID(oc);
                    ViewModels.StaticViewModels.VMCameraAccount.LocalUsedLicences = Cameras.Count;

                    _pnlCameras.Controls.Add(cameraControl);
                    cameraControl.IsLoaded = true;
                    SetCameraEvents(cameraControl);
                    cameraControl.BringToFront();
                    LayoutObjects((EnumLayout)Conf.LayoutMode);
                    this.RefreshAccount();
                    cameraControl.Camobject.detector.num1 = 1;
                    // A frame rate of 0 leaves webframe at its existing value.
                    if(oc.settings.framerate != 0)
                    {
                        cameraControl.Camobject.settings.webframe = oc.settings.framerate;
                    }
                    // Camera can be null here if the source has not produced a device object, so
                    // the motion flags are only set when it exists.
                    if (cameraControl.Camera != null)
                    {
                        cameraControl.Camera.MotionDetected = true;
                        cameraControl.Camera.LastMotionDetectedTime = DateTime.Now;
                    }
                    if(cameraControl.Camobject.settings.sourceindex == 4 && !Program.RunningInStore)
                        Program.ServiceClient.TostopServicetimer();
                    LogUtil.LogInfo("Added a camera: " + oc.name);
                }
                else
                {
                    // The id is read before Dispose. Any entry with this id is then removed from
                    // Cameras, leaving no trace of the rejected camera.
                    int cid = cameraControl.Camobject.id;
                    _pnlCameras.Controls.Remove(cameraControl);
                    cameraControl.Dispose();
                    Cameras.RemoveAll(p => p.id == cid);
                }
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged; a partially built control may be
                // left as it is when this path is taken.
                LogUtil.LogError("Added camera: " + ex.Message + "  " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Arrays are initialised empty rather than null, so code that iterates motion zones or
        /// schedule entries needs no null check. The position is random in 0 to 100 on each axis;
        /// for example NextDouble 0.374 gives 37. Convert.ToInt32 rounds, so 100 itself is
        /// reachable. Micpair -1 marks the camera as unpaired, which RemoveMicrophone relies on.
        /// </summary>
        public static objectsCamera NewCameraObject()
        {
            objectsCamera objc = new objectsCamera();
            objc.detector = new objectsCameraDetector();
            objc.detector.motionzones = new objectsCameraDetectorZone[0];
            objc.recorder = new objectsCameraRecorder();
            objc.schedule = new objectsCameraSchedule();
            objc.schedule.entries = new objectsCameraScheduleEntry[0];
            objc.settings = new objectsCameraSettings();
            objc.id = NextCameraId;
            objc.ptz = -1;
            objc.x = Convert.ToInt32(MainForm.Random.NextDouble() * 100);
            objc.y = Convert.ToInt32(MainForm.Random.NextDouble() * 100);
            objc.width = 320;
            objc.height = 240;
            objc.schedule.active = false;
            objc.settings.login = "";
            objc.settings.password = "";
            objc.settings.useragent = "Mozilla/5.0";
            objc.settings.micpair = -1;
            objc.recorder.framerate = 5;
            objc.recorder.MaxRecordtime = 5;
            objc.localRecorder.framerate = 5;
            // The local record time comes from the LocalRecordTime dictionary entry, with 600
            // passed to StrToInt as the default.
            objc.localRecorder.MaxRecordtime = StringUtil.StrToInt(DictUtil.GetValue("LocalRecordTime"), 600);
            objc.settings.IsOpenRecord = true;
            objc.settings.ptzchannel = "0";
            objc.settings.youtube = new objectsCameraSettingsYoutube();
            objc.settings.youtube.autoupload = false;
            objc.settings.youtube.category = Conf.YouTubeDefaultCategory;
            objc.settings.youtube.tags = "SelneTor, Motion Detection, Surveillance";
            objc.settings.youtube.@public = false;
            objc.detector.minsensitivity = 50;
            objc.detector.audiominsensitivity = 50;
            return objc;
        }
        /// <summary>
        /// Scans the panel repeatedly for the smallest non-negative int tag not in use; for example
        /// tags 0, 1 and 3 give 2. Controls whose tag is not an int are ignored. Each candidate
        /// rescans every control, so cost grows with the square of the control count.
        /// </summary>
        private int GetControlIndex()
        {
            int result = 0;
            while (true)
            {
                bool foundmatch = false;
                foreach (Control ctl in _pnlCameras.Controls)
                {
                    if (ctl.Tag is int && (int)(ctl.Tag) == result)
                    {
                        foundmatch = true;
                        break;
                    }
                }
                if (!foundmatch) return result;
                result++;
            }
        }
        /// <summary>
        /// Linear search over the panel. The exact type comparison skips any control whose runtime
        /// type is not CameraWindow itself. Null is returned when no camera has the id, so callers
        /// must handle it.
        /// </summary>
        public CameraWindow GetCameraWindow(int cameraId)
        {
            for (int i = 0; i < _pnlCameras.Controls.Count; i++)
            {
                Control ctl = _pnlCameras.Controls[i];
                if (ctl.GetType() != typeof(CameraWindow)) continue;
                CameraWindow cameraControl = (CameraWindow)ctl;
                if (cameraControl.Camobject.id == cameraId) return cameraControl;
            }
            return null;
        }

        /// <summary>
        /// Matching is by substring, so a short source string matches any stored source that
        /// contains it. A webcam source counts only while that camera is not stopped; the plain
        /// video source counts regardless.
        /// </summary>
        public bool ExistCamera(string camerasource)
        {
            foreach (objectsCamera cam in Cameras)
            {
                if (cam.settings.videosourcestring.Contains(camerasource))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(cam.settings.webcamvideosource) && cam.settings.webcamvideosource.Contains(camerasource) && !cam.settings.IsStopCamera)
                {
                    return true;
                }
            }
            return false;
        }
        //for screen
        public bool ExistScreen(string camerasource)
        {
            // Unlike ExistCamera, screen sources use exact string equality.
            foreach (objectsCamera cam in Cameras)
            {
                if (cam.settings.videosourcestring == camerasource)
                {
                    return true;
                }
            }
            return false;
        }
        public bool ExistCameraByMacAddress(string macAddress)
        {
            // The ARP lookup's result is discarded; the check below only compares stored MAC
            // strings. A null or empty MAC never matches, and a stored MAC matches when it
            // contains the given one.
            TALRORO.Common.Util.ARPUtil.GetIPAddress(macAddress, true);
            foreach (objectsCamera cam in Cameras)
            {
                if (!string.IsNullOrEmpty(cam.settings.MacAddress) && !string.IsNullOrEmpty(macAddress) && cam.settings.MacAddress.Contains(macAddress))
                {
                    return true;
                }
            }
            return false;
        }
        //for IPcamera
        public bool ExistCameraByIP(string IP)
        {
            // Exact IP equality; an empty or null IP never matches even if a camera also has an
            // empty IP.
            foreach (objectsCamera cam in Cameras)
            {
                if (cam.settings.IP == IP && !string.IsNullOrEmpty(IP))
                {
                    return true;
                }
            }
            return false;
        }

        public string ExistCameraName(string IP)
        {
            foreach (objectsCamera cam in Cameras)
            {
                // Returns the first camera with this IP, or "Unknown" when none matches or the IP
                // is empty.
                if (cam.settings.IP == IP && !string.IsNullOrEmpty(IP))
                {
                    return cam.name;
                }
            }
            return "Unknown";
        }

        public bool ExistCameraByUrl(string videosourcestring)
        {
            foreach (objectsCamera cam in Cameras)
            {
                // Substring match like ExistCamera, but cameras with no stored source are skipped
                // instead of being dereferenced.
                if (!string.IsNullOrEmpty(cam.settings.videosourcestring) && cam.settings.videosourcestring.Contains(videosourcestring))
                {
                    return true;
                }
            }
            return false;
        }

        public void AddedCameraByUrl(string videosourcestring, out string came)
        {
            // The loop does not break, so with several exact matches the last camera's name is
            // returned; came stays null when nothing matches.
            came = null;
            foreach (objectsCamera cam in Cameras)
            {
                if (!string.IsNullOrEmpty(cam.settings.videosourcestring) && cam.settings.videosourcestring == videosourcestring)
                {
                    came = cam.name;
                }
            }
        }

        /// <summary>
        /// Tries prefix-1, prefix-2 and so on up to NextCameraId and returns the first name no
        /// camera uses. String.Compare is case-sensitive, so "ip-1" does not block "IP-1". Example:
        /// cameras IP-1 and IP-2 with NextCameraId 5 give "IP-3". If every candidate is taken, the
        /// last one tried is returned, and if NextCameraId is below 1 the bare prefix is returned.
        /// </summary>
        public string CreateNewCameraName(string cameratypestr)
        {
            string cameraname = cameratypestr;
            int maxcounter = NextCameraId;
            for (int c = 1; c <= maxcounter; c++)
            {
                cameraname = cameratypestr + "-" + c.ToString();
                if (Cameras.FirstOrDefault(x => String.Compare(x.name, cameraname) == 0) == null)
                    break;
            }
            return cameraname;
        }
        public static objectsMicrophone NewMicrophone(int audioSourceIndex)
        {
            objectsMicrophone objm = new objectsMicrophone();

            objm.settings = new objectsMicrophoneSettings();
            // The id -1 is only a placeholder; AddCameraMicrophone overwrites it with
            // NextMicrophoneId before the object is added to Microphones.
            objm.id = -1; //Auto Assign
            objm.name = AppResource.MicrophoneString + " " + NextMicrophoneId;

            objm.settings.typeindex = audioSourceIndex;
            
            // New microphones default to 44100 Hz stereo.
            objm.settings.samples = 44100;
            objm.settings.channels = 2;

            return objm;
        }
        /// <summary>
        /// Returns true only when at least one camera is stale yet answers a ping, and every camera
        /// not marked stopped falls in that group. A camera is stale when it has no device object
        /// or no frame for five minutes. Example: four controls, one stopped and three stale that
        /// all answer gives 3 == 4 - 1, so true. If one of the three fails the ping, 2 != 3, so
        /// false. Every control is cast to CameraWindow.
        /// </summary>
        public bool CheckIfVSSLostConnection()
        {
            if (this._pnlCameras.Controls.Count == 0)
            {
                return false;
            }
            
            int countLostConnected = 0, countGood = 0, countInternetLost = 0;

            foreach (var ctl in this._pnlCameras.Controls)
            {
                var camControl = (CameraWindow)(Control)ctl;
                if (camControl.Camobject.settings.IsStopCamera)
                {
                    countInternetLost++;
                    continue;
                }
                if (camControl.Camera == null || camControl.Camera.LastFrameTime < System.DateTime.Now.AddMinutes(-5))
                {
                    try
                    {
                        var ping = new Ping();
                        // The ping is synchronous with a 3 millisecond timeout per stale camera. A
                        // bad IP or a failed ping is swallowed and counts in no group, which makes
                        // the equality below fail.
                        var reply = ping.Send(System.Net.IPAddress.Parse(camControl.Camobject.settings.IP), 3);
                        if (reply.Status == IPStatus.Success)
                            countLostConnected++;
                    }
                    catch { }
                }
                else
                {
                    countGood++;
                }
            }

            if (countLostConnected > 0 && this._pnlCameras.Controls.Count - countInternetLost == countLostConnected)
            {
                LogUtil.LogInfo("Check the VSS camera lost connect.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Treats ten or fewer free worker threads, or fewer than five free I/O completion threads,
        /// as exhaustion; it logs the counts and returns true.
        /// </summary>
        public bool CheckIfThreadLeak()
        {
            int workerThreadsLeft = 0, ioThreadsLeft = 0;
            ThreadPool.GetAvailableThreads(out workerThreadsLeft, out ioThreadsLeft);
            if(workerThreadsLeft <= 10 || ioThreadsLeft < 5)
            {
                LogUtil.LogInfo("Available thread runs out, workthreadLeft=" + workerThreadsLeft + "; IOthreadLeft=" + ioThreadsLeft);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A camera id of -1 is replaced by NextCameraId, pairing the microphone with the camera
        /// about to be created. The microphone records that camera id in sourcename as an
        /// invariant-culture string and is added to Microphones. The returned VolumeLevel is not
        /// placed on any panel here.
        /// </summary>
        internal VolumeLevel AddCameraMicrophone(int cameraid, string name)
        {
            if (cameraid == -1)
                cameraid = NextCameraId;
            //First create an audio source
            VolumeLevel volAudioSource = new VolumeLevel(NewMicrophone(4));
            volAudioSource.Micobject.name = name;
            volAudioSource.Micobject.settings.sourcename = cameraid.ToString(System.Globalization.CultureInfo.InvariantCulture);
            volAudioSource.Micobject.id = NextMicrophoneId;
            Microphones.Add(volAudioSource.Micobject);
            return volAudioSource;
        }
        internal objectsMicrophone GetMicrophones(int micid)
        {
            return Microphones.FirstOrDefault(x => x.id == micid);
        }
        /// <summary>
        /// Builds a new VolumeLevel around the stored microphone on every call; null when no
        /// microphone has the id.
        /// </summary>
        internal VolumeLevel GetVolumeLevel(int micid)
        {
            objectsMicrophone micbj = GetMicrophones(micid);
            if (micbj != null)
            {
                return new VolumeLevel(micbj);
            }
            return null;
        }
        #endregion

        #region FTP

        /// <summary>
        /// Builds the form-level FTP service with the program's server and credentials and wires
        /// its callbacks. GetFtpFolder fills in each file's folder, GetFileStream opens it, the
        /// balance check gates uploads, and an empty queue stops the service. SSL is applied only
        /// when the client object exists. The service is started only if loadNotUploadedFiles
        /// queued a backlog. Exceptions are logged, which can leave the service partly wired.
        /// </summary>
        private void startFTPSevice()
        {
            try
            {
                ftpservice = new FTPService<FilesFile>(Program.FTPSever, Program.CurrentUserName, Program.CurretnPassword);
                ftpservice.Name = "main form";

                ftpservice.TimeInterval = FTPInterver;
                ftpservice.SetFileInfo = GetFtpFolder;
                ftpservice.GetFileStream = GetFileStream;
                ftpservice.BeforeUpload += new EventHandlers.TEventHanlder<bool>(Ftpservice_GetBalanceInfo);
                ftpservice.UploadFailed += new EventHandlers.TEventHanlder<Exception>(Ftpservice_UploadFailed);
                ftpservice.Login += new EventHandlers.TEventHanlder<bool>(Ftpservice_Login);
                ftpservice.AfterUpload += ftpservice_AfterUpload;
                ftpservice.QueueEmpty += ftpservice_QueueEmpty;
                if (ftpservice.FtpClient != null)
                {
                    ftpservice.FtpClient.useSSL = Program.Conf.EnableSSL;
                }
                loadNotUploadedFiles();
                if(ftpservice.QueueFiles.Count > 0)
                    ftpservice.Start();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        //重新上傳沒有上傳的文件
        private void loadNotUploadedFiles()
        {
            // Only cameras with FTP enabled are scanned. A file is queued only if it needs upload,
            // is older than two minutes, is not yet uploaded, and still exists at Filefold. It
            // must also not already be queued here under the same camera and name, or in the
            // camera's own service under the same name. For paid users a first pass applies the
            // same test. Files that pass the first pass are in the queue by the time the second
            // pass runs, so its queue checks skip them. Per-file exceptions are swallowed so one
            // bad entry does not stop the rest.
            foreach (var ctl in this._pnlCameras.Controls)
            {
                if (ctl is CameraWindow)
                {
                    CameraWindow cw = ctl as CameraWindow;
                    if (cw.FtpEnabled)
                    {
                        var cameraAccount = StaticViewModels.VMCameraAccount.CameraAccount;
                        if (cameraAccount != null && cameraAccount.UserType == "Paid User")
                        {
                            // The two-minute age gap skips files that may still be being written.
                            // A file created at 12:00:00 is skipped at 12:01:30 and eligible from
                            // just after 12:02:00.
                            var ffs = cw.FileList.FindAll(x => !x.IsUploaded && x.IsNeedUpload && x.CreatedDateTicks < DateTime.Now.AddMinutes(-2).Ticks);
                            if (ffs.Count == 0)
                                continue;
                            foreach (FilesFile ff in ffs)
                            {
                                try
                                {
                                    if (!ff.IsUploaded &&
                                        ftpservice.QueueFiles.FirstOrDefault(x => x.CameraID == ff.CameraID && x.FileName == ff.FileName) == null &&
                                        cw.FtpService.QueueFiles.FirstOrDefault(x => x.FileName == ff.FileName) == null &&
                                        File.Exists(ff.Filefold))
                                    {
                                        ftpservice.QueueFiles.Enqueue(ff);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        var ffs1 = cw.FileList.FindAll(x => x.IsNeedUpload && x.CreatedDateTicks < DateTime.Now.AddMinutes(-2).Ticks);
                        if (ffs1.Count == 0)
                            continue;
                        foreach (FilesFile ff in ffs1)
                        {
                            try
                            {
                                if (!ff.IsUploaded &&
                                    ftpservice.QueueFiles.FirstOrDefault(x => x.CameraID == ff.CameraID && x.FileName == ff.FileName) == null &&
                                    cw.FtpService.QueueFiles.FirstOrDefault(x => x.FileName == ff.FileName) == null &&
                                    File.Exists(ff.Filefold))
                                {
                                    ftpservice.QueueFiles.Enqueue(ff);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
        private objectsCamera getCameraByFilesFile(FilesFile ff)
        {

            return Cameras.FirstOrDefault(x => x.id == ff.CameraID);
        }
        /// <summary>
        /// Used as the service's SetFileInfo callback. When the camera is no longer on the panel,
        /// the file is left unchanged. Otherwise IsUploading is set to the inverse of the camera's
        /// FTP flag.
        /// </summary>
        public void GetFtpFolder(FilesFile ff)
        {
            CameraWindow cw = GetCameraWindow(ff.CameraID);
            if (cw != null)
            {
                ff.FTPFolder = GetFtpFolder(cw.Camobject, ff);
                ff.IsUploading = !cw.FtpEnabled;
            }
        }
        /// <summary>
        /// Keeps only the directory part of the camera name joined with the file name. For example
        /// "Door" and "video\\clip.mp4" give "Door\\video", while a bare "clip.mp4" gives just
        /// "Door".
        /// </summary>
        public string GetFtpFolder(objectsCamera oc, FilesFile ff)
        {
            String ftpfile = oc.name + "\\" + ff.FileName;
            ftpfile = ftpfile.Substring(0, ftpfile.LastIndexOf('\\'));
            return ftpfile;
        }
        /// <summary>
        /// Returns null when the file's camera no longer exists or opening fails, after logging the
        /// error.
        /// </summary>
        public Stream GetFileStream(FilesFile ff)
        {
            try
            {
                objectsCamera oc = getCameraByFilesFile(ff);
                if (oc != null)
                {
                    return GetFileStream(oc, ff);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return null;
            }
        }
        /// <summary>
        /// A duration of 0 marks a still image, so the image cache is used; otherwise the video
        /// cache. The path is plain concatenation, so the cache directory must end with a
        /// separator. The cache copy is preferred and Filefold is the fallback. When neither
        /// exists, the file is marked uploaded so later scans stop queuing it, and null is
        /// returned. Streams are opened read-only with read sharing and belong to the caller.
        /// </summary>
        public Stream GetFileStream(objectsCamera objcamera, FilesFile ff)
        {
            string filefolder = null;
            if (ff.DurationSeconds == 0)
            {
                filefolder = GetCacheDirectory(EnumFolderType.Image, objcamera);
            }
            else
            {
                filefolder = GetCacheDirectory(EnumFolderType.Video, objcamera);
            }
            string filename = ff.FileName;
            string cachefile = filefolder + filename;
            if (File.Exists(cachefile))
                return new FileStream(cachefile, FileMode.Open, FileAccess.Read, FileShare.Read);
            else if (File.Exists(ff.Filefold))
            {
                return new FileStream(ff.Filefold, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            LogUtil.LogError("Couldn't find file: " + cachefile);
            ff.IsUploaded = true;
            return null;
        }

        #region Get Balance Info;
        /// <summary>
        /// Computes the account error cached in accountError, where an empty string means uploads
        /// may proceed. If the balance view model is not loaded, it returns early and the previous
        /// value stays. Otherwise checks run in order: missing balance, debt of at least 0.01 on a
        /// past-due account, less than 1024 of free space (Maxspace 10000 with 9500 used gives 500,
        /// so no space), then expiry. With no camera account the expiry date equals now, which
        /// counts as expired.
        /// </summary>
        private void getBalanceInfo()
        {
            string error = "";
            try
            {
                if (StaticViewModels.VmBalance == null || !StaticViewModels.VmBalance.IsLoaded)
                {
                    return;
                }
                var balance = StaticViewModels.VmBalance.Balance;
                if (balance == null)
                {
                    MainForm.GetAccountError = AppResource.FailedGetAccountBalance + WellaNoSystem.Instance.Host;
                    error = MainForm.GetAccountError;
                }
                else
                {
                    MainForm.GetAccountError = "";
                    // CameraAccount is read without a null check; any exception is caught below
                    // and its message becomes the cached error.
                    if (balance.CashBalance <= -0.01 && StaticViewModels.VMCameraAccount.CameraAccount.PastDue)
                    {
                        error = string.Format(AppResource.AccountIndebets, balance.CashBalance);
                    }
                    else if (balance.Maxspace - balance.FileSpaceUsed < 1024)
                    {
                        error = AppResource.NotEnoughSpaceOnServer;
                    }
                    else
                    {
                        var camAccount = StaticViewModels.VMCameraAccount.CameraAccount;
                        DateTime expireDate = System.DateTime.UtcNow;
                        if (camAccount != null)
                        {
                            expireDate = StringUtil.UTCStringFullToDate(camAccount.ExpirationDate);
                        }
                        if (expireDate <= System.DateTime.UtcNow)
                        {
                            error = AppResource.AccountExpired;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            // Logging is throttled to at most once per minute, but the cached error is updated on
            // every call.
            if (error != "" && DateTimeUtil.TotalMinutesMoreThan(1, lastLogAccountErrorTime))
            {
                lastLogAccountErrorTime = DateTime.Now;
                LogUtil.LogError(error);
            }
            // Written under lock(this) because Ftpservice_GetBalanceInfo reads the same field
            // under the same lock, possibly from the service's thread.
            lock (this)
            {
                accountError = error;
            }
        }
        public void Ftpservice_GetBalanceInfo(object sender, EventHandlers.TEventArgs<bool> err)
        {
            lock (this)
            {
                // Reports true only when the cached account error is empty, so uploads are gated
                // on the last getBalanceInfo result rather than a fresh check.
                err.Arg = accountError == "";
            }
        }
        public void Ftpservice_Login(object sender, EventHandlers.TEventArgs<bool> err)
        {
            UploadError = "";
        }
        /// <summary>
        /// The failure message is stored in UploadError and stays there until a later login or
        /// successful upload clears it.
        /// </summary>
        private void Ftpservice_UploadFailed(object sender, EventHandlers.TEventArgs<Exception> ex)
        {
            string errstr = ex.Arg.Message;
            ShowFtpErr(sender, errstr);
        }
        public void ShowFtpErr(object sender, string errstr)
        {
            UploadError = errstr;
        }
        /// <summary>
        /// After each upload the file's camera window is looked up, and the form's own FTP client
        /// stamps the remote modification time.
        /// </summary>
        private void ftpservice_AfterUpload(object sender, EventHandlers.TEventArgs<FilesFile> e)
        {
            try
            {
                FilesFile ff = e.Arg;
                CameraWindow cw = GetCameraWindow(ff.CameraID);
                ChangeUploadModifyTime(ftpservice.FtpClient, ff, cw);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Both branches send the same command: the creation ticks converted to UTC, formatted as
        /// yyyyMMddHHmmss, followed by the file name after its last backslash. They differ only in
        /// the precision of the status text. new DateTime(ticks) has unspecified kind, which
        /// ToUniversalTime treats as local. For example, a file created at 14:05:09 local time in a
        /// UTC+2 zone is stamped 120509 in the time part.
        /// </summary>
        public void ChangeUploadModifyTime(FtpClient ftpclient, FilesFile ff, CameraWindow cw)
        {
            try
            {
                if (ff.DurationSeconds == 0)
                {
                    UploadError = "";
                    showUploadStatus("Last upload time: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    string filefold = ff.FileName;
                    filefold = filefold.Substring(filefold.LastIndexOf('\\') + 1);
                    var dt = new DateTime(ff.CreatedDateTicks).ToUniversalTime();
                    ftpclient.ChangeModifyTime(dt.ToString("yyyyMMddHHmmss") + " " + filefold);
                }
                else
                {
                    UploadError = "";
                    showUploadStatus("Last upload time: " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    string filefold = ff.FileName;
                    filefold = filefold.Substring(filefold.LastIndexOf('\\') + 1);
                    var dt = new DateTime(ff.CreatedDateTicks).ToUniversalTime();
                    ftpclient.ChangeModifyTime(dt.ToString("yyyyMMddHHmmss") + " " + filefold);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            // A separate try, so a failed timestamp does not prevent cache cleanup or saving the
            // file list. The cached copy is deleted only for files flagged IsDeleteAfterUpload,
            // but the list is saved after every upload.
            try
            {
                if (ff.IsDeleteAfterUpload)
                {
                    string cachefolder;
                    if (ff.DurationSeconds == 0)
                    {
                        cachefolder = cw.ImageCacheFolder;
                    }
                    else
                    {
                        cachefolder = cw.VideoCacheFolder;
                    }
                    string cachefile = cachefolder + ff.FileName;
                    if (File.Exists(cachefile))
                    {
                        File.Delete(cachefile);
                    }
                }
                cw.SaveFileList();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// The service stops once its queue drains, so later files need another Start call, such as
        /// the one in startFTPSevice.
        /// </summary>
        private void ftpservice_QueueEmpty(object sender, EventHandlers.TEventArgs<FilesFile> e)
        {
            ftpservice.Stop();
        }
        /// <summary>
        /// Paths here use a forward slash, unlike the backslash form built by GetFtpFolder. With
        /// the default empty file name the task points at "cameraname/". Passive mode is always
        /// set.
        /// </summary>
        private static FTPTask newFTPTask(objectsCamera objcamera, string filename = "", bool isFileAppend = false)
        {
            FTPTask ft = new FTPTask();
            filename = objcamera.name + "/" + filename;
            ft.FileName = filename;
            ft.IsFileAppend = isFileAppend;
            ft.Username = Program.CurrentUserName;
            ft.Password = Program.CurretnPassword;
            ft.Server = Program.FTPSever;
            ft.UsePassive = true;
            return ft;
        }
        #endregion
        #endregion

        #region Youtube
        /// <summary>
        /// The part of the file name before the first underscore must be the camera id;
        /// "12_clip.mp4" looks up camera 12. SingleOrDefault throws if two cameras share the id,
        /// and the catch turns that into false. True means the camera was found, whether or not
        /// autoupload queued anything.
        /// </summary>
        private static bool uploadYoutube(string fn)
        {
            try
            {
                string cameraname = fn.Split('_')[0];
                objectsCamera obj = Cameras.SingleOrDefault(x => x.id.ToString() == cameraname);
                if (obj == null)
                {
                    return false;
                }
                if (obj.settings.youtube.autoupload)
                {
                    YouTubeUploader.AddUpload(obj.id, fn, obj.settings.youtube.@public, "", "");
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
        }
        #endregion

        #region Main App Behaviour
        /// <summary>
        /// Fixed modes map to fixed tile sizes. UserDefined divides the panel by its column and row
        /// counts, so both must be nonzero; 1280 by 720 with 4 columns and 3 rows gives 320 by 240
        /// tiles. Optimised stores the computed counts in Conf before they are reset. Every mode
        /// other than UserDefined then clears RowNum and ColumnNum and repaints. The layout mode is
        /// saved in Conf for any value, including ones no case handles.
        /// </summary>
        public void LayoutObjects(EnumLayout layout)
        {
            switch (layout)
            {
                case (EnumLayout.Large):
                    LayoutObjects(164, 146);
                    break;
                case (EnumLayout.VeryLarge):
                    LayoutObjects(324, 266);
                    break;
                case (EnumLayout.Largest):
                    LayoutObjects(644, 506);
                    break;
                case EnumLayout.Small:
                    LayoutObjects(0, 0);
                    break;
                case EnumLayout.AutoSize:
                    LayoutObjects(-1, -1);
                    break;
                case EnumLayout.Optimised:
                    LayoutOptimised();
                    Conf.LayoutMode_rows = _pnlCameras.RowNum;
                    Conf.LayoutMode_cols = _pnlCameras.ColumnNum;
                    break;
                case EnumLayout.UserDefined:
                    int width = _pnlCameras.Width / _pnlCameras.ColumnNum;
                    int height = _pnlCameras.Height / _pnlCameras.RowNum;
                    LayoutObjects(width, height);
                    Conf.LayoutMode_rows = _pnlCameras.RowNum;
                    Conf.LayoutMode_cols = _pnlCameras.ColumnNum;
                    break;
            }
            Conf.LayoutMode = (int)layout;
            if (layout != EnumLayout.UserDefined)
            {
                _pnlCameras.RowNum = 0;
                _pnlCameras.ColumnNum = 0;
                this._pnlCameras.Invalidate();
            }
        }
        #endregion
    }
}
