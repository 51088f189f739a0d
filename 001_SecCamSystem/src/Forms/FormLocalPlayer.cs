/*
 * Plays local video files in a hosted WPF player control, queuing every media file in the same
 * folder as the opened one and starting at that file. The constructor builds the player through
 * load(), which runs AddVideoList to fill lstplay and StartIndex and then playList to hand that
 * list to the player. PlayNext repeats the same sequence for a path that arrives as a window
 * message from another process. Double-click and Escape toggle a fullscreen mode that saves and
 * later restores size and location. The snapshot button saves the current frame under a folder
 * derived from the configuration, and the link labels open a login window unless a window with a
 * given title is already running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TALRORO.Common;
using TALRORO.Common.Classes;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.Resources;
using SecCamSystem.Properties;


namespace SecCamSystem.Forms
{
    /// <summary>
    /// Video player form.
    /// </summary>
    public partial class FormLocalPlayer : FormBase
    {
        /// <summary>
        /// Full path of the file being played; the folder scan and the timeline entry in playList
        /// both derive from it, so it must be set before AddVideoList and playList run.
        /// </summary>
        private string videopath;
        /// <summary>
        /// resizeWidth and resizeHeight hold the form size from just before FormDoubleClick enters
        /// fullscreen, and are written back when it leaves.
        /// </summary>
        private int resizeWidth;
        private int resizeHeight;
        /// <summary>
        /// Window position saved before fullscreen moves the form to (0, 0), restored on leaving.
        /// </summary>
        private Point normallocation;
        /// <summary>
        /// Current play media index
        /// </summary>
        private int StartIndex;
        private const string ProcessName = "LorvoTor";

        public Action<int, string> OnTextInfoChanged;

        /// <summary>
        /// Cached JPEG codec found by Encoder; stays null until a search succeeds.
        /// </summary>
        private static ImageCodecInfo _encoder;

        /// <summary>
        /// Configuration shared by the static helpers; initialConf replaces it each time SaveFrame
        /// runs.
        /// </summary>
        private static configuration _conf;

        /// <summary>
        /// Full paths of the playable files in the current folder, rebuilt from scratch by each
        /// AddVideoList call and passed to the player as its playlist.
        /// </summary>
        public List<string> lstplay = new List<string>();

        /// <summary>
        /// Timeline entries for the player; playList always refills it with exactly one entry.
        /// </summary>
        private List<Videolist> lstHourcount = new List<Videolist>();

        #region Required designer variable

        private IContainer components;

        #endregion


        #region Constructor, Destructor

        /// <summary>
        /// Message id matched in WndProc; messages with any other id go to base.WndProc.
        /// </summary>
        private static int WMA_InterPro = 0x4A;// Normal inter process data
        /// <summary>
        /// Copy-data layout with the payload marshalled as an ANSI string; WndProc reads the
        /// COPYDATASTRUCT_CODEC variant below instead.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        // Codec use inter process data struct
        public struct COPYDATASTRUCT_CODEC
        {
            public IntPtr dwData;
            public int cbData;
            /// <summary>
            /// Raw pointer to the payload, read in WndProc as a null-terminated UTF-16 string.
            /// </summary>
            public IntPtr lpData;
        }
        /// <summary>
        /// Constructor
        /// </summary>

        public FormLocalPlayer(string path)
        {
            InitializeComponent();
            // videopath has to be assigned before load(), since load() scans its folder and starts
            // playback from it.
            videopath = path;
            load();

            // The two link labels are shown only when no window with that title is found; WndProc
            // and login repeat the same check later.
            if (Win32APIUtil.FormRunning("SelneTor Virtual Security System - Microsoft Store Edition"))
            {
                button1.Visible = false;
                linkLabel1.Visible = false;
            }
            else
            {
                button1.Visible = true;
                linkLabel1.Visible = true;
            }
            Program.CurrentUserName = Program.Conf.UsernameSelneTor;
            Program.CurretnPassword = Program.DecryptPassword();
            // When either a stored user name or a decrypted password is present, the links get
            // different captions and move left from the designer's x of 720 to 658.
            if (!string.IsNullOrEmpty(Program.CurrentUserName) || !string.IsNullOrEmpty(Program.CurretnPassword))
            {
                linkLabel1.Text = "Launch Virtual Security System";
                button1.Text = "For Best Security Protection";
                linkLabel1.Location = new Point(658, 520);
                button1.Location = new Point(658, 536);
            }
            ShowInTaskbar = true;
            string txt = path;
            // Keeps only the part after the last backslash for the title: "C:\Videos\cam1.mp4"
            // gives "cam1.mp4"; with no backslash LastIndexOf returns -1, so the whole string is
            // kept.
            txt = txt.Substring(txt.LastIndexOf("\\") + 1);
            Text = txt;
            StartPosition = FormStartPosition.CenterScreen;
            SetSlider(path);
        }

        /// <summary>
        /// Load the cotnrols
        /// </summary>
        private void load()
        {
            // Creates a fresh player and makes it the hosted child, replacing the instance
            // InitializeComponent put there; the handlers below are attached to this new instance.
            controlWPFPlayer1 = new ControlWPFPlayer();
            elementHost1.Child = controlWPFPlayer1;
            controlWPFPlayer1.isend = true;
            controlWPFPlayer1.btnFullScreen.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.btnShare.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.btnClose.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.btnStart.Visibility = System.Windows.Visibility.Visible;
            controlWPFPlayer1.myLayoutRoot.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.RulerCanvas.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.LineCanvas.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.PointCanvas.Visibility = System.Windows.Visibility.Hidden;

            // These margins leave 63 units below the video for the slider row; FormDoubleClick
            // sets the same values back when leaving fullscreen, so both places must change
            // together.
            controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 5, 20, 63);
            controlWPFPlayer1.VideoSlider.Margin = new System.Windows.Thickness(15, 15, 15, 10);
            controlWPFPlayer1.VideoSlider.Visibility = System.Windows.Visibility.Visible;
            controlWPFPlayer1.txtTime.Visibility = System.Windows.Visibility.Hidden;
            controlWPFPlayer1.localvideoTime.Visibility = System.Windows.Visibility.Visible;
            // Keeps the window title in step with the player as it moves through the playlist.
            controlWPFPlayer1.PlayingVideoChanged += controlWPFPlayer1_PlayingVideoChanged;
            controlWPFPlayer1.pb.DoubleClick += FormDoubleClick;
            // Scanning must finish before playList, which starts playback at StartIndex.
            AddVideoList();
            playList(lstplay);
        }
        public void FormDoubleClick(object sender, EventArgs e)
        {
            // The fullscreen button's current image name serves as the mode flag: containing
            // "Resize-to-fullscreen" means normal mode, so this branch enters fullscreen, and
            // setbtnImage swaps the name so the next call takes the other branch.
            if (controlWPFPlayer1.btnFullScreen.NormalImage.Contains("Resize-to-fullscreen"))
            {
                // Size and position are captured before anything changes so the else branch can
                // restore them exactly.
                resizeWidth = Width;
                resizeHeight = Height;
                hidePanels(true);
                normallocation = this.Location;
                this.Location = new Point(0, 0);
                // Fullscreen covers the primary screen's full bounds from (0, 0); the Escape
                // handlers rely on Height reaching the screen height to detect this mode.
                Width = Screen.PrimaryScreen.Bounds.Width;
                Height = Screen.PrimaryScreen.Bounds.Height;

                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-normal");
                button1.Visible = false;
                linkLabel1.Visible = false;
                Share.Visible = false;
                controlWPFPlayer1.BottomGrid.Visibility = System.Windows.Visibility.Hidden;
                controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            }
            else
            {
                // Undoes every change of the fullscreen branch, using the size and position
                // captured there.
                hidePanels(false);
                controlWPFPlayer1.setbtnImage(controlWPFPlayer1.btnFullScreen, "Resize-to-fullscreen");
                this.Location = normallocation;
                Width = resizeWidth;
                Height = resizeHeight;
                button1.Visible = true;
                linkLabel1.Visible = true;
                Share.Visible = true;
                controlWPFPlayer1.BottomGrid.Visibility = System.Windows.Visibility.Visible;
                controlWPFPlayer1.videoimage.Margin = new System.Windows.Thickness(20, 5, 20, 63);
            }
        }



        /// <summary>
        /// Get the duration of the video
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="duration"></param>
        public void GetDuration(string filename, out int duration)
        {
            // 60 seconds is the result whenever the file cannot be opened or reading throws, since
            // the empty catch leaves this value in place.
            duration = 60;
            try
            {
                AForge.Video.FFMPEG.VideoFileReader reader = new AForge.Video.FFMPEG.VideoFileReader();
                try
                {
                    reader.Open(filename, 0, 0, true);
                    if (reader.IsOpen)
                    {
                        // A Duration of 0 falls back to frames over frame rate, e.g. 900 frames at
                        // 30 fps gives 30 seconds; otherwise Duration is cast and then divided by
                        // 1000 with integer division, so 45999 gives 45.
                        if (reader.Duration == 0)
                        {
                            duration = (int)(reader.FrameCount / reader.FrameRate);
                        }
                        else
                        {
                            duration = (int)reader.Duration / 1000;
                        }
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                finally
                {
                    // Closes the reader only when the success path above did not already release
                    // it and set it to null.
                    if (reader != null)
                    {
                        reader.Close();
                        reader = null;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void SetSlider(string path)
        {

        }
        /// <summary>
        /// Handler for the player moving to another file; it updates the form title to that file's
        /// name, as the constructor does.
        /// </summary>
        private void controlWPFPlayer1_PlayingVideoChanged(object sender, TEventArgs<string> e)
        {
            string txt = e.Arg;
            SetSlider(txt);
            txt = txt.Substring(txt.LastIndexOf("\\") + 1);
            Text = txt;
        }
        #region Video list

        /// <summary>
        /// Fills lstplay with every file in videopath's folder whose lower-cased extension is in
        /// the list, in the order GetFiles returns them, and sets StartIndex to the position of
        /// videopath.
        /// </summary>
        private void AddVideoList()
        {
            lstplay.Clear();
            // A missing file leaves lstplay empty and StartIndex at its previous value.
            if (!File.Exists(videopath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(videopath));
            FileInfo[] files = dir.GetFiles();
            foreach (var item in files)
            {

                // Lower-casing makes ".MP4" and ".mp4" match alike.
                string extName = item.Extension.ToLower();
                if (extName == ".mp4" || extName == ".avi" || extName == ".mpg" || extName == ".mpeg" || extName == ".mpga" ||
            extName == ".aiff" || extName == ".au" || extName == ".aac" || extName == ".wmv" || extName == ".rm" || extName == ".ram" ||
            extName == ".a52" || extName == ".rmvb" || extName == ".amr" || extName == ".mov" || extName == ".3gp" || extName == ".dts" ||
            extName == ".dump" || extName == ".dvr-ms" || extName == ".flac" || extName == ".vob" || extName == ".mov" || extName == ".flv" ||
            extName == ".m4a" || extName == ".m4b" || extName == ".m4p" || extName == ".ogg" || extName == ".wmv" || extName == ".mkv" ||
            extName == ".asf" || extName == ".h264" || extName == ".dav" || extName == ".dav_" || extName == ".264" || extName == ".260" ||
            extName == ".h260" || extName == ".m4v" || extName == ".webm" || extName == ".265" || extName == ".h265")
                {
                    lstplay.Add(item.FullName);
                }
            }
            // The comparison is an exact, case-sensitive match against FileInfo.FullName, so a
            // videopath with different casing or a relative form matches no entry and StartIndex
            // keeps its earlier value (0 for a new form).
            for (int i = 0; i < lstplay.Count; i++)
            {
                if (lstplay[i] == videopath)
                {
                    StartIndex = i;
                }
            }

        }
        /// <summary>
        /// Stops current playback, sizes the player to its host, gives it one timeline entry and
        /// the playlist, then starts at StartIndex; exceptions are shown in a message box and not
        /// rethrown.
        /// </summary>
        private void playList(List<string> lstvideos, bool continousplay = false)
        {
            try
            {
                if (controlWPFPlayer1 != null)
                {
                    controlWPFPlayer1.StopPlayer();
                }


                controlWPFPlayer1.Width = elementHost1.Width;
                controlWPFPlayer1.Height = elementHost1.Height;
                lstHourcount.Clear();
                FileInfo fi = new FileInfo(videopath);
                Videolist vl = new Videolist();

                // The entry spans a fixed 60 seconds ending at the file's last write time: a file
                // last written at 10:00:00 gets Videotime 09:59:00 and Second 60.
                int duration = 60;
                vl.Second = duration;
                vl.Videotime = (fi.LastWriteTime).AddSeconds(-duration);
                lstHourcount.Add(vl);
                controlWPFPlayer1.ListVideoCounts = lstHourcount;
                // The playlist must be assigned before StartPlay, which starts the player at
                // StartIndex within it.
                PlayList = lstvideos;
                StartPlay();
            }
            catch(Exception ex)
            {
                MessageBoxGalriTra.Show(this, ex.Message);
            }

        }



        #region Public Functions

        /// <summary>
        /// Pass-through to the player's list; this form stores no separate copy.
        /// </summary>
        private List<string> PlayList
        {
            set
            {
                controlWPFPlayer1.ListVideoPaths = value;
            }
            get
            {
                return controlWPFPlayer1.ListVideoPaths;
            }
        }


        /// <summary>
        /// StarPlayer to control the usercontrol to start play
        /// </summary>
        public void StartPlay()
        {

            // StartIndex comes from the latest AddVideoList call.
            controlWPFPlayer1.StartPlayer(StartIndex);
        }

        #endregion

        #endregion

        private void button1_Click(object sender, EventArgs e)
        {
            login();
        }
        /// <summary>
        /// Stops playback first; the whole application exits only when the titled window is not
        /// running, otherwise only this form closes.
        /// </summary>
        private void FormFormClosing(object sender, FormClosingEventArgs e)
        {
            controlWPFPlayer1.StopPlayer();
            if (!TALRORO.Common.Util.Win32APIUtil.FormRunning("SelneTor Virtual Security System - Microsoft Store Edition"))
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Login
        /// </summary>
        public void login()
        {
            // With the titled window already running, the links are hidden and no login window is
            // opened.
            if (TALRORO.Common.Util.Win32APIUtil.FormRunning("SelneTor Virtual Security System - Microsoft Store Edition"))
            {
                linkLabel1.Visible = false;
                button1.Visible = false;
                return;
            }
            Program.RunningInStore = true;
            // Each login attempt counts as a run and is saved right away, before the login window
            // appears.
            Program.Conf.RunTimes++;
            Program.SaveConfig();
            bool autoLogin = true;
            Program.CurrentUserName = Program.Conf.UsernameSelneTor;
            Program.CurretnPassword = Program.DecryptPassword();
            // Auto-login needs the save-password setting, a non-empty user name and password, and
            // no log-off flag; if any of these fails, the login window opens in manual mode.
            if (!Program.Conf.IsSavePasswordSelneTor || string.IsNullOrEmpty(Program.CurrentUserName) || Program.Conf.islogoff || string.IsNullOrEmpty(Program.CurretnPassword))
            {
                autoLogin = false;
            }

            LoginForm frmLogin = new LoginForm();
            frmLogin.AutoLogin = autoLogin;
            frmLogin.Show();
            // Links are hidden once the login window is shown, so this form cannot open it again
            // through them.
            linkLabel1.Visible = false;
            button1.Visible = false;
        }


        protected override void WndProc(ref Message m)
        {
            try
            {
                // A matching message carries a path from another process: the struct is read from
                // lParam, the payload is read as UTF-16, its first 12 characters are dropped, and
                // the rest is played if it names an existing file. Exceptions, such as those from
                // a payload shorter than 12 characters, are logged and not rethrown.
                if (m.Msg == WMA_InterPro)
                {
                    COPYDATASTRUCT_CODEC cds = new COPYDATASTRUCT_CODEC();
                    Type mytype = cds.GetType();
                    cds = (COPYDATASTRUCT_CODEC)m.GetLParam(mytype);
                    string value = Marshal.PtrToStringUni(cds.lpData);

                    value = value.Substring(12);
                    if (!File.Exists(value))
                    {
                        return;
                    }

                    PlayNext(value);

                    if (TALRORO.Common.Util.Win32APIUtil.FormRunning("SelneTor Virtual Security System - Microsoft Store Edition"))
                    {
                        button1.Visible = false;
                        linkLabel1.Visible = false;
                    }
                    else
                    {
                        linkLabel1.Visible = true;
                        button1.Visible = true;
                    }

                    // Setting TopMost around ShowForm brings the window to the front without
                    // leaving it always on top.
                    TopMost = true;
                    Win32APIUtil.ShowForm("LocalPlayer");
                    TopMost = false;
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Play the next video
        /// </summary>
        /// <param name="path"></param>
        public void PlayNext(string path)
        {
            // Same sequence as construction: set the path, rebuild the list and StartIndex,
            // restart playback.
            videopath = path;
            AddVideoList();
            SetSlider(path);
            playList(lstplay);
        }

        private void SizeChange(object sender, EventArgs e)
        {
            // Host and player follow the form size; normWidth and normHeight are recorded only for
            // sizes below the screen width and work-area height and not below MinimumSize, so
            // fullscreen sizes are never stored.
            elementHost1.Width = this.Width;
            elementHost1.Height = this.Height;
            controlWPFPlayer1.Width = elementHost1.Width;
            controlWPFPlayer1.Height = elementHost1.Height;
            if (this.Width < Screen.PrimaryScreen.Bounds.Width && this.Height < SystemInformation.WorkingArea.Height && this.Width >= this.MinimumSize.Width && this.Height >= this.MinimumSize.Height)
            {
                normWidth = this.Width;
                normHeight = this.Height;
            }
            // Redraws the player's lines for the new size.
            controlWPFPlayer1.DrawLines();

        }


        private void notifyIcon1_Click(object sender, MouseEventArgs e)
        {
            // Only a left click restores and raises the window; other buttons are left to the
            // context menu.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                {
                    this.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                TopMost = true;
                Win32APIUtil.ShowForm("LocalPlayer");
                TopMost = false;
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            this.Show();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            this.Show();

            // Passes 6 to the settings dialog here and 0 from the Settings item; the dialog is
            // modal over this form.
            ControllerSettings frmSettings = new ControllerSettings(this, 6);
            frmSettings.ShowDialog(this);
        }

        private void tutorialVideoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            this.Show();
            ControllerSettings frmSettings = new ControllerSettings(this, 0);
            frmSettings.ShowDialog(this);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same shutdown rule as FormFormClosing: exit the application unless the titled window
            // is running, in which case only this form closes.
            controlWPFPlayer1.StopPlayer();
            if (!TALRORO.Common.Util.Win32APIUtil.FormRunning("SelneTor Virtual Security System - Microsoft Store Edition"))
            {
                Application.Exit();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// button1 is a LinkLabel, so its clicks arrive as LinkClicked.
        /// </summary>
        private void button1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            login();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            login();
        }


        #region Form Controls

        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem tutorialVideoToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private LinkLabel linkLabel1;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextIcon;
        private LinkLabel button1;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private ControlWPFPlayer controlWPFPlayer1;
        private Controls.ImageButton Share;
        private ToolTip toolTip1;

        #endregion

        #region Form logic

        private void Share_Load(object sender, EventArgs e)
        {
        }
        private void imgBtnStart_MouseEnter(object sender, EventArgs e)
        {
            string sTip = "";
            sTip = AppResource.TooltipTakephoto;

            // The tooltip is placed 20 pixels left of the button and one button height above it,
            // and disappears after 3000 ms or on mouse leave.
            int xx = Share.Location.X - 20;
            int yy = Share.Location.Y - Share.Height;
            toolTip1.SetToolTip(Share, sTip);
            toolTip1.Show(sTip, this, xx, yy, 3000);
        }
        private void imgBtnStart_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Hide(this);
        }
        private void Share_Click(object sender, EventArgs e)
        {
            // Without a current frame image there is nothing to save, so the click does nothing.
            if (controlWPFPlayer1.pb.Image != null)
            {
                SaveFrame();
            }
        }

        /// <summary>
        /// Create Directory
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public static string FindAndCreateFolder(string folderPath)
        {
            // Returns an empty string when the folder exists or was created, and the exception
            // message, after logging it, when creation or the permission change fails.
            if (!System.IO.Directory.Exists(folderPath))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                    FileSystemUtil.SetFullControlPermissionsToEveryone(folderPath);
                    return "";
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                    return ex.Message;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Find the encoder which should be a member of array pass back from the
        /// ImageCodecInfo.GetImageEncoders method. This will search for encoders that
        /// can use the JPEG image format.
        /// </summary>
        public static ImageCodecInfo Encoder
        {
            get
            {
                // The first call searches the codecs and caches the JPEG one; if none matches,
                // null is returned and the search repeats on the next call.
                if (_encoder != null)
                {
                    return _encoder;
                }
                ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
                foreach (ImageCodecInfo codec in codecs)
                {
                    if (codec.FormatID == ImageFormat.Jpeg.Guid)
                    {
                        _encoder = codec;
                        return codec;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The current video recording directory
        /// </summary>
        /// <returns></returns>
        public static string GetCacheDirectory(string mediaDiretory)
        {
            try
            {

                // The directory is joined by plain concatenation, so it must end with a separator:
                // "D:\SelneTor\" becomes "D:\SelneTor\SelneTor Cache\LocalPlayer\Captured Pictures\".
                // The trailing backslash lets callers append a file name.
                string FPVSS_CacheDir = mediaDiretory + @"SelneTor Cache\LocalPlayer\Captured Pictures\";

                return FPVSS_CacheDir;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Loads config.xml into _conf and returns if that succeeds; otherwise fills a new
        /// configuration with defaults, held only in memory here, and picks a media directory. Any
        /// exception is swallowed.
        /// </summary>
        private static void initialConf()
        {
            try
            {
                string path = Program.GetCameraAccountXMLPath("config.xml");
                _conf = (configuration)XMLUtil.ReadXml(typeof(configuration), path, FileMode.Open);
                if (_conf != null)
                {
                    return;
                }
                if (_conf == null)
                {
                    _conf = new configuration();
                }

                _conf.IsDeleteToRecycleBin = false;
                _conf.RunTimes = 0;
                _conf.MinDriveSpaceMB = 1024; //in MB, default 1GB

                _conf.DeleteFilesOlderThanDays = StringUtil.StrToInt(DictUtil.GetValue("CacheDays"), 7);

                //YouTube
                _conf.YouTubeUsername = string.Empty;
                _conf.YouTubePassword = string.Empty;
                _conf.YouTubeAccount = string.Empty;
                _conf.YouTubeKey = "YOUR_YOUTUBE_DEVELOPER_KEY";
                _conf.YouTubeCategories = "Film,Autos,Music,Animals,Sports,Travel,Games,Comedy,People,News,Entertainment,Education,Howto,Nonprofit,Tech";
                _conf.IPv4Address = string.Empty;
                _conf.IPMode = "IPv4";

                //Directory
                _conf.MediaDirectory = Program.AppDataPath;

                _conf.UploadedVideos = string.Empty;
                _conf.Language = "en";

                //Lock Settings
                _conf.Locked = false;
                _conf.LockPassword = string.Empty;

                _conf.IsEncryptEnabled = false;
                _conf.EncryptPasswordAnswer = string.Empty;

                //Layout
                _conf.LayoutMode = 6;
                _conf.LayoutMode_rows = 2;
                _conf.LayoutMode_cols = 2;

                //Directory
                path = Program.AppDataPath;

                //Find the drive with most free space
                DriveInfo[] drives = DriveInfo.GetDrives();
                DriveInfo drive = null;
                long max = 0;
                // For each fixed or removable drive with more free space than the best so far, a
                // probe folder named with a random number from 0 to 9999 is created and deleted to
                // prove the drive writable; only then does the drive become the best. A drive that
                // throws is skipped. Example: writable drives C: with 50 GB and D: with 200 GB end
                // with D:.
                foreach (DriveInfo dt in drives)
                {
                    try
                    {
                        if (dt.DriveType == DriveType.Fixed || dt.DriveType == DriveType.Removable)
                        {
                            if (dt.AvailableFreeSpace > max)
                            {
                                //make sure the drive is writable
                                string dir = dt.Name + "selnetor" + (new Random()).Next(10000).ToString();
                                // Draws a new random number until the probe name does not already
                                // exist, so an existing folder is never reused or deleted.
                                while (Directory.Exists(dir))
                                {
                                    dir = dt.Name + "selnetor" + (new Random()).Next(10000).ToString();
                                }

                                Directory.CreateDirectory(dir);
                                FileSystemUtil.SetFullControlPermissionsToEveryone(dir);

                                max = dt.AvailableFreeSpace;
                                drive = dt;

                                Directory.Delete(dir);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                if (drive != null)
                {
                    // The chosen drive's root plus "SelneTor\" is used. Without a usable drive,
                    // AppDataPath from above stays in place.
                    path = drive.Name + @"SelneTor\";
                    _conf.MediaDirectory = path;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Save image to bitmap file
        /// </summary>
        private void SaveFrame()
        {
            string flPath = "";
            try
            {
                // Configuration is reloaded on every snapshot; if _conf ends up null, the next
                // line throws and the catch logs it.
                initialConf();
                string dir = GetCacheDirectory(_conf.MediaDirectory);
                FindAndCreateFolder(dir);

                // A timestamp down to milliseconds keeps names distinct for snapshots taken in the
                // same second, in the form year-month-day_hour-minute-second_milliseconds.jpg.
                string flFileName = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss_fff") + ".jpg";
                flPath = dir + flFileName;

                EncoderParameters eps = new EncoderParameters(1);
                eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);

                controlWPFPlayer1.pb.Image.Save(flPath);

                // Opens the capture folder after saving so the new file is shown.
                BrowserUtil.OpenFolderByIE(dir);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Escape leaves fullscreen only when the form is not in normal state and its height still
        /// reaches the screen height.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
                    {
                        FormDoubleClick(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Escape leaves fullscreen when the form's height reaches the screen height; returning
        /// false in every case means the key is not marked as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
                {
                    FormDoubleClick(null, null);
                }

                return false;
            }
            return false;
        }
        #endregion


        /// <summary>
        /// Dispose the components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLocalPlayer));
            this.contextIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.controlWPFPlayer1 = new SecCamSystem.Controls.ControlWPFPlayer();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tutorialVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.button1 = new System.Windows.Forms.LinkLabel();
            this.Share = new SecCamSystem.Controls.ImageButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextIcon
            // 
            this.contextIcon.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextIcon.Name = "contextIcon";
            this.contextIcon.Size = new System.Drawing.Size(97, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(96, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextIcon;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Surveillance Video File Player";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_Click);
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.BackColor = System.Drawing.Color.Black;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(2, 30);
            this.elementHost1.MinimumSize = new System.Drawing.Size(860, 507);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(860, 528);
            this.elementHost1.TabIndex = 4;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.controlWPFPlayer1;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(207, 6);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // tutorialVideoToolStripMenuItem
            // 
            this.tutorialVideoToolStripMenuItem.Name = "tutorialVideoToolStripMenuItem";
            this.tutorialVideoToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.tutorialVideoToolStripMenuItem.Text = "Tutorial Video";
            this.tutorialVideoToolStripMenuItem.Click += new System.EventHandler(this.tutorialVideoToolStripMenuItem_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.ActiveLinkColor = System.Drawing.Color.White;
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.linkLabel1.LinkColor = System.Drawing.Color.White;
            this.linkLabel1.Location = new System.Drawing.Point(720, 520);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(5);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Padding = new System.Windows.Forms.Padding(2);
            this.linkLabel1.Size = new System.Drawing.Size(120, 18);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Start Your Security ";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // button1
            // 
            this.button1.ActiveLinkColor = System.Drawing.Color.White;
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.AutoSize = true;
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.button1.LinkColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(720, 536);
            this.button1.Margin = new System.Windows.Forms.Padding(5);
            this.button1.Name = "button1";
            this.button1.Padding = new System.Windows.Forms.Padding(2);
            this.button1.Size = new System.Drawing.Size(117, 18);
            this.button1.TabIndex = 8;
            this.button1.TabStop = true;
            this.button1.Text = "Monitoring For Free";
            this.button1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.button1_LinkClicked);
            // 
            // Share
            // 
            this.Share.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Share.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Share.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Share.BackImageMouseOver = global::SecCamSystem.Properties.Resources.ToolsOver;
            this.Share.BackImageNormal = null;
            this.Share.BackImagePress = global::SecCamSystem.Properties.Resources.ToolsDown;
            this.Share.ForeColor = System.Drawing.Color.White;
            this.Share.ImageDisable = null;
            this.Share.ImageMouseOver = null;
            this.Share.ImageNormal = global::SecCamSystem.Properties.Resources.Snapshot;
            this.Share.ImagePress = null;
            this.Share.Location = new System.Drawing.Point(609, 525);
            this.Share.Name = "Share";
            this.Share.Size = new System.Drawing.Size(37, 28);
            this.Share.TabIndex = 9;
            this.Share.TextBoxHint = "";
            this.Share.TextContent = "";
            this.Share.Load += new System.EventHandler(this.Share_Load);
            this.Share.Click += new System.EventHandler(this.Share_Click);
            this.Share.MouseEnter += new System.EventHandler(this.imgBtnStart_MouseEnter);
            this.Share.MouseLeave += new System.EventHandler(this.imgBtnStart_MouseLeave);
            // 
            // FormLocalPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 560);
            this.Controls.Add(this.Share);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.elementHost1);
            this.IconImage = global::SecCamSystem.Properties.Resources.player;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(860, 560);
            this.Name = "FormLocalPlayer";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LocalPlayer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFormClosing);
            this.SizeChanged += new System.EventHandler(this.SizeChange);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Controls.SetChildIndex(this.elementHost1, 0);
            this.Controls.SetChildIndex(this.linkLabel1, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.Share, 0);
            this.contextIcon.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
    }
}
