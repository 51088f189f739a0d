/*
 * Keeps the camera and microphone records in static lists and keeps them in step with the camera
 * panel's controls, the WebRTC camera list and the local license count. Adding a camera builds a
 * default record, checks licenses and runs the settings dialog before the window is registered and
 * saved; removal undoes the same steps and saves again. A form-level FTP service uploads queued
 * camera files: it asks this form for each item's remote folder and file stream, and it is gated
 * by the account-error string that the balance check writes under a lock. After each upload the
 * remote modify time is stamped and the local cached copy may be deleted. When the queue runs
 * empty, pending files are reloaded at most once a minute. LayoutObjects turns a layout mode into
 * tile sizes and stores the mode in the configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Accord.Vision.Tracking;
using TALRORO.APILibrary.Classes;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Extension;
using TALRORO.Common.ServiceFTP;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using TALRORO.WindowsPhoneDataEntities.WPFSystem;
using NAudio.Lame;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.HwDevice.Devices;
using SecCamSystem.Recorder;
using SecCamSystem.Resources;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.ViewModels;
using SecurityCameraVSS.Reporting;
using SecurityCameraVSS.Utili;
using SecServiceModels;
using SecCamSystem.View.vm;
using SecurityCameraVSS.View.vm;
using Clipboard = System.Windows.Forms.Clipboard;
using Point = System.Drawing.Point;

// ReSharper disable once CheckNamespace
namespace SecCamSystem
{
    public partial class MainForm : FormBase
    {
        /// <summary>
        /// Panel holding one CameraWindow per camera; CheckIfVSSLostConnection casts every child to
        /// CameraWindow, while GetCameraWindow and loadNotUploadedFiles check the type first.
        /// </summary>
        public SecCamSystem.Controls.CameraContainer _pnlCameras;
        private HeaderInfo headerInfo1;
        public Progressbar form;

        /// <summary>
        /// Passed to the form's FTP service as its TimeInterval; the unit is whatever that service
        /// uses.
        /// </summary>
        private const int FTPInterver = 100;
        /// <summary>
        /// One shared generator supplies the random starting x and y of each new camera record.
        /// </summary>
        private static readonly System.Random Random = new Random();
        public static MainForm CurrentMainForm;
        private FTPService<FilesFile> ftpservice;
        /// <summary>
        /// Last upload failure message, set by ShowFtpErr and reset to empty after each successful
        /// upload in ChangeUploadModifyTime.
        /// </summary>
        public static string UploadError;
        /// <summary>
        /// Set to a failure text when the balance is missing and cleared to empty when it is read.
        /// </summary>
        public static string GetAccountError;

        /// <summary>
        /// Result of the last balance check; only an empty string lets uploads proceed. It starts
        /// as null, so Ftpservice_GetBalanceInfo reports false until getBalanceInfo has stored a
        /// value. Read and written under lock(this).
        /// </summary>
        private string accountError;

        /// <summary>
        /// Stays DateTime.MinValue until the first queue-empty reload; after that it limits reloads
        /// to one per minute.
        /// </summary>
        private DateTime lastchecktime;
        /// <summary>
        /// Static, so the once-a-minute limit on logging account errors applies across all
        /// instances.
        /// </summary>
        private static DateTime lastLogAccountErrorTime;
        private static configuration conf;
        private List<string> name;
        /// <summary>
        /// Sources announced to the WebRTC server; RemoveCameraPanel removes an entry by rebuilding
        /// an equal CameraSource, so removal depends on that type's equality.
        /// </summary>
        public List<WebRTCServerSignalR.CameraSource> CamList;
        public static configuration Conf
        {
            get
            {
                return MainForm.conf;
            }
        }

        /// <summary>
        /// Shared by every form instance and by the static helpers; NextCameraId and
        /// NextMicrophoneId derive ids from them.
        /// </summary>
        static List<objectsCamera> cameras;
        static List<objectsMicrophone> microphones;
        public static List<objectsCamera> Cameras { get => cameras; set => cameras = value; }
        public static List<objectsMicrophone> Microphones { get => microphones; set => microphones = value; }
        internal static int NextCameraId
        {
            get
            {
                // With no cameras, numbering starts at 1.
                if ((Cameras == null) || (Cameras.Count == 0))
                {
                    return 1;
                }

                // One more than the highest id, so gaps are not reused: ids 1, 2 and 5 give 6.
                return Cameras.Max(x => x.id) + 1;
            }
        }

        public  WebRTCServerSignalR webRTCServer;
        internal static int NextMicrophoneId
        {
            get
            {
                // Same rule as NextCameraId, applied to microphone ids.
                if ((Microphones == null) || (Microphones.Count == 0))
                {
                    return 1;
                }

                return Microphones.Max(x => x.id) + 1;
            }
        }


        /// <summary>
        /// Shows the copy dialog modally, with this form as the owner.
        /// </summary>
        public void Formcopy(PublishCamera cw)
        {
            FormCopy fc = new FormCopy(cw);
            fc.ShowDialog(this);
        }

        public void Formcopyurl(Editpublishedcamera cw)
        {
            FormCopyurl fc = new FormCopyurl(cw);
            fc.ShowDialog(this);
        }
        /// <summary>
        /// remove camera only when camera is last one or shut down the camera
        /// </summary>
        /// <param name="cameraControl"></param>
        public void RemoveCamera(CameraWindow cameraControl)
        {
            // The panel and lists are updated first, then SaveObjects(false) persists the shorter
            // camera list.
            RemoveCameraPanel(cameraControl);

            SaveObjects(false);
        }

        private void RemoveCameraEvents(CameraWindow cameraControl)
        {
            // Detaches the three mouse handlers that SetCameraEvents attaches, so a removed window
            // no longer calls into this form.
            cameraControl.MouseDown -= CameraControlMouseDown;
            cameraControl.MouseUp -= CameraControlMouseUp;
            cameraControl.MouseMove -= CameraControlMouseMove;
        }

        private void RemoveCameraPanel(CameraWindow cameraControl)
        {
            try
            {
                // The order matters: handlers come off, the camera is disabled and its file list
                // is saved while the control is still valid, and the layout is redone once the
                // control has left the panel.
                RemoveCameraEvents(cameraControl);
                cameraControl.Disable(true, false);
                cameraControl.SaveFileList();
                _pnlCameras.Controls.Remove(cameraControl);
                LayoutObjects((EnumLayout)conf.LayoutMode);
                RefreshAccount();
                // While shutting down, this block is skipped, so the record, its paired microphone
                // and its WebRTC entry stay in their lists.
                if (!DriveHQSystem.Instance.IsShuttingDown)
                {
                    var oc = cameraControl.Camobject;
                    if (oc != null)
                    {
                        Cameras.Remove(oc);
                        // The local license count always follows the size of Cameras.
                        StaticViewModels.VMCameraAccount.LocalUsedLicences = Cameras.Count;
                        RemoveMicrophone(oc);
                        // Rebuilt from the record's current detector and recorder values;
                        // CamList.Remove matches an entry only if CameraSource equality accepts
                        // these values.
                        var removeSource = new WebRTCServerSignalR.CameraSource()
                        {
                            name = oc.name,
                            ID = oc.id,
                            width = oc.detector.imagewidth,
                            height = oc.detector.imageheight,
                            captureFps = (int)oc.recorder.framerate,
                            enableaudio = oc.recorder.isrecordaudio,
                        };
                        CamList.Remove(removeSource);
                        updatecameraID();
                        // The WebRTC server is told to drop this camera id as well.
                        long[] removeoldcameraid = new long[] { oc.id };
                        webRTCServer?.RemoveOldCameraID(removeoldcameraid); ;

                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            // Runs even when a step above threw, because the catch only logs.
            cameraControl.Dispose();
        }

        //remove mic when removing cameras by tray menu
        public void RemoveMicrophone(objectsCamera camobject)
        {
            // A micpair of -1 means no paired microphone. Otherwise every microphone with that id
            // is removed, and the pair is then cleared to -1 in either case.
            if (camobject.settings.micpair != -1)
            {
                Microphones.RemoveAll(x => x.id == camobject.settings.micpair);
            }
            camobject.settings.micpair = -1;
        }

        /// <summary>
        ///  adding a camera for the first time
        /// </summary>
        public void AddCamera()
        {
            // The record exists before the dialog but is added to Cameras only by
            // InitialNewCamera, so a cancelled dialog leaves the lists unchanged.
            var oc = NewCameraObject();
            var f = new FormSelectCameraType(oc);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                AccountBalance4Camera camaccount = StaticViewModels.VMCameraAccount.CameraAccount;
                // With LicenceSum 4: when used is 6 or more, adding is refused; used 4 or 5 gives
                // a warning and adds; used below 4 adds silently.
                if (camaccount.LicenceUsed >= camaccount.LicenceSum + 2)
                {
                    MessageBoxBingLing.Show(MainForm.CurrentMainForm, "You don't have enough camera licenses (used " + camaccount.LicenceUsed + " of max " + camaccount.LicenceSum + " camera licenses), Please order more camera licenses on SelneTor.com.");
                    // Even when refused, a panel with fewer than LicenceSum + 2 windows gets a
                    // dialog to delete a cloud camera, and the add goes ahead if that dialog
                    // allows it.
                    if (_pnlCameras.Controls.Count < camaccount.LicenceSum + 2)
                    {
                        FormDeleteCloudCamera fdcc = new FormDeleteCloudCamera(oc);
                        fdcc.ShowDialog();
                        if (fdcc.isEnableAddCamera)
                        {
                            InitialNewCamera(oc);
                            return;
                        }
                    }
                }
                else
                {
                    if (camaccount.LicenceUsed >= camaccount.LicenceSum && camaccount.LicenceUsed < camaccount.LicenceSum + 3)
                    {
                        MessageBoxBingLing.Show(MainForm.CurrentMainForm, "You don't have enough camera licenses (used " + camaccount.LicenceUsed + " of max " + camaccount.LicenceSum + " camera licenses), After adding this camera, please order more camera licenses on SelneTor.com ASAP.");
                    }
                    InitialNewCamera(oc);
                }
            }
        }

        /// <summary>
        /// initial newly added camera, used when the user create a new camera through the app gui
        /// </summary>
        /// <param name="oc"></param>
        public void InitialNewCamera(objectsCamera oc, bool toEditProperty = true)
        {
            try
            {
                // The type word is the text before the first space of LocalCameraName, e.g. "USB
                // Camera" gives "USB"; it only names the camera when no name is set yet.
                string cameratypestr = oc.settings.LocalCameraName.Split(' ')[0];
                if (string.IsNullOrEmpty(oc.name))
                {
                    oc.name = CreateNewCameraName(cameratypestr);
                }

                // The window is created and started before the settings dialog, so the dialog
                // works on a running camera window that is not yet in the panel.
                var cw = new CameraWindow(oc, true);
                cw.Location = new Point(
                     oc.x,
                     oc.y);

                //don't support resize for now, may cause aspect ratio issue
                const int w = 320;
                const int h = 240;
                cw.Size = new Size(
                    w,
                    h);
                // The Tag receives the lowest index not yet used by a panel control.
                cw.Tag = GetControlIndex();

                cw.IsNeedRestart = false;
                cw.Start();
                bool isSetDefaultWhenNew = false;
                CameraSettings f = new CameraSettings(cw,0);
                f.IsNewCamera = true;
                // Without editing, the dialog loads and finishes its data without being shown,
                // which counts as accepted.
                if (toEditProperty)
                {
                    f.ShowDialog(this);
                    if (f.DialogResult == DialogResult.OK)
                    {
                        isSetDefaultWhenNew = true;
                    }
                }
                else
                {
                    f.LoadData();
                    f.Finish();
                    isSetDefaultWhenNew = true;
                }
                f.Dispose();

                // Only an accepted camera is registered. Its record, WebRTC id, license count and
                // panel control are added before the layout is redone and the objects are saved.
                if (isSetDefaultWhenNew)
                {
                    Cameras.Add(oc);
                    AddNewCameraID(oc);
                     StaticViewModels.VMCameraAccount.LocalUsedLicences = Cameras.Count;
                    _pnlCameras.Controls.Add(cw);
                    cw.IsLoaded = true;
                    SetCameraEvents(cw);
                    cw.BringToFront();
                    LayoutObjects((EnumLayout)conf.LayoutMode);
                    RefreshAccount();
                    SaveObjects(false);
                    cw.Camobject.detector.num1 = 1; //makes the camera ready.
                    // A nonzero settings framerate is copied to webframe; zero leaves webframe as
                    // it was.
                    if (oc.settings.framerate != 0)
                    {
                        cw.Camobject.settings.webframe = oc.settings.framerate;
                    }

                    // The motion flag and time are set to now on the freshly started camera.
                    if (cw.Camera != null)
                    {
                        cw.Camera.MotionDetected = true;
                        cw.Camera.LastMotionDetectedTime = DateTime.Now;
                    }

                    // For source index 4, outside the store build, the service client's timer is
                    // stopped.
                    if (cw.Camobject.settings.sourceindex == 4 && ! Program.RunningInStore )
                    {
                      Program.ServiceClient.TostopServicetimer();
                    }
                    LogUtil.LogInfo("Added a camera: " + oc.name);

                }
                else
                {
                    // On cancel, the window was never added to the panel, so Remove does nothing;
                    // the window is disposed and any record with this id is removed from Cameras.
                    var cameraId = cw.Camobject.id;

                    _pnlCameras.Controls.Remove(cw);
                    cw.Dispose();
                    Cameras.RemoveAll(p => p.id == cameraId);
                }

            }
            catch (Exception ex)
            {
                LogUtil.LogError("Added camera: " + ex.Message + "  " + ex.StackTrace);
            }
        }

        /// <summary>
        /// NextCameraId is read but the record is not added to Cameras, so two calls made before
        /// either record is added return the same id.
        /// </summary>
        public static objectsCamera NewCameraObject()
        {
            var oc = new objectsCamera();
            oc.detector = new objectsCameraDetector()
            {
                motionzones = new objectsCameraDetectorZone[0],
            };
            oc.recorder = new objectsCameraRecorder();
            oc.schedule = new objectsCameraSchedule()
            {
                entries = new objectsCameraScheduleEntry[0]
            };
            oc.settings = new objectsCameraSettings();
            oc.id = NextCameraId;
            
            oc.ptz = -1;
            // The start position falls between 0 and 100 on each axis.
            oc.x = Convert.ToInt32(Random.NextDouble() * 100);
            oc.y = Convert.ToInt32(Random.NextDouble() * 100);
            oc.width = 320;
            oc.height = 240;
            oc.schedule.active = false;
            oc.settings.login = "";
            oc.settings.password = "";
            oc.settings.useragent = "Mozilla/5.0";
            oc.settings.micpair = -1;
            oc.recorder.framerate = 5;
            oc.recorder.MaxRecordtime = 5;
            oc.localRecorder.framerate = 5;
            // The local recorder's maximum time comes from the LocalRecordTime setting, with 600
            // as the fallback value passed to StrToInt.
            oc.localRecorder.MaxRecordtime = StringUtil.StrToInt(DictUtil.GetValue(nameof(EnumRegKey.LocalRecordTime)), 600);
            oc.settings.IsOpenRecord = true;
            oc.settings.ptzchannel = "0";
            oc.settings.youtube = new objectsCameraSettingsYoutube()
            {
                autoupload = false,
                category = Conf.YouTubeDefaultCategory,
                tags = "SelneTor, Motion Detection, Surveillance",
                @public = false
            };
            oc.detector.minsensitivity = 50;
            oc.detector.audiominsensitivity = 50;
            return oc;
        }

        /// <summary>
        /// get the camera control index by the tag field in the camera control object.
        /// </summary>
        /// <returns></returns>
        private int GetControlIndex()
        {
            int i = 0;
            while (true)
            {
                bool found = false;
                foreach (Control ctrl in _pnlCameras.Controls)
                {
                    if (ctrl.Tag is int && ((int)ctrl.Tag == i))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    break;
                }
                i++;
            }
            return i;
        }

        public CameraWindow GetCameraWindow(int cameraId)
        {
            // Linear scan. The exact type test skips controls of any other type, and null is
            // returned when no window has this id.
            for (int i = 0; i < _pnlCameras.Controls.Count; i++)
            {
                var c = _pnlCameras.Controls[i];
                if (c.GetType() == typeof(CameraWindow))
                {
                    CameraWindow cw = (CameraWindow)c;
                    if (cw.Camobject.id == cameraId)
                    {
                        return cw;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matching is by substring, so a short source string matches every camera source that
        /// contains it. webcamvideosource is checked only when it is non-empty.
        /// </summary>
        public bool ExistCamera(string camerasource)
        {
            foreach (var oc in Cameras)
            {

                if (oc.settings.videosourcestring.Contains(camerasource))
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(oc.settings.webcamvideosource)
                    && oc.settings.webcamvideosource.Contains(camerasource))
                {
                    return true;
                }

            }
            return false;
        }

        public bool ExistScreen(string camerasource)
        {
            foreach (var oc in Cameras)
            {

                // Unlike ExistCamera, only an exact match on videosourcestring counts.
                if (oc.settings.videosourcestring == camerasource)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ExistCameraByMacAddress(string macAddress)
        {
            // The MAC address is first resolved to an IP through the ARP helper, so a camera can
            // match by IP even when its stored MAC differs.
            string IP = ARPUtil.GetIPAddress(macAddress, true);
            foreach (var oc in Cameras)
            {
                // Because && binds tighter than ||, the test is (both MACs non-empty and the
                // stored MAC contains the given one) or (IPs equal and the resolved IP non-empty).
                if (!string.IsNullOrEmpty(oc.settings.MacAddress) && !string.IsNullOrEmpty(macAddress)
                    && oc.settings.MacAddress.Contains(macAddress)
                    || (oc.settings.IP == IP && !string.IsNullOrEmpty(IP)))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ExistCameraByIP(string IP)
        {
            foreach (var oc in Cameras)
            {
                // Exact IP match; an empty or null IP never matches.
                if (oc.settings.IP == IP && !string.IsNullOrEmpty(IP))
                {
                    return true;
                }
            }
            return false;
        }

        public string ExistCameraName(string IP)
        {
            foreach (var oc in Cameras)
            {
                // Returns the first camera whose IP matches exactly, or "Unknown" when none does.
                if (oc.settings.IP == IP && !string.IsNullOrEmpty(IP))
                {
                    return oc.name;
                }
            }
            return "Unknown";
        }

        public bool ExistCameraByUrl(string videosourcestring)
        {
            foreach (var oc in Cameras)
            {
                // Substring match like ExistCamera, but an empty stored source is skipped.
                if (!string.IsNullOrEmpty(oc.settings.videosourcestring) && 
                    oc.settings.videosourcestring.Contains(videosourcestring))
                {
                    return true;
                }
            }
            return false;
        }

        public void AddedCameraByUrl(string videosourcestring, out string came)
        {
            // came stays null when no camera has exactly this source; when several do, the last
            // one's name is kept.
            came = null;
            foreach (var oc in Cameras)
            {
                if (!string.IsNullOrEmpty(oc.settings.videosourcestring) && oc.settings.videosourcestring == videosourcestring)
                {
                    came = oc.name;
                }
            }
        }

        /// <summary>
        /// Tries "type-1", "type-2" and so on up to NextCameraId and stops at the first name not in
        /// use. With "USB-1" and "USB-2" taken and ids 1 and 2, it returns "USB-3".
        /// </summary>
        public string CreateNewCameraName(string cameratypestr)
        {
            string cameraname = cameratypestr;
            int maxId = NextCameraId;
            for (int i = 1; i <= maxId; i++)
            {

                cameraname = cameratypestr + "-" + i;
                if (Cameras.FirstOrDefault(x => string.Compare(x.name, cameraname) == 0) == null)
                {
                    break;
                }
            }
            return cameraname;
        }

        public static objectsMicrophone NewMicrophone(int audioSourceIndex)
        {
            // An id of -1 marks the microphone as not yet numbered; callers such as
            // AddCameraMicrophone assign the real id.
            objectsMicrophone result = new objectsMicrophone()
            {
                settings = new objectsMicrophoneSettings(),
                id = -1,
            };
            // The name uses the next free microphone id, while the id itself is set later by the
            // caller.
            result.name = AppResource.MicrophoneString + " " + NextMicrophoneId;
            result.settings.typeindex = audioSourceIndex;
            result.settings.samples = 8000;
            result.settings.channels = 1;
            return result;
        }
        /// <summary>
        /// Returns true only when at least one camera is stale but reachable by ping and every
        /// camera that is not stopped is in that state. With 3 windows, 1 stopped and 2 stale that
        /// answer ping: 3 - 1 == 2, so true. Any camera with a recent frame makes it false.
        /// </summary>
        public bool CheckIfVSSLostConnection()
        {
            if (this._pnlCameras.Controls.Count == 0)
            {
                return false;
            }

            int offlineCameraNumber = 0;
            int onlineCameraNumber = 0;
            int hasIpCameraNumber = 0;
            foreach (Control ctrl in this._pnlCameras.Controls)
            {
                CameraWindow cw = (CameraWindow) ctrl;
                if (cw.Camobject.settings.IsStopCamera)
                {
                    offlineCameraNumber++;
                    continue;
                }
                // A camera counts as stale when it has no camera object or no frame in the last
                // five minutes; it is then pinged with a 3 ms timeout.
                if (cw.Camera == null || cw.Camera.LastFrameTime < DateTime.Now.AddMinutes(-5))
                {
                    try
                    {
                        Ping pingSender = new Ping();
                        if (pingSender.Send(IPAddress.Parse(cw.Camobject.settings.IP), 3).Status ==
                            IPStatus.Success)
                        {
                            hasIpCameraNumber++;
                        }
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                onlineCameraNumber++;
            }

            if (hasIpCameraNumber > 0 && this._pnlCameras.Controls.Count - offlineCameraNumber ==
                hasIpCameraNumber)
            {
                LogUtil.LogInfo("Check the VSS camera lost connect.");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Not sure why the camera will have camera .NET thread leak error(InvalidOperationException) and can't recover.
        /// The only way to recover is that restart this app.
        /// You should invoke this method when receiving the InvalidOperationException.
        /// </summary>
        /// <returns></returns>
        public bool CheckIfThreadLeak()
        {
            int workthreadNumber, IOthreadNumber;
            ThreadPool.GetAvailableThreads(out workthreadNumber, out IOthreadNumber);
            // Reports a leak when 10 or fewer worker threads, or fewer than 5 I/O threads, remain
            // available in the pool.
            if (workthreadNumber<=10||IOthreadNumber<5)
            {
                LogUtil.LogInfo($"Available thread runs out, workthreadLeft={workthreadNumber}; IOthreadLeft={IOthreadNumber}");
                return true;
            }
            return false;
        }

        internal VolumeLevel AddCameraMicrophone(int cameraid, string name)
        {
            // A camera id of -1 is replaced by the id the next new camera would get, so the
            // microphone can be paired before the camera is registered.
            if (cameraid == -1)
            {
                cameraid = MainForm.NextCameraId;
            }
            var result = new VolumeLevel(MainForm.NewMicrophone(4));
            result.Micobject.name = name;
            // sourcename stores the camera id as an invariant-culture string, which links the
            // microphone back to its camera.
            result.Micobject.settings.sourcename = cameraid.ToString(CultureInfo.InvariantCulture);
            result.Micobject.id = MainForm.NextMicrophoneId;
            // The microphone is added to the shared list immediately, before any camera refers to
            // it.
            Microphones.Add(result.Micobject);
            return result;
        }

        internal objectsMicrophone GetMicrophones(int micid)
        {
            // Returns null when no microphone has this id.
            return Microphones.FirstOrDefault(x => x.id == micid);
        }

        internal VolumeLevel GetVolumeLevel(int micid)
        {
            var mic = GetMicrophones(micid);
            if (mic != null)
            {
                // Each call wraps the record in a new VolumeLevel; nothing is cached.
                return new VolumeLevel(mic);
            }
            return null;
        }

        #region FTP

        void startFTPSevice()
        {
            try
            {
                // The service is given delegates for each item's folder and stream, plus handlers
                // that gate uploads on account state and react to failure, success and an empty
                // queue.
                ftpservice = new FTPService<FilesFile>(
                    Program.FTPSever,
                    Program.CurrentUserName,
                    Program.CurretnPassword);
                ftpservice.Name = "main form";
                ftpservice.TimeInterval = FTPInterver;
                ftpservice.SetFileInfo = GetFtpFolder;
                ftpservice.GetFileStream = GetFileStream;
                ftpservice.BeforeUpload += Ftpservice_GetBalanceInfo;
                ftpservice.UploadFailed += Ftpservice_UploadFailed;
                ftpservice.AfterUpload += ftpservice_AfterUpload;
                ftpservice.QueueEmpty += ftpservice_QueueEmpty;
                if (ftpservice.FtpClient != null)
                {
                    ftpservice.FtpClient.useSSL = Program.Conf.EnableSSL;
                }
                //load files
                loadNotUploadedFiles();
                ftpservice.Start();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void loadNotUploadedFiles()
        {
            int hourBefore = StringUtil.StrToInt(DictUtil.GetValue(nameof(EnumRegKey.HoursOfDonotUpload)), 24);
            DateTime dt = DateTime.Now;
            dt = dt.AddHours(-hourBefore);
            long ticks = dt.Ticks;
            foreach (var ctrl in _pnlCameras.Controls)
            {
                if (ctrl is CameraWindow)
                {
                    CameraWindow cw = ctrl as CameraWindow;
                    if (cw.FtpEnabled)
                    {
                        // Only files flagged for upload and created more than two minutes ago are
                        // taken.
                        var files = cw.FileList.FindAll(x => x.IsNeedUpload && x.CreatedDateTicks < DateTime.Now.AddMinutes(-2).Ticks);
                        if (files.Count > 0)
                        {
                            foreach (var ff in files)
                            {
                                try
                                {
                                    // A file is queued only if it is not uploaded yet, is not
                                    // already in this service's queue (camera id plus name) or the
                                    // camera's own queue (name alone), and its stored path still
                                    // exists.
                                    if ((!ff.IsUploaded) &&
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
        }

        /// <summary>
        /// find camera by fileName
        /// </summary>
        /// <param name="ff"></param>
        /// <returns></returns>
        private objectsCamera getCameraByFilesFile(FilesFile ff)
        {
            return Cameras.FirstOrDefault(x => x.id == ff.CameraID);
        }

        public void GetFtpFolder(FilesFile ff)
        {
            // When the camera window is gone, the item is left unchanged.
            CameraWindow cw = GetCameraWindow(ff.CameraID);
            if (cw != null)
            {
                ff.FTPFolder = GetFtpFolder(cw.Camobject, ff);
                // IsUploading is set to true when the camera's FTP is disabled, and to false
                // otherwise.
                ff.IsUploading = !cw.FtpEnabled;
            }
        }

        public string GetFtpFolder(objectsCamera oc, FilesFile ff)
        {
            // The remote folder is the camera name plus the directory part of FileName: camera
            // "Door" with "clips\\a.jpg" gives "Door\\clips", and a FileName without a backslash
            // gives just "Door".
            string fd = oc.name + "\\" + ff.FileName;
            return fd.Substring(0, fd.LastIndexOf('\\'));
        }

        public Stream GetFileStream(FilesFile ff)
        {
            try
            {
                // Any failure, an unknown camera or a missing file all end in null, and exceptions
                // are logged here.
                var c = getCameraByFilesFile(ff);
                if (c != null)
                {
                    var filestream = GetFileStream(c, ff);
                    if (filestream != null)
                    {
                        return filestream;
                    }

                    return null;
                }

                return null;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return null;
            }
        }

        public Stream GetFileStream(objectsCamera objcamera, FilesFile ff)
        {
            string rootdir = null;
            // A duration of zero marks an image, which is looked up in the image cache; anything
            // else is looked up in the video cache.
            if (ff.DurationSeconds == 0)
            {
                rootdir = GetCacheDirectory(EnumFolderType.ImageFolder, objcamera);
            }
            else
            {
                rootdir = GetCacheDirectory(EnumFolderType.VideoFolder, objcamera);
            }

            string nn = ff.FileName;
            // Plain concatenation, so the cache directory string must already end with a
            // separator.
            string tf = rootdir + nn;
            if (File.Exists(tf))
            {
                // Opened read-only with FileShare.Read, so other readers can still open the file.
                return new FileStream(tf, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                //alread deleted.
                if (File.Exists(ff.Filefold))
                {
                    return new FileStream(ff.Filefold, FileMode.Open, FileAccess.Read, FileShare.Read);
                }

                LogUtil.LogError("Couldn't find file: " + tf);
                // Marking a missing file as uploaded stops loadNotUploadedFiles from queuing it
                // again.
                ff.IsUploaded = true;
                return null;
            }
        }

        private void getBalanceInfo()
        {
            string err = "";
            try
            {
                // Without a loaded balance view model, it returns early and leaves accountError as
                // it was.
                if (StaticViewModels.VmBalance == null || !StaticViewModels.VmBalance.IsLoaded)
                {
                    return;
                }

                AccountBalance balance = StaticViewModels.VmBalance.Balance;
                if (balance == null)
                {
                    GetAccountError = AppResource.FailedGetAccountBalance + DriveHQSystem.Instance.Host;
                    err = GetAccountError;
                }
                else
                {
                    GetAccountError = "";
                    // The checks run in order: debt of at least 0.01 on a past-due account, then
                    // fewer than 1024 units of free space, then expiry. The first failing check
                    // sets the error.
                    if (balance.CashBalance <= -0.01 && StaticViewModels.VMCameraAccount.CameraAccount.PastDue)
                    {
                        err = string.Format(AppResource.AccountIndebets, balance.CashBalance);
                        headerInfo1.ShowError(err);
                    }
                    else
                    {
                        if ((balance.Maxspace - balance.FileSpaceUsed) < 1024)
                        {
                            err = AppResource.NotEnoughSpaceOnServer;
                            headerInfo1.ShowError(err);
                        }
                        else
                        {
                            var nCameraAccount = StaticViewModels.VMCameraAccount.CameraAccount;
                            DateTime dt = DateTime.UtcNow;
                            if (nCameraAccount != null)
                            {
                                // With no camera account, dt stays at now and the check below
                                // treats the account as expired.
                                dt = StringUtil.UTCStringFullToDate(nCameraAccount.ExpirationDate);
                            }

                            if (dt <= DateTime.UtcNow)
                            {
                                err = AppResource.AccountExpired;
                                headerInfo1.ShowError(err);
                            }
                            else
                            {
                                headerInfo1.ShowError("");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception's message also counts as an account error, which blocks uploads.
                err = ex.Message;
            }
            // Errors are logged at most once a minute, but accountError is still updated on every
            // call.
            if (err != "" && DateTimeUtil.TotalMinutesMoreThan(1, lastLogAccountErrorTime))
            {
                lastLogAccountErrorTime = DateTime.Now;
                LogUtil.LogError(err);
            }

            lock (this)
            {
                accountError = err;
            }
        }

        public void Ftpservice_GetBalanceInfo(object sender, TEventArgs<bool> err)
        {
            lock (this)
            {
                // Reporting false through Arg tells the FTP service that this upload should not go
                // ahead.
                err.Arg = (accountError == "");
            }
        }

        private void Ftpservice_UploadFailed(object sender, TEventArgs<Exception> ex)
        {
            string errstr = ex.Arg.Message;
            ShowFtpErr(sender, errstr);
        }

        public void ShowFtpErr(object sender, string errstr)
        {
            // Only records the message; nothing is shown here.
            UploadError = errstr;
        }

        private void ftpservice_AfterUpload(object sender, TEventArgs<FilesFile> e)
        {
            try
            {

                var ff = e.Arg;
                CameraWindow cw = GetCameraWindow(ff.CameraID);

                // Uses the form's own FTP client, so this applies to items uploaded by this form's
                // service.
                ChangeUploadModifyTime(ftpservice.FtpClient, ff, cw);

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        public void ChangeUploadModifyTime(TALRORO.Common.Util.FtpClient ftpclient, FilesFile ff, CameraWindow cw)
        {
            try
            {
                // Both branches send the same remote command; they differ only in whether the
                // status text shows milliseconds.
                if (ff.DurationSeconds == 0)
                {
                    UploadError = "";
                    showUploadStatus("Last upload time: " + DateTime.Now.
                        ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    string onlyname = ff.FileName;
                    // Only the part after the last backslash is sent, e.g. "clips\\a.jpg" gives
                    // "a.jpg".
                    onlyname = onlyname.Substring(onlyname.LastIndexOf('\\') + 1);
                    // A DateTime built from ticks has an unspecified kind, so ToUniversalTime
                    // treats it as local time before the "yyyyMMddHHmmss name" command is
                    // formatted.
                    DateTime dt = new DateTime(ff.CreatedDateTicks).ToUniversalTime();
                    ftpclient.ChangeModifyTime(dt.ToString("yyyyMMddHHmmss") + " " + onlyname);
                }
                else
                {
                    UploadError = "";
                    showUploadStatus("Last upload time: " + DateTime.Now.
            ToString("yyyy-MM-dd HH:mm:ss"));
                    string onlyname = ff.FileName;
                    onlyname = onlyname.Substring(onlyname.LastIndexOf('\\') + 1);
                    DateTime dt = new DateTime(ff.CreatedDateTicks).ToUniversalTime();
                    ftpclient.ChangeModifyTime(dt.ToString("yyyyMMddHHmmss") + " " + onlyname);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

            try
            {
                // The cached copy is deleted only for items flagged for deletion, from the image
                // or video cache chosen by duration as in GetFileStream.
                if (ff.IsDeleteAfterUpload)
                {
                    string cacheFolder;
                    if (ff.DurationSeconds == 0)
                    {
                        cacheFolder = cw.ImageCacheFolder;
                    }
                    else
                    {
                        cacheFolder = cw.VideoCacheFolder;
                    }

                    string destF = cacheFolder + ff.FileName;
                    if (File.Exists(destF))
                    {
                        System.IO.File.Delete(destF);
                    }
                }

                // If no window exists for the camera, cw is null here; the exception is caught and
                // logged, and the file list is not saved.
                cw.SaveFileList();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void ftpservice_QueueEmpty(object sender, TEventArgs<FilesFile> e)
        {
            // The first empty queue reloads right away; later ones reload only when more than a
            // minute has passed since the last reload.
            if (lastchecktime == DateTime.MinValue)
            {
                loadNotUploadedFiles();
                lastchecktime = DateTime.Now;
            }
            else
            {
                if (DateTimeUtil.TotalMinutesMoreThan(1, lastchecktime))
                {
                    loadNotUploadedFiles();
                    lastchecktime = DateTime.Now;
                }
            }
        }
        #endregion


        private static FTPTask newFTPTask(objectsCamera objcamera, string filename = "", bool isFileAppend = false)
        {
            FTPTask tsk = new FTPTask();
            // The remote path is the camera name, a forward slash, then the given file name;
            // passive mode and the program's stored credentials are always used.
            filename = objcamera.name + "/" + filename;
            tsk.FileName = filename;
            tsk.IsFileAppend = isFileAppend;
            tsk.Username = Program.CurrentUserName;
            tsk.Password = Program.CurretnPassword;
            tsk.Server = Program.FTPSever;
            tsk.UsePassive = true;

            return tsk;
        }


        private static bool uploadYoutube(string fn)
        {
            try
            {
                // The text before the first underscore is compared with each camera id's string
                // form, e.g. "3_clip.mp4" matches camera 3.
                string cameraname = fn.Split('_')[0];
                // SingleOrDefault throws when two cameras share an id; the catch then returns
                // false.
                var c = MainForm.Cameras.SingleOrDefault(x => string.Equals(x.id.ToString(), cameraname));
                if (c == null)
                {
                    return false;
                }

                if (c.settings.youtube.autoupload)
                {
                    YouTubeUploader.AddUpload(c.id, fn, c.settings.youtube.
                        @public, "", "");
                }
                // Returns true whenever the camera is found, even if auto-upload is off and
                // nothing was queued.
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return false;
            }
        }

        public void LayoutObjects(EnumLayout layout)
        {
            switch (layout)
            {//resize camera
                case EnumLayout.layout1:
                    // Each fixed layout passes a tile width and height: 164 by 146, 324 by 266 and
                    // 644 by 506. Full screen passes 0 by 0 and icon arrangement passes -1 by -1.
                    LayoutObjects(160 + 4, 146);
                    break;
                case EnumLayout.layout2:
                    LayoutObjects(320 + 4, 266);
                    break;
                case EnumLayout.layout3:
                    LayoutObjects(640 + 4, 506);
                    break;
                case EnumLayout.fullscreen:
                    LayoutObjects(0, 0);
                    break;
                case EnumLayout.arrangeicon:
                    LayoutObjects(-1, -1);
                    break;
                case EnumLayout.optimized:
                    LayoutOptimised();
                    // The grid that the optimized layout chose is stored in the configuration
                    // before the panel's counts are reset below.
                    Conf.LayoutMode_rows = _pnlCameras.RowNum;
                    Conf.LayoutMode_cols = _pnlCameras.ColumnNum;
                    break;
                case EnumLayout.customized:
                    // Width is divided by RowNum and height by ColumnNum: a 1280-wide panel with
                    // RowNum 2 gives 640. A count of zero throws DivideByZeroException.
                    int width = _pnlCameras.Width / _pnlCameras.RowNum;
                    int height = _pnlCameras.Height / _pnlCameras.ColumnNum;
                    LayoutObjects(width, height);
                    Conf.LayoutMode_rows = _pnlCameras.RowNum;
                    Conf.LayoutMode_cols = _pnlCameras.ColumnNum;
                    break;
            }
            conf.LayoutMode = (int)layout;
            // Every mode except customized clears the panel's row and column counts and repaints,
            // so only the customized mode keeps its grid on the panel.
            if (layout != EnumLayout.customized)
            {
                _pnlCameras.RowNum = 0;
                _pnlCameras.ColumnNum = 0;
                _pnlCameras.Invalidate();
            }
        }
    }
}
