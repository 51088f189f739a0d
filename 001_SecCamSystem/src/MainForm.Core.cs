using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TALRORO.APILibrary.API;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;

namespace SecCamSystem
{
    /// <summary>
    /// The main window's start and end, the camera list (objects.xml) and settings (config.xml)
    /// of the signed-in account, the cache folders, the account and licence refresh and the
    /// housekeeping timer.
    /// </summary>
    public partial class MainForm : FormBase
    {
        private const string WindowTitle = "SelneTor Virtual Security System";
        /// <summary>Window messages: the heartbeat the monitor waits for, and the requests it and
        /// a second program start send.</summary>
        private const int WM_COPYDATA = 0x4A;
        private const uint MSG_HEARTBEAT = 39170;
        private const int MSG_QUIT = 39171;
        private const int MSG_SHOW = 39172;

        private bool isExiting = false;
        private bool lockedFullScreen = false;
        private int storageRunning = 0;
        private DateTime lastTimerTick = DateTime.Now;
        private Point lastMousePosition;
        private bool lastMouseDown = false;
        private bool monitorTurnedOff = false;
        private Point dragOffset;
        private CameraWindow dragWindow;
        private DateTime lastBalanceCheckTime = DateTime.Now;
        private static DateTime lastAudioErrorTime = DateTime.MinValue;

        public MainForm()
        {
            InitializeComponent();
            CurrentMainForm = this;
            thisform = this;
            // Started with Windows (minimised) or by the service: off the taskbar from the start. Set
            // before the window exists: changing it later makes the window anew, which under Mono
            // waits for ever once the window is shown.
            if (Program.RunningInmin || Program.RunningInService)
            {
                this.ShowInTaskbar = false;
            }
            if (Program.RunningInStore)
            {
                this.Text = WindowTitle + " - Microsoft Store Edition";
            }
            // The account decides the folder of objects.xml and config.xml, so it is read first.
            StaticViewModels.VMCameraAccount.LoadSync();
            LoadConfig();
        }

        #region Start and end

        private void MainForm_Load(object sender, EventArgs e)
        {
            Precamera.Image = Properties.Resources.Pre;
            Nextcamera.Image = Properties.Resources.Next;
            linkLabel2.Text = Program.GetVersion();
            var account = StaticViewModels.VMCameraAccount.CameraAccount;
            headerInfo1.AccountName = account != null ? account.Name : Program.CurrentUserName;

            Conf.RunTimes++;
            SaveConfig();

            StaticViewModels.VMCameraAccount.Loaded += VMCameraAccount_Loaded;
            StaticViewModels.VMCameraAccount.FailLoaded += VMCameraAccount_FailLoaded;
            StaticViewModels.VMCameraAccount.Loaded += VMCameraAccount_Refreshed;
            NetworkChange.NetworkAddressChanged += NetworkChangeNetworkAddressChanged;

            LoadSources();
            LoadObjects();
            notifyIcon1.Visible = true;

            startWebRTCServer();
            startFTPSevice();
            RefreshAccount();
            ThreadPool.QueueUserWorkItem(delegate { RefreshLicense(); });
            GetEncryptInfo();
            deletefile();
            RunStorageManagement();
            showscreentool();

            if (Conf.Locked)
            {
                // The lock survives a restart in the mode it was made in.
                if (Conf.LockedApp)
                    lockApp(true);
                else
                    lockWindow(true);
            }
            MonitorturnoffTime = DateTime.Now;
            // The first health check comes five minutes after the cameras started.
            lastCheckListTime = DateTime.Now;
            timerMain.Start();
            if (Program.RunningInmin || Program.RunningInService)
            {
                // Started with Windows (minimised) or by the service: only the tray icon shows.
                this.WindowState = FormWindowState.Minimized;
                this.BeginInvoke(new MethodInvoker(this.Hide));
            }
            LogUtil.LogInfo("Main window loaded with " + Cameras.Count + " camera(s).");
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            ismin = this.WindowState == FormWindowState.Minimized;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The title bar's close button hides the window to the tray; the program ends through
            // the tray's Exit, log-off or a quit request.
            if (!isExiting && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                notifyIcon1.ShowBalloonTip(3000, this.Text, "The cameras keep recording. Use Exit in this menu to quit.", ToolTipIcon.Info);
                return;
            }
            Exit();
        }

        /// <summary>
        /// Stops every camera, the uploads, the live server and the timers, and saves the camera
        /// list and the settings. It runs once; the process itself goes on (log-off restarts it,
        /// QuitApp and the tray's Exit end it).
        /// </summary>
        public void Exit()
        {
            if (isExiting)
            {
                return;
            }
            isExiting = true;
            LogUtil.LogInfo("Exiting the main window.");
            WellaNoSystem.Instance.IsShuttingDown = true;
            StopTimers();
            try
            {
                NetworkChange.NetworkAddressChanged -= NetworkChangeNetworkAddressChanged;
                StaticViewModels.VMCameraAccount.Loaded -= VMCameraAccount_Loaded;
                StaticViewModels.VMCameraAccount.FailLoaded -= VMCameraAccount_FailLoaded;
                StaticViewModels.VMCameraAccount.Loaded -= VMCameraAccount_Refreshed;
                if (_ptzTool != null)
                {
                    _ptzTool.Close();
                }
                ftpservice?.Stop();
                // While shutting down RemoveCameraPanel leaves the cameras in Cameras, so the
                // list saved below still holds all of them.
                foreach (CameraWindow cw in _pnlCameras.Controls.OfType<CameraWindow>().ToList())
                {
                    RemoveCameraPanel(cw);
                }
                SaveObjects(false);
                SaveConfig();
                if (webRTCServer != null)
                {
                    webRTCServer.Dispose();
                    webRTCServer = null;
                }
                quitscreentool();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            notifyIcon1.Visible = false;
        }

        /// <summary>Ends the program without asking: the watchdog is stopped first so it does not
        /// start it again.</summary>
        public void QuitApp()
        {
            Exit();
            ProcessUtil.KillProcess(Program.MONITORPROCESSNAME);
            Application.Exit();
        }

        /// <summary>
        /// Asks whether the cameras should go on recording in the service when the window closes;
        /// the answer goes to the toolbar's run field ("true" or "false").
        /// </summary>
        public void FormRunInBackground(CameraListView view)
        {
            DialogResult dr = MessageBoxGalriTra.Show(this, "Run SelneTor VSS in the background? The cameras keep recording while this window is closed.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            view.run = dr == DialogResult.Yes ? "true" : "false";
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == MSG_SHOW)
            {
                // A second start of the program shows this window instead.
                openToolStripMenuItem_Click(this, EventArgs.Empty);
                this.Activate();
                return;
            }
            if (m.Msg == MSG_QUIT)
            {
                LogUtil.LogInfo("The monitor asked the program to quit.");
                this.BeginInvoke(new MethodInvoker(QuitApp));
                return;
            }
            if (m.Msg == WM_COPYDATA)
            {
                try
                {
                    OnCopyData(ReadCopyData(m.LParam));
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                return;
            }
            base.WndProc(ref m);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>The text of a WM_COPYDATA message: UTF-16 when it carries "toLocalPlay:",
        /// ANSI otherwise (the screen-control helper).</summary>
        private static string ReadCopyData(IntPtr lParam)
        {
            COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
            string unicode = Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2).TrimEnd('\0');
            if (unicode.StartsWith("toLocalPlay:", StringComparison.Ordinal))
            {
                return unicode;
            }
            return Marshal.PtrToStringAnsi(cds.lpData).TrimEnd('\0');
        }

        /// <summary>
        /// "toLocalPlay:&lt;file&gt;" opens the file in the local player (sent by a second start with
        /// a video file); anything else is "&lt;source&gt;/&lt;flag&gt;" from the screen-control helper.
        /// </summary>
        internal void OnCopyData(string text)
        {
            const string play = "toLocalPlay:";
            if (text.StartsWith(play, StringComparison.Ordinal))
            {
                string file = text.Substring(play.Length);
                if (File.Exists(file))
                {
                    if (Program.LocalPlayer == null || Program.LocalPlayer.IsDisposed)
                    {
                        Program.LocalPlayer = new FormLocalPlayer(file);
                        Program.LocalPlayer.Show();
                    }
                    else
                    {
                        Program.LocalPlayer.PlayNext(file);
                        Program.LocalPlayer.Show();
                    }
                }
                return;
            }
            Changescreenstatus(text);
        }

        #endregion

        #region Settings (config.xml) and camera list (objects.xml)

        private static string ConfigPath
        {
            get { return Program.GetCameraAccountXMLPath(Program.XML_CONFPATH); }
        }

        private static string ObjectsPath
        {
            get { return Program.GetCameraAccountXMLPath(Program.XML_OBJECTS); }
        }

        /// <summary>Reads the account's config.xml; without one the defaults are used, with the
        /// media folder in the program's data folder.</summary>
        public static void LoadConfig()
        {
            lock (xmlLock)
            {
                conf = (configuration)XMLUtil.ReadXml(typeof(configuration), ConfigPath, FileMode.Open);
                if (conf == null)
                {
                    conf = new configuration();
                    conf.DeleteFilesOlderThanDays = StringUtil.StrToInt(DictUtil.GetValue("CacheDays"), 7);
                }
                if (string.IsNullOrEmpty(conf.MediaDirectory))
                {
                    conf.MediaDirectory = Program.AppDataPath;
                }
                if (!conf.MediaDirectory.EndsWith("\\") && !conf.MediaDirectory.EndsWith("/"))
                {
                    conf.MediaDirectory += "\\";
                }
            }
        }

        public static void SaveConfig()
        {
            if (conf == null)
            {
                return;
            }
            lock (xmlLock)
            {
                try
                {
                    XMLUtil.SaveXml(typeof(configuration), conf, ConfigPath, FileMode.Create);
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>Reads the cameras and microphones of objects.xml and puts a window on the
        /// panel for each camera.</summary>
        public void LoadObjects()
        {
            objects objs;
            lock (xmlLock)
            {
                objs = (objects)XMLUtil.ReadXml(typeof(objects), ObjectsPath, FileMode.Open);
            }
            Cameras = objs != null && objs.cameras != null ? objs.cameras.ToList() : new List<objectsCamera>();
            Microphones = objs != null && objs.microphones != null ? objs.microphones.ToList() : new List<objectsMicrophone>();
            StaticViewModels.VMCameraAccount.LocalUsedLicences = Cameras.Count;

            foreach (objectsCamera oc in Cameras)
            {
                try
                {
                    CameraWindow cameraControl = new CameraWindow(oc, true);
                    cameraControl.Location = new Point(oc.x, oc.y);
                    cameraControl.Size = new Size(oc.width > 0 ? oc.width : 320, oc.height > 0 ? oc.height : 240);
                    cameraControl.Tag = GetControlIndex();
                    _pnlCameras.Controls.Add(cameraControl);
                    SetCameraEvents(cameraControl);
                    cameraControl.IsLoaded = true;
                    cameraControl.Start();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("Load camera " + oc.name + ": " + ex.Message);
                }
            }
            ApplyLayout();
            checkcontainscreen();
        }

        /// <summary>Lays the cameras out as the settings say: a rows x columns grid, or one of the
        /// other layouts.</summary>
        private void ApplyLayout()
        {
            if ((EnumLayout)Conf.LayoutMode == EnumLayout.UserDefined)
            {
                UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_cols);
            }
            else
            {
                LayoutObjects((EnumLayout)Conf.LayoutMode);
            }
        }

        /// <summary>
        /// Writes the cameras and microphones to objects.xml; saveFileLists also writes each
        /// camera's list of recorded files.
        /// </summary>
        public void SaveObjects(bool saveFileLists)
        {
            if (Cameras == null)
            {
                return;
            }
            if (saveFileLists)
            {
                foreach (CameraWindow cw in _pnlCameras.Controls.OfType<CameraWindow>())
                {
                    cw.SaveFileList();
                }
            }
            var objs = new objects();
            objs.cameras = Cameras.ToArray();
            objs.microphones = (Microphones ?? new List<objectsMicrophone>()).ToArray();
            lock (xmlLock)
            {
                try
                {
                    XMLUtil.SaveXml(typeof(objects), objs, ObjectsPath, FileMode.Create);
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>Saves the cameras after their windows moved or resized.</summary>
        public void SaveCamObjs()
        {
            SaveObjects(false);
        }

        /// <summary>
        /// Replaces the camera list with the pre-configured one of the account (downloaded from the
        /// service) and loads it. ask first asks the user to confirm.
        /// </summary>
        public void ReconfigureBundledCameras(bool ask)
        {
            if (ask && MessageBoxGalriTra.Show(this, "Replace your cameras with the pre-configured cameras of your account?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            var preconfigured = new PreConfiguredCameras(this);
            if (!preconfigured.DownloadPreConfiguredXML())
            {
                MessageBoxGalriTra.Show(this, "The pre-configured cameras could not be downloaded.");
                return;
            }
            foreach (CameraWindow cw in _pnlCameras.Controls.OfType<CameraWindow>().ToList())
            {
                RemoveCameraPanel(cw);
            }
            if (preconfigured.CopyToPersonalDir())
            {
                LoadObjects();
                CamList.Clear();
                UpdateCamList();
                RegisterCameraIDs(true);
                RefreshAccount();
            }
        }

        /// <summary>The camera makers and their address patterns, from XML\Sources.xml of the data
        /// folder (or of the program folder).</summary>
        public static void LoadSources()
        {
            string path = Program.AppDataPath + Program.XML_SOURCES;
            if (!File.Exists(path))
            {
                path = Path.Combine(Application.StartupPath, Program.XML_SOURCES);
            }
            var m = (Manufacturers)XMLUtil.ReadXml(typeof(Manufacturers), path, FileMode.Open);
            Sources = m != null && m.Manufacturer != null ? m.Manufacturer.ToList() : new List<ManufacturersManufacturer>();
        }

        #endregion

        #region Cache folders

        /// <summary>The JPEG encoder snapshots are saved with.</summary>
        public static ImageCodecInfo Encoder
        {
            get
            {
                if (_encoder != null)
                {
                    return _encoder;
                }
                _encoder = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == ImageFormat.Jpeg.Guid);
                return _encoder;
            }
        }

        private static EncoderParameters CreateEncoderParams()
        {
            var eps = new EncoderParameters(1);
            eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 85L);
            return eps;
        }

        private static string CacheAccountName
        {
            get
            {
                var account = StaticViewModels.VMCameraAccount.CameraAccount;
                return account != null ? account.Name : Program.CurrentUserName;
            }
        }

        /// <summary>
        /// The cache folders under a media folder, each ending with a backslash:
        /// LocalCache "SelneTor Cache\", CloudRecording "SelneTor Cache\&lt;account&gt;\[&lt;camera&gt;\]",
        /// Video "...\&lt;account&gt;\&lt;camera&gt;\" (day folders), Image its "grabs\" folder and
        /// CachePendingCloudRecording "...\&lt;account&gt;\Pending\[&lt;camera&gt;\]".
        /// </summary>
        public static string GetCacheDirectory(string mediaDir, EnumFolderType type, string cameraName)
        {
            if (string.IsNullOrEmpty(mediaDir))
            {
                mediaDir = Program.AppDataPath;
            }
            if (!mediaDir.EndsWith("\\") && !mediaDir.EndsWith("/"))
            {
                mediaDir += "\\";
            }
            string cache = mediaDir + "SelneTor Cache\\";
            string account = cache + CacheAccountName + "\\";
            string camera = string.IsNullOrEmpty(cameraName) ? "" : cameraName + "\\";
            switch (type)
            {
                case EnumFolderType.LocalCache:
                    return cache;
                case EnumFolderType.Video:
                    return account + camera;
                case EnumFolderType.Image:
                    return account + camera + "grabs\\";
                case EnumFolderType.CachePendingCloudRecording:
                    return account + "Pending\\" + camera;
                default:
                    return account + camera;
            }
        }

        public string GetCacheDirectory(EnumFolderType type, objectsCamera camera)
        {
            return GetCacheDirectory(type, camera != null ? camera.name : "");
        }

        public string GetCacheDirectory(EnumFolderType type, string cameraName = "")
        {
            return GetCacheDirectory(Conf.MediaDirectory, type, cameraName);
        }

        /// <summary>The drive the cache is on; null when it cannot be found.</summary>
        public DriveInfo GetCacheDrive()
        {
            try
            {
                string root = Path.GetPathRoot(Path.GetFullPath(Conf.MediaDirectory));
                return string.IsNullOrEmpty(root) ? null : new DriveInfo(root);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return null;
            }
        }

        /// <summary>Creates the folder; "" when it exists afterwards, else the error.</summary>
        public static string FindAndCreateFolder(string folderPath)
        {
            if (Directory.Exists(folderPath))
            {
                return "";
            }
            try
            {
                Directory.CreateDirectory(folderPath);
                FileSystemUtil.SetFullControlPermissionsToEveryone(folderPath);
                return "";
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return ex.Message;
            }
        }

        /// <summary>Creates the folder a file is to be written in.</summary>
        public static void CreatFileFolder(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
            {
                FindAndCreateFolder(dir);
            }
        }

        /// <summary>Adds the sizes of every file under path (all levels) to memory.</summary>
        public void Getlocalpathmemory(string path, ref long memory)
        {
            try
            {
                var dir = new DirectoryInfo(path);
                if (!dir.Exists)
                {
                    return;
                }
                foreach (FileInfo fi in dir.GetFiles())
                {
                    memory += fi.Length;
                }
                foreach (DirectoryInfo sub in dir.GetDirectories())
                {
                    Getlocalpathmemory(sub.FullName, ref memory);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Shows the free space of the cache drive; recording stops (StopRecNotEnoughSpace) while
        /// it is below the configured minimum.
        /// </summary>
        public void checkCacheSpace()
        {
            DriveInfo drive = GetCacheDrive();
            if (drive == null)
            {
                return;
            }
            long free;
            try
            {
                free = drive.AvailableFreeSpace;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return;
            }
            long min = (long)Conf.MinDriveSpaceMB * 1024 * 1024;
            StopRecNotEnoughSpace = free < min ? string.Format(AppResource.NotEnoughSpaceOnDrive, drive.Name, Conf.MinDriveSpaceMB) : "";
            string text = "Cache " + drive.Name + ": " + (free / 1024 / 1024 / 1024) + " GB free";
            if (StopRecNotEnoughSpace != "")
            {
                text = StopRecNotEnoughSpace;
            }
            else if (Storageisnoenough)
            {
                text += ". " + Unenoughmemory;
            }
            mUISync.Execute(() =>
            {
                tsslCacheInfo.Text = text;
                // OrangeRed marks the short cache that tsslCacheInfo_Click explains.
                tsslCacheInfo.ForeColor = Storageisnoenough ? Color.OrangeRed : (StopRecNotEnoughSpace != "" ? Color.Red : SystemColors.ControlText);
            });
        }

        /// <summary>Prunes the cache on a worker thread; a run still going is not started twice.</summary>
        public void RunStorageManagement()
        {
            lastClearCacheTime = DateTime.Now;
            if (Interlocked.CompareExchange(ref storageRunning, 1, 0) != 0)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    DeleteOldFiles();
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref storageRunning, 0);
                }
            });
        }

        #endregion

        #region Account, licence and balance

        /// <summary>Reloads the camera account (raising its Loaded or FailLoaded) and the balance.</summary>
        public void RefreshAccount()
        {
            if (WellaNoSystem.Instance.IsShuttingDown)
            {
                return;
            }
            lastFreshAccountTime = DateTime.Now;
            ThreadPool.QueueUserWorkItem(delegate
            {
                StaticViewModels.VMCameraAccount.LoadSync();
                StaticViewModels.VmBalance.LoadSync();
                getBalanceInfo();
            });
        }

        /// <summary>
        /// Reads the service settings (whether cameras are bound to licences) and the camera
        /// account, then shows the account's state. Runs on the calling thread.
        /// </summary>
        public void RefreshLicense()
        {
            lastFreshlicenseTime = DateTime.Now;
            var done = new ManualResetEvent(false);
            try
            {
                new APIGetSettings
                {
                    ActionCallback = fres =>
                    {
                        if (fres.Result && fres.ObjValue != null)
                        {
                            StaticViewModels.VmSettings = fres.ObjValue;
                            isuselicense = fres.ObjValue.IsUseCameralicense;
                        }
                        done.Set();
                    }
                }.SendRequestToServer();
                done.WaitOne(30000);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            StaticViewModels.VMCameraAccount.LoadSync();
            Refreshing();
        }

        private void VMCameraAccount_Refreshed(object sender, EventArgs e)
        {
            Refreshing();
        }

        /// <summary>
        /// Shows the account's state above the cameras: too few camera licences, a running free
        /// trial, or the free plan with its offer; nothing for a paid account.
        /// </summary>
        public void Refreshing()
        {
            var account = StaticViewModels.VMCameraAccount.CameraAccount;
            string msg = "";
            int type = 0;
            if (account != null)
            {
                if (isuselicense && Cameras != null && Cameras.Count > account.LicenceSum)
                {
                    msg = string.Format("You don't have enough camera licenses (used {0} of max {1} camera licenses).", Cameras.Count, account.LicenceSum);
                    type = -1;
                }
                else if (account.UserTypeWithTrial == "1")
                {
                    DateTime expire = StringUtil.UTCStringFullToDate(account.ExpirationDate).ToLocalTime();
                    int days = Math.Max(0, (int)Math.Ceiling((expire - DateTime.Now).TotalDays));
                    msg = string.Format("Free trial of cloud recording: {0} day(s) left.", days);
                    type = 1;
                }
                else if (account.UserType != "Paid User")
                {
                    msg = "Free limited cloud recording.";
                    type = -1;
                }
            }
            mUISync.Execute(() =>
            {
                headerInfo1.AccountName = account != null ? account.Name : Program.CurrentUserName;
                refresh_FreeTrialLabel(msg, type);
            });
        }

        /// <summary>Reads the account's encryption keys into Program.PublicKey and PrivateKey.</summary>
        public static void GetEncryptInfo()
        {
            try
            {
                new APIGetEncryptKey
                {
                    ActionCallback = fres =>
                    {
                        if (fres.Result && fres.ObjValue != null)
                        {
                            Program.PublicKey = fres.ObjValue.PublicKey ?? string.Empty;
                            Program.PrivateKey = fres.ObjValue.PrivateKey ?? string.Empty;
                        }
                    }
                }.SendRequestToServer();
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>Shows when the last upload ended (or why it failed) in the status bar.</summary>
        public void showUploadStatus(string status)
        {
            mUISync.Execute(() =>
            {
                tsslUploadInfo.Text = status;
            });
        }

        #endregion

        #region Layout

        /// <summary>
        /// A rows x columns grid; 0 for either lays the cameras out to fill the panel
        /// (Optimised).
        /// </summary>
        public void UpdateCustCameraLayout(int rows, int cols)
        {
            if (rows <= 0 || cols <= 0)
            {
                LayoutObjects(EnumLayout.Optimised);
            }
            else
            {
                _pnlCameras.RowNum = rows;
                _pnlCameras.ColumnNum = cols;
                Conf.LayoutMode_rows = rows;
                Conf.LayoutMode_cols = cols;
                // The paged layouts find the windows of later pages by name, in grid order.
                camnumber = camList.Select(c => c.Name).ToList();
                LayoutObjects(EnumLayout.UserDefined);
            }
            SaveConfig();
            SaveCamObjs();
        }

        /// <summary>Marks the layout in use in the panel menu and fits every camera's viewer
        /// tiles to its new size.</summary>
        public void SyncRadioBtnViewer()
        {
            string current = Conf.LayoutMode_rows + "," + Conf.LayoutMode_cols;
            bool grid = (EnumLayout)Conf.LayoutMode == EnumLayout.UserDefined;
            foreach (ToolStripMenuItem item in new[] { mi1_1, mi2_2, mi3_3, mi4_4 })
            {
                item.Checked = grid && (item.Tag as string) == current;
            }
            miOptimised.Checked = (EnumLayout)Conf.LayoutMode == EnumLayout.Optimised;
            foreach (CameraWindow cw in _pnlCameras.Controls.OfType<CameraWindow>())
            {
                setViewerSize(cw);
            }
        }

        /// <summary>Keeps a camera window inside the panel.</summary>
        private void adjustPosition(CameraWindow cw)
        {
            int maxX = Math.Max(0, _pnlCameras.ClientSize.Width - cw.Width);
            int maxY = Math.Max(0, _pnlCameras.ClientSize.Height - cw.Height);
            cw.Left = Math.Min(Math.Max(0, cw.Left), maxX);
            cw.Top = Math.Min(Math.Max(0, cw.Top), maxY);
            cw.Camobject.x = cw.Left;
            cw.Camobject.y = cw.Top;
        }

        private void contextLayOut_Opening(object sender, CancelEventArgs e)
        {
            InitContextMenu();
        }

        #endregion

        #region Camera window events

        /// <summary>Wires a camera window on the panel: selection, dragging (outside the grid) and
        /// the full-screen exit button.</summary>
        public void SetCameraEvents(CameraWindow cameraControl)
        {
            cameraControl.MouseDown += CameraControlMouseDown;
            cameraControl.MouseUp += CameraControlMouseUp;
            cameraControl.MouseMove += CameraControlMouseMove;
        }

        private void CameraControlMouseDown(object sender, MouseEventArgs e)
        {
            if (Conf.Locked)
            {
                return;
            }
            CameraWindow cw = (CameraWindow)sender;
            PTZToolUpdate(cw);
            cw.BringToFront();
            if (e.Button == MouseButtons.Left && (EnumLayout)Conf.LayoutMode != EnumLayout.UserDefined && isNormalState)
            {
                dragWindow = cw;
                dragOffset = e.Location;
            }
        }

        private void CameraControlMouseMove(object sender, MouseEventArgs e)
        {
            if (dragWindow == null || dragWindow != sender || e.Button != MouseButtons.Left)
            {
                return;
            }
            dragWindow.Location = new Point(dragWindow.Left + e.X - dragOffset.X, dragWindow.Top + e.Y - dragOffset.Y);
        }

        private void CameraControlMouseUp(object sender, MouseEventArgs e)
        {
            if (dragWindow != null && dragWindow == sender)
            {
                adjustPosition(dragWindow);
                dragWindow = null;
                SaveCamObjs();
            }
            // In full screen the cameras cover the panel, so their clicks toggle the exit button.
            MainformMouseUp(sender, e);
        }

        #endregion

        #region Remote viewers

        /// <summary>Drops the play time a remote viewer's session asked for.</summary>
        public void RemoveViewerPlayTime(string sessionID)
        {
            if (webRTCServer == null)
            {
                return;
            }
            webRTCServer.RemoteViewList.RemoveAll(x => x.sessionID == sessionID);
        }

        /// <summary>Closes every remote viewer's tile and session (live viewing turned off).</summary>
        public void RemoveCameraLiveViewer()
        {
            foreach (ViewerWindow viewer in borderPanel1.Controls.OfType<ViewerWindow>().ToList())
            {
                RemoveViewerPlayTime(viewer.sessionID);
                RemoveCameraRTC(viewer);
            }
        }

        private CameraWindow FindCameraWindow(string cameraID)
        {
            return _pnlCameras.Controls.OfType<CameraWindow>().FirstOrDefault(c => c.Camobject.id.ToString() == cameraID);
        }

        /// <summary>Sends a remote viewer its camera's state (running, recording, schedule) when
        /// remote control is on; otherwise tells it to ask again.</summary>
        public void GetCamProperty(string cameraID, string viewerID)
        {
            if (webRTCServer == null)
            {
                return;
            }
            CameraWindow cw = FindCameraWindow(cameraID);
            WebRtcSessionSend(viewerID + cameraID, cw);
        }

        private void WebRtcSessionSend(string sessionKey, CameraWindow cw)
        {
            if (cw == null || !webRTCServer.UserList.ContainsKey(sessionKey))
            {
                return;
            }
            var session = webRTCServer.UserList[sessionKey];
            string camStop = cw.Camobject.settings.IsStopCamera ? "0" : "1";
            string camRecord = cw.Camobject.settings.IsOpenRecord ? "1" : "0";
            if (Program.Conf.EnableRemoteCameraControl)
            {
                session.SendCamProperty(camStop, camRecord, cw.recordInSchedule, "", "", "", false);
            }
            else
            {
                session.SendCommond("camproperty");
            }
        }

        /// <summary>A remote viewer switches the camera on ("1") or off ("0"); only with remote
        /// control on.</summary>
        public void OnChangeCamState(string cameraID, string viewerID, string state)
        {
            if (!Program.Conf.EnableRemoteCameraControl)
            {
                return;
            }
            mUISync.Execute(() =>
            {
                CameraWindow cw = FindCameraWindow(cameraID);
                if (cw == null)
                {
                    return;
                }
                bool run = state == "1";
                if (cw.Camobject.settings.IsStopCamera == run)
                {
                    cw.ToggleConnect();
                }
                WebRtcSessionSend(viewerID + cameraID, cw);
            });
        }

        /// <summary>A remote viewer switches recording on ("1") or off ("0"); only with remote
        /// control on.</summary>
        public void OnChangeRecordState(string cameraID, string viewerID, string state)
        {
            if (!Program.Conf.EnableRemoteCameraControl)
            {
                return;
            }
            mUISync.Execute(() =>
            {
                CameraWindow cw = FindCameraWindow(cameraID);
                if (cw == null)
                {
                    return;
                }
                bool record = state == "1";
                if (!record && cw.Camobject.settings.IsOpenRecord)
                {
                    cw.ToggleRecord();
                }
                else if (record && !cw.Camobject.settings.IsOpenRecord)
                {
                    // Switched on without the schedule question the local button asks.
                    cw.Camobject.settings.IsOpenRecord = true;
                    cw.customToolbar.ShowRecordState(true, cw.IsRecording);
                    SaveObjects(false);
                }
                WebRtcSessionSend(viewerID + cameraID, cw);
            });
        }

        #endregion

        #region Forms the main window opens

        /// <summary>After a camera was published: saves the cameras and shows the published camera (its addresses to open or copy).</summary>
        public void Editcamera(PublishCamera publish)
        {
            mUISync.Execute(() =>
            {
                SaveObjects(false);
                using (Editpublishedcamera published = new Editpublishedcamera(publish))
                {
                    published.ShowDialog(this);
                }
            });
        }

        /// <summary>The progress window of the support log upload; cancelling it cancels cts.</summary>
        public void Progressbar(ControllerSettings settings, CancellationTokenSource cts)
        {
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
            form = new Progressbar(cts);
            form.Show(settings);
        }

        /// <summary>
        /// Asks what went wrong before the event log goes to support: OK keeps the description
        /// (errormes, first in the report) and lets the send go on (enablesend); Cancel stops it.
        /// </summary>
        public void FormErrorlog(ControllerSettings settings)
        {
            using (var dlg = new FormBase())
            {
                dlg.Text = "Send the event log to support";
                dlg.AllowResize = false;
                dlg.MaximizeBox = false;
                dlg.MinimizeBox = false;
                dlg.ShowInTaskbar = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(420, 230);
                var label = new Label { Text = "Please describe the problem:", Location = new Point(12, 40), Size = new Size(396, 18) };
                var text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, 62), Size = new Size(396, 120), Text = settings.errormes };
                var ok = new Button { Text = "Send", Location = new Point(252, 192), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Location = new Point(333, 192), DialogResult = DialogResult.Cancel };
                dlg.Controls.AddRange(new Control[] { label, text, ok, cancel });
                dlg.CancelButton = cancel;
                settings.enablesend = dlg.ShowDialog(settings) == DialogResult.OK;
                if (settings.enablesend)
                {
                    settings.errormes = text.Text.Trim();
                }
            }
        }

        /// <summary>The header's PTZ button: opens or closes the PTZ control of the selected camera.</summary>
        private void header1_PTZClick(object sender, EventArgs e)
        {
            ShowHidePTZTool();
        }

        /// <summary>The tray's Unlock item.</summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            openToolStripMenuItem_Click(sender, e);
            header1_LockStateChanged(false, new CancelEventArgs());
        }

        #endregion

        #region Locking

        /// <summary>Locking the program only: the camera menus and paging stop working.</summary>
        private void LockAPP(bool islock)
        {
            isLockedScreen = islock;
            if (islock && _ptzTool != null)
            {
                _ptzTool.Close();
            }
        }

        /// <summary>Locking the desktop: the window covers the screen and stays on top.</summary>
        private void LockScreen(bool islock)
        {
            isLockedScreen = islock;
            if (islock)
            {
                if (!lockedFullScreen)
                {
                    lockedFullScreen = true;
                    this.Show();
                    this.WindowState = FormWindowState.Normal;
                    Fullscreen_Click(null, null);
                }
                this.TopMost = true;
            }
            else
            {
                this.TopMost = false;
                if (lockedFullScreen)
                {
                    lockedFullScreen = false;
                    Fullscreen_Click(null, null);
                }
            }
        }

        #endregion

        #region Housekeeping

        private void StopTimers()
        {
            if (timerMain != null)
            {
                timerMain.Stop();
            }
            if (timerMouse != null)
            {
                timerMouse.Stop();
            }
        }

        /// <summary>
        /// Once a second: the heartbeat to the monitor, and by their own intervals the upload
        /// retry, the account, balance and licence refresh, the cache pruning, the live server's
        /// camera registration, the audio devices, the monitor power-off, sleep prevention and the
        /// health checks.
        /// </summary>
        private void timerMain_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            try
            {
                Program.SendMessageToMonitor(MSG_HEARTBEAT);

                // A tick long after the last one means the computer slept: the cameras reconnect.
                if (DateTimeUtil.TotalSceondMoreThan(60, lastTimerTick) && DateTimeUtil.TotalSceondMoreThan(60, lastchecksleepTime))
                {
                    lastchecksleepTime = now;
                    LogUtil.LogInfo("Resumed after " + (int)(now - lastTimerTick).TotalSeconds + "s; the cameras restart.");
                    foreach (CameraWindow cw in _pnlCameras.Controls.OfType<CameraWindow>())
                    {
                        cw.IsNeedRestart = true;
                    }
                }
                lastTimerTick = now;

                if (DateTimeUtil.TotalSceondMoreThan(5, lastFreshTime))
                {
                    lastFreshTime = now;
                    checkCacheSpace();
                    string error = !string.IsNullOrEmpty(UploadError) ? UploadError : GetAccountError;
                    if (!string.IsNullOrEmpty(error))
                    {
                        tsslUploadInfo.Text = error;
                    }
                    checkcontainscreen();
                    timerMouse.Enabled = containscreen;
                }
                if (DateTimeUtil.TotalMinutesMoreThan(10, lastFreshAccountTime))
                {
                    RefreshAccount();
                }
                else if (DateTimeUtil.TotalMinutesMoreThan(1, lastBalanceCheckTime) && StaticViewModels.VmBalance.IsLoaded)
                {
                    lastBalanceCheckTime = now;
                    getBalanceInfo();
                }
                if (DateTimeUtil.TotalMinutesMoreThan(60, lastFreshlicenseTime))
                {
                    lastFreshlicenseTime = now;
                    ThreadPool.QueueUserWorkItem(delegate { RefreshLicense(); });
                }
                if (DateTimeUtil.TotalMinutesMoreThan(10, lastStartFTPServiceTime))
                {
                    lastStartFTPServiceTime = now;
                    // Files whose upload failed are queued again.
                    if (ftpservice == null || ftpservice.QueueFiles.Count == 0)
                    {
                        ftpservice?.Stop();
                        startFTPSevice();
                    }
                }
                if (DateTimeUtil.TotalMinutesMoreThan(10, lastClearCacheTime))
                {
                    RunStorageManagement();
                }
                if (webRTCServer != null && DateTimeUtil.TotalMinutesMoreThan(1, lastcheckregistercameraID))
                {
                    lastcheckregistercameraID = now;
                    RegisterCameraIDs(true);
                }
                if (DateTimeUtil.TotalMinutesMoreThan(1, lastcheckmemory))
                {
                    lastcheckmemory = now;
                    GetMemory();
                    try
                    {
                        checkMicAndSpeaker();
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex, 3600, ref lastAudioErrorTime);
                    }
                }
                if (DateTimeUtil.TotalMinutesMoreThan(5, lastCheckListTime))
                {
                    lastCheckListTime = now;
                    if (CheckIfThreadLeak() || CheckIfVSSLostConnection())
                    {
                        LogUtil.LogInfo("The program restarts to recover.");
                        Exit();
                        Program.ReStartApplication(true);
                        return;
                    }
                }
                if (DateTimeUtil.TotalMinutesMoreThan(10, lastGCCollectTime))
                {
                    lastGCCollectTime = now;
                    GC.Collect();
                }
                if (DateTimeUtil.TotalSceondMoreThan(30, lastResetSleepTime))
                {
                    lastResetSleepTime = now;
                    // Recording cameras keep the computer awake (the display may still go off).
                    if (checkcamerarecording())
                    {
                        WindowNativeAPI.KeepSystemAwake();
                    }
                }
                CheckMonitorPower(now);
                if (Program.RunningInStore && !Program.isComments && Conf.RunTimes >= 5 && DateTimeUtil.TotalMinutesMoreThan(24 * 60, lastcheckcomments))
                {
                    lastcheckcomments = now;
                    Program.isComments = true;
                    RequestRateAndReview(Windows.Services.Store.StoreContext.GetDefault());
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>Turns the display off after the set idle minutes; mouse movement counts as use.</summary>
        private void CheckMonitorPower(DateTime now)
        {
            Point mouse = Control.MousePosition;
            if (mouse != lastMousePosition)
            {
                lastMousePosition = mouse;
                MonitorturnoffTime = now;
                monitorTurnedOff = false;
                return;
            }
            if (Conf.EnableAutoTurnOffMonitor && !monitorTurnedOff && DateTimeUtil.TotalMinutesMoreThan(Conf.MonitorTurnedOffInMins, MonitorturnoffTime))
            {
                monitorTurnedOff = true;
                LogUtil.LogInfo("Turning the monitor off after " + Conf.MonitorTurnedOffInMins + " idle minutes.");
                WindowNativeAPI.TurnOffMonitor(this.Handle);
            }
        }

        /// <summary>Counts mouse clicks for the screen cameras, which draw them on the picture.</summary>
        private void timerMouse_Tick(object sender, EventArgs e)
        {
            bool down = Control.MouseButtons != MouseButtons.None;
            if (down && !lastMouseDown)
            {
                mousecount++;
            }
            ismousedown = down;
            lastMouseDown = down;
        }

        /// <summary>Logs the program's memory use.</summary>
        public void GetMemory()
        {
            try
            {
                using (Process p = Process.GetCurrentProcess())
                {
                    LogUtil.LogInfo(string.Format("Memory: working set {0} MB, private {1} MB, managed {2} MB.",
                        p.WorkingSet64 / 1024 / 1024, p.PrivateMemorySize64 / 1024 / 1024, GC.GetTotalMemory(false) / 1024 / 1024));
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        #endregion
    }
}
