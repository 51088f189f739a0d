using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using TALRORO.Common.ServiceFTP;
using TALRORO.Common.WebRTC;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.Controls;
using SecCamSystem.Forms;

namespace SecCamSystem
{
    /// <summary>
    /// The main window's state: the field block of the older copy of this class (MainForm.6.cs,
    /// out of the build) as far as the built files use it, and the other fields they read.
    /// </summary>
    public partial class MainForm : FormBase
    {
        #region Field block of MainForm.6.cs
        public Progressbar form;

        private const int FTPInterver = 100;
        public static MainForm CurrentMainForm;
        private FTPService<FilesFile> ftpservice;
        public static string UploadError;
        public static string GetAccountError;

        private string accountError;

        private static configuration conf;
        private List<string> name = new List<string>();
        public List<WebRTCServerSignalR.CameraSource> CamList = new List<WebRTCServerSignalR.CameraSource>();
        public static configuration Conf
        {
            get
            {
                return MainForm.conf;
            }
        }

        static List<objectsCamera> cameras;
        static List<objectsMicrophone> microphones;
        public static List<objectsCamera> Cameras { get => cameras; set => cameras = value; }
        public static List<objectsMicrophone> Microphones { get => microphones; set => microphones = value; }
        internal static int NextCameraId
        {
            get
            {
                // A null or empty list gives 1. Otherwise the next id is the highest id plus one,
                // so gaps left by removed cameras are never reused; ids 1, 2 and 5 give 6.
                if ((Cameras == null) || (Cameras.Count == 0))
                {
                    return 1;
                }

                return Cameras.Max(x => x.id) + 1;
            }
        }

        public WebRTCServerSignalR webRTCServer;
        internal static int NextMicrophoneId
        {
            get
            {
                // Same rule as NextCameraId: the highest microphone id plus one, or 1 when there
                // are none.
                if ((Microphones == null) || (Microphones.Count == 0))
                {
                    return 1;
                }

                return Microphones.Max(x => x.id) + 1;
            }
        }
        #endregion

        /// <summary>The main window, for code that reaches it through the class.</summary>
        public static MainForm thisform;

        #region Cameras and layout
        public CameraWindow SelectedCameraWindow;
        public ViewerWindow SelectedViewerWindow;
        /// <summary>Camera windows in grid order, rebuilt by a full layout (fullclick 0).</summary>
        public List<CameraWindow> camList = new List<CameraWindow>();
        /// <summary>Names of the camera windows in page order, kept for the paged layouts.</summary>
        public List<string> camnumber = new List<string>();
        /// <summary>Positions kept by LayoutObjects for a later restore (fullclick 2).</summary>
        public List<int> X = new List<int>();
        public List<int> Y = new List<int>();
        /// <summary>0 full layout, 1 and 3 keep the positions, 2 restores them.</summary>
        public int fullclick = 0;
        public int pagenumber = 0;
        public bool isscreenfull = false;
        public DateTime screenfulltime = DateTime.MinValue;
        public bool isLockedScreen = false;
        public bool ismin = false;
        public bool isclick = false;
        public bool containscreen = false;
        public bool containothers = false;
        /// <summary>The camera list of the cloud account, by name.</summary>
        public List<ObjItem> cloudCameras = new List<ObjItem>();
        private PTZControllerForm _ptzTool;
        public readonly object objLock = new object();
        #endregion

        #region Screen cameras: clicks drawn on the captured screen
        /// <summary>Clicks not yet drawn; the screen camera counts it down.</summary>
        public int mousecount = 0;
        public bool ismousedown = false;
        #endregion

        #region Remote viewers (WebRTC)
        public int maxRTCFps = 5;
        public int limitcount = 3;
        /// <summary>Shown viewer windows per camera id.</summary>
        public Dictionary<string, int> Viewerlist = new Dictionary<string, int>();
        public List<TimeLine> timeLineList = new List<TimeLine>();
        public string offermessgae = string.Empty;
        public string CreateSessionError = string.Empty;
        #endregion

        #region Licence and storage
        /// <summary>The account's cameras are bound to licences (service setting).</summary>
        public bool isuselicense = false;
        public bool Storageisnoenough = false;
        public string Unenoughmemory = string.Empty;
        public string localdrive = string.Empty;
        public string localsavedays = string.Empty;
        public string localdays = "0";
        public string localhours = "0";
        public string localmemory = string.Empty;
        /// <summary>Non-empty (the reason) while recording stops for lack of drive space.</summary>
        public static string StopRecNotEnoughSpace = string.Empty;
        /// <summary>Non-empty (the reason) when a camera's cache folder could not be made.</summary>
        public static string StopRecCacheFolderNotExist = string.Empty;
        #endregion

        #region Support e-mail
        /// <summary>When crash dumps were last sent with a support e-mail.</summary>
        public DateTime lastsendemail = DateTime.MinValue;
        #endregion

        #region Snapshots
        private static ImageCodecInfo _encoder;
        public static EncoderParameters EncoderParams = CreateEncoderParams();
        #endregion

        /// <summary>The camera makers and their stream address patterns (XML\Sources.xml).</summary>
        public static List<ManufacturersManufacturer> Sources = new List<ManufacturersManufacturer>();

        #region Network addresses
        private static List<IPAddress> _ipv4Addresses;
        private static System.Timers.Timer _rescanIPTimer;

        /// <summary>The IPv4 addresses of this computer's network adapters (loopback when none).</summary>
        public static List<IPAddress> AddressListIPv4
        {
            get
            {
                if (_ipv4Addresses != null)
                {
                    return _ipv4Addresses;
                }
                var list = new List<IPAddress>();
                try
                {
                    list.AddRange(Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)));
                }
                catch (Exception ex)
                {
                    TALRORO.Common.Util.LogUtil.LogError(ex);
                }
                if (list.Count == 0)
                {
                    list.Add(IPAddress.Loopback);
                }
                _ipv4Addresses = list;
                return list;
            }
        }

        /// <summary>The configured IPv4 address while this computer has it, else its first one.</summary>
        public static string AddressIPv4
        {
            get
            {
                if (!string.IsNullOrEmpty(_ipv4Address))
                {
                    return _ipv4Address;
                }
                List<IPAddress> list = AddressListIPv4;
                IPAddress ip = list.FirstOrDefault(a => Conf != null && a.ToString() == Conf.IPv4Address) ?? list[0];
                _ipv4Address = ip.ToString();
                return _ipv4Address;
            }
        }
        #endregion
    }
}
