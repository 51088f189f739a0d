using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AForge.Video.FFMPEG;
using SecCamSystem.Controls;
using TALRORO.Common.Enums;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The settings window: a column of tab labels on the left opens one page at a time, each
    /// with its own row of buttons at the bottom (ButtonPanelMap). Pages, in the order the page
    /// number of the constructor counts: 0 general, 1 layout, 2 passwords, 3 account, 4 event
    /// log, 5 support, 6 about. A page reads its values from the settings the first time it opens.
    /// </summary>
    partial class ControllerSettings
    {
        #region State

        private MainForm mainForm;
        private List<ButtonPanelMap> buttonPanelMaps;
        private int startPage;

        // Sending the event log to support (see btnSendEmail_Click, sendemail, Screenrecording).
        /// <summary>Whether btnSendEmail_Click goes on after FormErrorlog; sendemail clears it.</summary>
        public bool enablesend = true;
        /// <summary>The user's description of the problem, first in the report.</summary>
        public string errormes = "";
        /// <summary>Set to drop the report while the screen is being recorded.</summary>
        public bool stopsendemail = false;
        /// <summary>Ends the screen recording; true while none runs.</summary>
        public bool IsStopWrite = true;
        private bool enablesenddmp = false;
        private string supportemail;
        private string subject;
        private string body = "";
        private string uploadfilepath;
        /// <summary>The data folder the screen recording is written to.</summary>
        private string dir = Program.AppDir;
        private List<UploadFileInfo> mFiles = new List<UploadFileInfo>();
        private long totalSize = 0;
        private Camera cam;
        private VideoFileWriter Writer;
        private ConcurrentQueue<FrameAction> _videoWriterBuffer = new ConcurrentQueue<FrameAction>();
        private DateTime firstFrameTime = DateTime.MinValue;
        private int videoSeconds = 0;

        // The event log page.
        private bool isloadLoging = false;
        private bool logLoaded = false;

        #endregion

        /// <summary>
        /// owner is the main window or the local player; page is the page to open with (0 general,
        /// 3 account, 6 about).
        /// </summary>
        public ControllerSettings(Form owner, int page)
        {
            InitializeComponent();
            mainForm = owner as MainForm ?? MainForm.CurrentMainForm;
            if (MainForm.Conf == null)
            {
                // Opened from the local player before the main window read its settings.
                MainForm.LoadConfig();
            }
            startPage = page;
            buttonPanelMaps = new List<ButtonPanelMap>()
            {
                new ButtonPanelMap() { TabButton = tabGeneral, ControlPanel = pnlGeneral, ButtonsPanel = pnlGeneralButtons, DefaultButton = btnSave },
                new ButtonPanelMap() { TabButton = tabLayout, ControlPanel = pnlLayout, ButtonsPanel = pnlLayoutButtons },
                new ButtonPanelMap() { TabButton = tabPassword, ControlPanel = pnlPassword, ButtonsPanel = pnlPasswordButtons, DefaultButton = btnChange },
                new ButtonPanelMap() { TabButton = tabAccount, ControlPanel = pnlAccount, ButtonsPanel = pnlAccountButtons, DefaultButton = btnrefresh },
                new ButtonPanelMap() { TabButton = tabLog, ControlPanel = pnlLog, ButtonsPanel = pnlLogButtons, DefaultButton = btnReload, ClickDefaultBtn = true },
                new ButtonPanelMap() { TabButton = tabSupport, ControlPanel = pnlSupport, ButtonsPanel = pnlSupportButtons, DefaultButton = btnSendEmail },
                new ButtonPanelMap() { TabButton = tabAbout, ControlPanel = pnlAbout, ButtonsPanel = pnlAboutButtons }
            };
            lblVersion.Text = "Version: " + Program.GetVersion();
            initialViewModels();
        }

        /// <summary>
        /// The first page opens once the window is up: a page may ask the service, whose answer
        /// comes on another thread and is handed to the window's thread, which under Mono
        /// InvokeRequired reports only after Load.
        /// </summary>
        private void ControllerSettings_Shown(object sender, EventArgs e)
        {
            showPage(startPage);
        }

        private void ControllerSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            unInitialViewModels();
        }

        private void tabButton_Click(object sender, EventArgs e)
        {
            showPage(buttonPanelMaps.FindIndex(m => m.TabButton == sender));
        }

        /// <summary>
        /// Brings a page and its buttons to the front; the first time, reads the page's values
        /// and, with ClickDefaultBtn, runs its default button. An unknown page opens page 0.
        /// </summary>
        private void showPage(int index)
        {
            if (index < 0 || index >= buttonPanelMaps.Count)
            {
                index = 0;
            }
            ButtonPanelMap map = buttonPanelMaps[index];
            foreach (ButtonPanelMap m in buttonPanelMaps)
            {
                m.TabButton.BackColor = m == map ? Color.White : Color.Transparent;
            }
            map.TabButton.Focus();
            map.ControlPanel.BringToFront();
            map.ButtonsPanel.BringToFront();
            this.AcceptButton = map.DefaultButton;
            if (!map.Loaded)
            {
                map.Loaded = true;
                loadPage(map);
                if (map.ClickDefaultBtn && map.DefaultButton != null)
                {
                    InvokeOnClick(map.DefaultButton, EventArgs.Empty);
                }
            }
        }

        private void loadPage(ButtonPanelMap map)
        {
            if (map.ControlPanel == pnlGeneral)
            {
                loadGeneral();
            }
            else if (map.ControlPanel == pnlLayout)
            {
                loadLayout();
            }
            else if (map.ControlPanel == pnlAccount)
            {
                loadData();
            }
            else if (map.ControlPanel == pnlLog)
            {
                chbEventLog.Checked = MainForm.Conf.IsEnableLog;
            }
        }

        /// <summary>
        /// The general page from MainForm.Conf and Program.Conf. The live-view boxes act at once
        /// when changed, so their handlers are off while the saved values are shown.
        /// </summary>
        private void loadGeneral()
        {
            txtMediaDirectory.Text = MainForm.Conf.MediaDirectory;
            numDays.Value = Math.Max(numDays.Minimum, Math.Min(numDays.Maximum, MainForm.Conf.DeleteFilesOlderThanDays));
            ckbPowerOffMonitor.Checked = MainForm.Conf.EnableAutoTurnOffMonitor;
            dropMonitorTimeout.Value = Math.Max(dropMonitorTimeout.Minimum, Math.Min(dropMonitorTimeout.Maximum, MainForm.Conf.MonitorTurnedOffInMins));
            cbAutoRun.Checked = Program.Conf.AutoRun;
            cbEnablemin.Checked = Program.Conf.Enablemin;
            cbServiceRun.Checked = Program.Conf.ServiceRun;
            ckbAutoUpdate.Checked = Program.Conf.AutoUpdate;
            cbEncodeHWAccel.Checked = Program.Conf.HWAccelEncode;
            cbquit.Checked = Program.Conf.Quitwithpassword;
            cbEnableRebootCamera.Checked = Program.Conf.EnableRebootCamera;
            cbCheckNetwork.Checked = Program.Conf.CheckCameraNetwork;
            cbWebrtc.CheckedChanged -= cbWebrtc_CheckedChanged;
            cbCall.CheckedChanged -= cbCall_CheckedChanged;
            cbRemote.CheckedChanged -= cbRemote_CheckedChanged;
            cbWebrtc.Checked = Program.Conf.EnableLive;
            cbCall.Checked = Program.Conf.EnableCall;
            cbRemote.Checked = Program.Conf.EnableRemoteCameraControl;
            cbWebrtc.CheckedChanged += cbWebrtc_CheckedChanged;
            cbCall.CheckedChanged += cbCall_CheckedChanged;
            cbRemote.CheckedChanged += cbRemote_CheckedChanged;
        }

        /// <summary>Checks the layout in use (a rows x columns grid or the optimised layout) without applying it again.</summary>
        private void loadLayout()
        {
            string grid = MainForm.Conf.LayoutMode_rows + "," + MainForm.Conf.LayoutMode_cols;
            bool isGrid = (EnumLayout)MainForm.Conf.LayoutMode == EnumLayout.UserDefined || (EnumLayout)MainForm.Conf.LayoutMode == EnumLayout.LayoutCustomCam;
            foreach (RadioButton radio in pnlLayout.Controls.OfType<RadioButton>())
            {
                radio.CheckedChanged -= radLayout_CheckedChanged;
                radio.Checked = radio.Tag is EnumLayout ? (int)(EnumLayout)radio.Tag == MainForm.Conf.LayoutMode : isGrid && (radio.Tag as string) == grid;
                radio.CheckedChanged += radLayout_CheckedChanged;
            }
        }

        /// <summary>
        /// Shows only the given buttons in the button row of the page that holds panel; the first
        /// of them answers Enter.
        /// </summary>
        private void showButtons(Panel panel, List<Button> buttons)
        {
            ButtonPanelMap map = buttonPanelMaps.FirstOrDefault(m => m.ControlPanel == panel || m.ControlPanel.Contains(panel));
            if (map == null)
            {
                return;
            }
            foreach (Button button in map.ButtonsPanel.Controls.OfType<Button>())
            {
                button.Visible = buttons.Contains(button);
            }
            this.AcceptButton = buttons.FirstOrDefault();
        }

        /// <summary>Windows 8 (NT 6.2) or newer; false on any other system.</summary>
        private bool IsWindows8OrNewer()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT
                && (os.Version.Major > Program.VISTAMAJORVERSION || (os.Version.Major == Program.VISTAMAJORVERSION && os.Version.Minor >= Program.WIN8MINORVERSION));
        }

        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.tabGeneral = new SecCamSystem.Controls.ControlTabLabel();
            this.tabLayout = new SecCamSystem.Controls.ControlTabLabel();
            this.tabPassword = new SecCamSystem.Controls.ControlTabLabel();
            this.tabAccount = new SecCamSystem.Controls.ControlTabLabel();
            this.tabLog = new SecCamSystem.Controls.ControlTabLabel();
            this.tabSupport = new SecCamSystem.Controls.ControlTabLabel();
            this.tabAbout = new SecCamSystem.Controls.ControlTabLabel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlGeneralButtons = new System.Windows.Forms.Panel();
            this.pnlLayoutButtons = new System.Windows.Forms.Panel();
            this.pnlPasswordButtons = new System.Windows.Forms.Panel();
            this.pnlAccountButtons = new System.Windows.Forms.Panel();
            this.pnlLogButtons = new System.Windows.Forms.Panel();
            this.pnlSupportButtons = new System.Windows.Forms.Panel();
            this.pnlAboutButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnRemoveLockPassword = new System.Windows.Forms.Button();
            this.btnOkSetLockPsd = new System.Windows.Forms.Button();
            this.btnrefresh = new System.Windows.Forms.Button();
            this.btnCloudSubScribe = new System.Windows.Forms.Button();
            this.btnLocalSubScribe = new System.Windows.Forms.Button();
            this.btnSubScribe = new System.Windows.Forms.Button();
            this.btnReload = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.btnSendEmail = new System.Windows.Forms.Button();
            this.btLocalFile = new System.Windows.Forms.Button();
            this.pnlPages = new System.Windows.Forms.Panel();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.lblMediaDirectory = new System.Windows.Forms.Label();
            this.txtMediaDirectory = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.labelmore = new System.Windows.Forms.Label();
            this.linkMore = new System.Windows.Forms.LinkLabel();
            this.lblDays = new System.Windows.Forms.Label();
            this.numDays = new System.Windows.Forms.NumericUpDown();
            this.lblDaysUnit = new System.Windows.Forms.Label();
            this.cbAutoRun = new System.Windows.Forms.CheckBox();
            this.cbEnablemin = new System.Windows.Forms.CheckBox();
            this.cbServiceRun = new System.Windows.Forms.CheckBox();
            this.ckbAutoUpdate = new System.Windows.Forms.CheckBox();
            this.cbEncodeHWAccel = new System.Windows.Forms.CheckBox();
            this.cbquit = new System.Windows.Forms.CheckBox();
            this.ckbPowerOffMonitor = new System.Windows.Forms.CheckBox();
            this.dropMonitorTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblMinutes = new System.Windows.Forms.Label();
            this.cbWebrtc = new System.Windows.Forms.CheckBox();
            this.cbCall = new System.Windows.Forms.CheckBox();
            this.cbRemote = new System.Windows.Forms.CheckBox();
            this.cbEnableRebootCamera = new System.Windows.Forms.CheckBox();
            this.cbCheckNetwork = new System.Windows.Forms.CheckBox();
            this.llResetBundledPreConfigured = new System.Windows.Forms.LinkLabel();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.lblLayout = new System.Windows.Forms.Label();
            this.radLayoutOptimised = new System.Windows.Forms.RadioButton();
            this.radLayout1x1 = new System.Windows.Forms.RadioButton();
            this.radLayout2x2 = new System.Windows.Forms.RadioButton();
            this.radLayout3x3 = new System.Windows.Forms.RadioButton();
            this.radLayout4x4 = new System.Windows.Forms.RadioButton();
            this.pnlPassword = new System.Windows.Forms.Panel();
            this.radSelneTor = new System.Windows.Forms.RadioButton();
            this.radLockscreen = new System.Windows.Forms.RadioButton();
            this.radEncrypt = new System.Windows.Forms.RadioButton();
            this.pnlPasswordArea = new System.Windows.Forms.Panel();
            this.pnlChangePassword = new System.Windows.Forms.Panel();
            this.lblCurrentPswd = new System.Windows.Forms.Label();
            this.txtCurrentPswd = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.txtnewpassword = new System.Windows.Forms.TextBox();
            this.lblConfirmPassword = new System.Windows.Forms.Label();
            this.txtconfirmPassword = new System.Windows.Forms.TextBox();
            this.pnlSetLockscreenPsd = new System.Windows.Forms.Panel();
            this.lblSetLockPsd = new System.Windows.Forms.Label();
            this.txtsetLockpsd = new System.Windows.Forms.TextBox();
            this.lblSetLockConfirm = new System.Windows.Forms.Label();
            this.txtsetlockconifrmpsd = new System.Windows.Forms.TextBox();
            this.pnlEncrypt = new System.Windows.Forms.Panel();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.pnlAccount = new System.Windows.Forms.Panel();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lbValueUsername = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lbValueEmail = new System.Windows.Forms.Label();
            this.lblUserType = new System.Windows.Forms.Label();
            this.lbValueUserType = new System.Windows.Forms.Label();
            this.lblService = new System.Windows.Forms.Label();
            this.lbservice = new System.Windows.Forms.Label();
            this.lkmore = new System.Windows.Forms.LinkLabel();
            this.lkApp = new System.Windows.Forms.LinkLabel();
            this.lbtime = new System.Windows.Forms.Label();
            this.lblCash = new System.Windows.Forms.Label();
            this.lbValueCash = new System.Windows.Forms.Label();
            this.lblLicenses = new System.Windows.Forms.Label();
            this.lbValueTotalLicenses = new System.Windows.Forms.Label();
            this.lblUsedLicenses = new System.Windows.Forms.Label();
            this.lbValueUsedLicenses = new System.Windows.Forms.Label();
            this.lblResolution = new System.Windows.Forms.Label();
            this.lblValueResolution = new System.Windows.Forms.Label();
            this.lblRetention = new System.Windows.Forms.Label();
            this.lblValueRetention = new System.Windows.Forms.Label();
            this.lbExpiratedate = new System.Windows.Forms.Label();
            this.lblValueExpirationDate = new System.Windows.Forms.Label();
            this.lkCamera = new System.Windows.Forms.LinkLabel();
            this.pnlLog = new System.Windows.Forms.Panel();
            this.chbEventLog = new System.Windows.Forms.CheckBox();
            this.tabEventLog = new System.Windows.Forms.TabControl();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.txtInfoLog = new System.Windows.Forms.TextBox();
            this.tabPageError = new System.Windows.Forms.TabPage();
            this.txtErrorLog = new System.Windows.Forms.TextBox();
            this.pnlSupport = new System.Windows.Forms.Panel();
            this.lblSupport = new System.Windows.Forms.Label();
            this.linklbComment = new System.Windows.Forms.LinkLabel();
            this.lklbSupport = new System.Windows.Forms.LinkLabel();
            this.lklbSource = new System.Windows.Forms.LinkLabel();
            this.lklbScreenrecording = new System.Windows.Forms.LinkLabel();
            this.lklbYoutube = new System.Windows.Forms.LinkLabel();
            this.linkService = new System.Windows.Forms.LinkLabel();
            this.lbServiceIntroduce = new System.Windows.Forms.Label();
            this.lbIntroduction = new System.Windows.Forms.Label();
            this.btvideo = new System.Windows.Forms.Button();
            this.imBtVideo = new SecCamSystem.Controls.ImageButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlAbout = new System.Windows.Forms.Panel();
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lklbSelneTor = new System.Windows.Forms.LinkLabel();
            this.linklbSelneTor = new System.Windows.Forms.LinkLabel();
            this.linklbTalroro = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropMonitorTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlTabs.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlPages.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            this.pnlLayout.SuspendLayout();
            this.pnlPassword.SuspendLayout();
            this.pnlPasswordArea.SuspendLayout();
            this.pnlAccount.SuspendLayout();
            this.pnlLog.SuspendLayout();
            this.tabEventLog.SuspendLayout();
            this.pnlSupport.SuspendLayout();
            this.pnlAbout.SuspendLayout();
            this.SuspendLayout();
            //
            // timer
            //
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            //
            // pnlTabs
            //
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(240)))), ((int)(((byte)(246)))));
            this.pnlTabs.Controls.Add(this.tabGeneral);
            this.pnlTabs.Controls.Add(this.tabLayout);
            this.pnlTabs.Controls.Add(this.tabPassword);
            this.pnlTabs.Controls.Add(this.tabAccount);
            this.pnlTabs.Controls.Add(this.tabLog);
            this.pnlTabs.Controls.Add(this.tabSupport);
            this.pnlTabs.Controls.Add(this.tabAbout);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(150, 508);
            this.pnlTabs.TabIndex = 0;
            //
            // tabGeneral
            //
            this.tabGeneral.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabGeneral.Content = "General";
            this.tabGeneral.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabGeneral.Location = new System.Drawing.Point(0, 12);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(150, 34);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabGeneral.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabLayout
            //
            this.tabLayout.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabLayout.Content = "Layout";
            this.tabLayout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabLayout.Location = new System.Drawing.Point(0, 50);
            this.tabLayout.Name = "tabLayout";
            this.tabLayout.Size = new System.Drawing.Size(150, 34);
            this.tabLayout.TabIndex = 1;
            this.tabLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabLayout.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabPassword
            //
            this.tabPassword.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabPassword.Content = "Passwords";
            this.tabPassword.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabPassword.Location = new System.Drawing.Point(0, 88);
            this.tabPassword.Name = "tabPassword";
            this.tabPassword.Size = new System.Drawing.Size(150, 34);
            this.tabPassword.TabIndex = 2;
            this.tabPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabPassword.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabAccount
            //
            this.tabAccount.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabAccount.Content = "Account";
            this.tabAccount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabAccount.Location = new System.Drawing.Point(0, 126);
            this.tabAccount.Name = "tabAccount";
            this.tabAccount.Size = new System.Drawing.Size(150, 34);
            this.tabAccount.TabIndex = 3;
            this.tabAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabAccount.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabLog
            //
            this.tabLog.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabLog.Content = "Event log";
            this.tabLog.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabLog.Location = new System.Drawing.Point(0, 164);
            this.tabLog.Name = "tabLog";
            this.tabLog.Size = new System.Drawing.Size(150, 34);
            this.tabLog.TabIndex = 4;
            this.tabLog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabLog.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabSupport
            //
            this.tabSupport.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabSupport.Content = "Support";
            this.tabSupport.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabSupport.Location = new System.Drawing.Point(0, 202);
            this.tabSupport.Name = "tabSupport";
            this.tabSupport.Size = new System.Drawing.Size(150, 34);
            this.tabSupport.TabIndex = 5;
            this.tabSupport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabSupport.Click += new System.EventHandler(this.tabButton_Click);
            //
            // tabAbout
            //
            this.tabAbout.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.tabAbout.Content = "About";
            this.tabAbout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabAbout.Location = new System.Drawing.Point(0, 240);
            this.tabAbout.Name = "tabAbout";
            this.tabAbout.Size = new System.Drawing.Size(150, 34);
            this.tabAbout.TabIndex = 6;
            this.tabAbout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tabAbout.Click += new System.EventHandler(this.tabButton_Click);
            //
            // pnlButtons: one row of buttons a page, the page's in front
            //
            this.pnlButtons.Controls.Add(this.pnlGeneralButtons);
            this.pnlButtons.Controls.Add(this.pnlLayoutButtons);
            this.pnlButtons.Controls.Add(this.pnlPasswordButtons);
            this.pnlButtons.Controls.Add(this.pnlAccountButtons);
            this.pnlButtons.Controls.Add(this.pnlLogButtons);
            this.pnlButtons.Controls.Add(this.pnlSupportButtons);
            this.pnlButtons.Controls.Add(this.pnlAboutButtons);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(606, 48);
            this.pnlButtons.TabIndex = 2;
            this.pnlGeneralButtons.Controls.Add(this.btnSave);
            this.pnlGeneralButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGeneralButtons.Name = "pnlGeneralButtons";
            this.pnlLayoutButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLayoutButtons.Name = "pnlLayoutButtons";
            this.pnlPasswordButtons.Controls.Add(this.btnChange);
            this.pnlPasswordButtons.Controls.Add(this.btnRemoveLockPassword);
            this.pnlPasswordButtons.Controls.Add(this.btnOkSetLockPsd);
            this.pnlPasswordButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPasswordButtons.Name = "pnlPasswordButtons";
            this.pnlAccountButtons.Controls.Add(this.btnrefresh);
            this.pnlAccountButtons.Controls.Add(this.btnCloudSubScribe);
            this.pnlAccountButtons.Controls.Add(this.btnLocalSubScribe);
            this.pnlAccountButtons.Controls.Add(this.btnSubScribe);
            this.pnlAccountButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAccountButtons.Name = "pnlAccountButtons";
            this.pnlLogButtons.Controls.Add(this.btnReload);
            this.pnlLogButtons.Controls.Add(this.btnCopy);
            this.pnlLogButtons.Controls.Add(this.btnClearLog);
            this.pnlLogButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLogButtons.Name = "pnlLogButtons";
            this.pnlSupportButtons.Controls.Add(this.btnSendEmail);
            this.pnlSupportButtons.Controls.Add(this.btLocalFile);
            this.pnlSupportButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSupportButtons.Name = "pnlSupportButtons";
            this.pnlAboutButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAboutButtons.Name = "pnlAboutButtons";
            //
            // btnSave
            //
            this.btnSave.Location = new System.Drawing.Point(496, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 28);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.buttonSaveDirectory_Click);
            //
            // btnChange
            //
            this.btnChange.Location = new System.Drawing.Point(496, 10);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(96, 28);
            this.btnChange.TabIndex = 0;
            this.btnChange.Text = "Change";
            this.btnChange.Click += new System.EventHandler(this.buttonChangePassword_Click);
            //
            // btnRemoveLockPassword
            //
            this.btnRemoveLockPassword.Location = new System.Drawing.Point(334, 10);
            this.btnRemoveLockPassword.Name = "btnRemoveLockPassword";
            this.btnRemoveLockPassword.Size = new System.Drawing.Size(156, 28);
            this.btnRemoveLockPassword.TabIndex = 1;
            this.btnRemoveLockPassword.Text = "Remove lock password";
            this.btnRemoveLockPassword.Click += new System.EventHandler(this.btnRemoveLockPassword_Click);
            //
            // btnOkSetLockPsd
            //
            this.btnOkSetLockPsd.Location = new System.Drawing.Point(496, 10);
            this.btnOkSetLockPsd.Name = "btnOkSetLockPsd";
            this.btnOkSetLockPsd.Size = new System.Drawing.Size(96, 28);
            this.btnOkSetLockPsd.TabIndex = 2;
            this.btnOkSetLockPsd.Text = "OK";
            this.btnOkSetLockPsd.Visible = false;
            this.btnOkSetLockPsd.Click += new System.EventHandler(this.btnOkSetLockPsd_Click);
            //
            // btnrefresh
            //
            this.btnrefresh.Location = new System.Drawing.Point(496, 10);
            this.btnrefresh.Name = "btnrefresh";
            this.btnrefresh.Size = new System.Drawing.Size(96, 28);
            this.btnrefresh.TabIndex = 0;
            this.btnrefresh.Text = "Refresh";
            this.btnrefresh.Click += new System.EventHandler(this.btnrefresh_Click);
            //
            // btnCloudSubScribe
            //
            this.btnCloudSubScribe.Location = new System.Drawing.Point(12, 10);
            this.btnCloudSubScribe.Name = "btnCloudSubScribe";
            this.btnCloudSubScribe.Size = new System.Drawing.Size(150, 28);
            this.btnCloudSubScribe.TabIndex = 1;
            this.btnCloudSubScribe.Text = "Cloud recording plans";
            this.btnCloudSubScribe.Click += new System.EventHandler(this.btnCloudSubScribe_Click);
            //
            // btnLocalSubScribe
            //
            this.btnLocalSubScribe.Location = new System.Drawing.Point(168, 10);
            this.btnLocalSubScribe.Name = "btnLocalSubScribe";
            this.btnLocalSubScribe.Size = new System.Drawing.Size(150, 28);
            this.btnLocalSubScribe.TabIndex = 2;
            this.btnLocalSubScribe.Text = "Local recording plans";
            this.btnLocalSubScribe.Click += new System.EventHandler(this.btnLocalSubScribe_Click);
            //
            // btnSubScribe
            //
            this.btnSubScribe.Location = new System.Drawing.Point(324, 10);
            this.btnSubScribe.Name = "btnSubScribe";
            this.btnSubScribe.Size = new System.Drawing.Size(166, 28);
            this.btnSubScribe.TabIndex = 3;
            this.btnSubScribe.Text = "Manage subscription";
            this.btnSubScribe.Click += new System.EventHandler(this.btnSubScribe_Click);
            //
            // btnReload
            //
            this.btnReload.Location = new System.Drawing.Point(292, 10);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(96, 28);
            this.btnReload.TabIndex = 0;
            this.btnReload.Text = "Reload";
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            //
            // btnCopy
            //
            this.btnCopy.Location = new System.Drawing.Point(394, 10);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(96, 28);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            //
            // btnClearLog
            //
            this.btnClearLog.Location = new System.Drawing.Point(496, 10);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(96, 28);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = "Clear";
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            //
            // btnSendEmail
            //
            this.btnSendEmail.Location = new System.Drawing.Point(442, 10);
            this.btnSendEmail.Name = "btnSendEmail";
            this.btnSendEmail.Size = new System.Drawing.Size(150, 28);
            this.btnSendEmail.TabIndex = 0;
            this.btnSendEmail.Text = "Send log to support";
            this.btnSendEmail.Click += new System.EventHandler(this.btnSendEmail_Click);
            //
            // btLocalFile
            //
            this.btLocalFile.Location = new System.Drawing.Point(286, 10);
            this.btLocalFile.Name = "btLocalFile";
            this.btLocalFile.Size = new System.Drawing.Size(150, 28);
            this.btLocalFile.TabIndex = 1;
            this.btLocalFile.Text = "Open log folder";
            this.btLocalFile.Click += new System.EventHandler(this.btLocalFile_Click);
            //
            // pnlPages: one page in front
            //
            this.pnlPages.Controls.Add(this.pnlGeneral);
            this.pnlPages.Controls.Add(this.pnlLayout);
            this.pnlPages.Controls.Add(this.pnlPassword);
            this.pnlPages.Controls.Add(this.pnlAccount);
            this.pnlPages.Controls.Add(this.pnlLog);
            this.pnlPages.Controls.Add(this.pnlSupport);
            this.pnlPages.Controls.Add(this.pnlAbout);
            this.pnlPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPages.Name = "pnlPages";
            this.pnlPages.TabIndex = 1;
            //
            // pnlGeneral
            //
            this.pnlGeneral.BackColor = System.Drawing.Color.White;
            this.pnlGeneral.Controls.Add(this.lblMediaDirectory);
            this.pnlGeneral.Controls.Add(this.txtMediaDirectory);
            this.pnlGeneral.Controls.Add(this.label18);
            this.pnlGeneral.Controls.Add(this.labelmore);
            this.pnlGeneral.Controls.Add(this.linkMore);
            this.pnlGeneral.Controls.Add(this.lblDays);
            this.pnlGeneral.Controls.Add(this.numDays);
            this.pnlGeneral.Controls.Add(this.lblDaysUnit);
            this.pnlGeneral.Controls.Add(this.cbAutoRun);
            this.pnlGeneral.Controls.Add(this.cbEnablemin);
            this.pnlGeneral.Controls.Add(this.cbServiceRun);
            this.pnlGeneral.Controls.Add(this.ckbAutoUpdate);
            this.pnlGeneral.Controls.Add(this.cbEncodeHWAccel);
            this.pnlGeneral.Controls.Add(this.cbquit);
            this.pnlGeneral.Controls.Add(this.ckbPowerOffMonitor);
            this.pnlGeneral.Controls.Add(this.dropMonitorTimeout);
            this.pnlGeneral.Controls.Add(this.lblMinutes);
            this.pnlGeneral.Controls.Add(this.cbWebrtc);
            this.pnlGeneral.Controls.Add(this.cbCall);
            this.pnlGeneral.Controls.Add(this.cbRemote);
            this.pnlGeneral.Controls.Add(this.cbEnableRebootCamera);
            this.pnlGeneral.Controls.Add(this.cbCheckNetwork);
            this.pnlGeneral.Controls.Add(this.llResetBundledPreConfigured);
            this.pnlGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.TabIndex = 0;
            this.lblMediaDirectory.AutoSize = true;
            this.lblMediaDirectory.Location = new System.Drawing.Point(16, 19);
            this.lblMediaDirectory.Name = "lblMediaDirectory";
            this.lblMediaDirectory.Text = "Local storage folder:";
            this.txtMediaDirectory.Location = new System.Drawing.Point(150, 16);
            this.txtMediaDirectory.Name = "txtMediaDirectory";
            this.txtMediaDirectory.Size = new System.Drawing.Size(420, 22);
            this.txtMediaDirectory.TabIndex = 0;
            this.label18.Location = new System.Drawing.Point(16, 44);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(554, 18);
            this.label18.Text = "Recordings are kept in the \"SelneTor Cache\" folder of the local storage folder. ";
            this.labelmore.Location = new System.Drawing.Point(16, 62);
            this.labelmore.Name = "labelmore";
            this.labelmore.Size = new System.Drawing.Size(500, 18);
            this.labelmore.Text = "The oldest are deleted when the drive runs short of space.";
            this.linkMore.AutoSize = true;
            this.linkMore.Location = new System.Drawing.Point(520, 62);
            this.linkMore.Name = "linkMore";
            this.linkMore.TabIndex = 1;
            this.linkMore.TabStop = true;
            this.linkMore.Text = "more...";
            this.linkMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMore_LinkClicked);
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(16, 92);
            this.lblDays.Name = "lblDays";
            this.lblDays.Text = "Delete local recordings older than";
            this.numDays.Location = new System.Drawing.Point(230, 90);
            this.numDays.Maximum = new decimal(new int[] { 3650, 0, 0, 0 });
            this.numDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDays.Name = "numDays";
            this.numDays.Size = new System.Drawing.Size(60, 22);
            this.numDays.TabIndex = 2;
            this.numDays.Value = new decimal(new int[] { 7, 0, 0, 0 });
            this.lblDaysUnit.AutoSize = true;
            this.lblDaysUnit.Location = new System.Drawing.Point(296, 92);
            this.lblDaysUnit.Name = "lblDaysUnit";
            this.lblDaysUnit.Text = "days";
            this.cbAutoRun.AutoSize = true;
            this.cbAutoRun.Location = new System.Drawing.Point(16, 124);
            this.cbAutoRun.Name = "cbAutoRun";
            this.cbAutoRun.TabIndex = 3;
            this.cbAutoRun.Text = "Start when Windows starts";
            this.cbEnablemin.AutoSize = true;
            this.cbEnablemin.Location = new System.Drawing.Point(300, 124);
            this.cbEnablemin.Name = "cbEnablemin";
            this.cbEnablemin.TabIndex = 4;
            this.cbEnablemin.Text = "Start minimized";
            this.cbServiceRun.AutoSize = true;
            this.cbServiceRun.Location = new System.Drawing.Point(16, 150);
            this.cbServiceRun.Name = "cbServiceRun";
            this.cbServiceRun.TabIndex = 5;
            this.cbServiceRun.Text = "Keep recording in the Windows service when closed";
            this.ckbAutoUpdate.AutoSize = true;
            this.ckbAutoUpdate.Location = new System.Drawing.Point(16, 176);
            this.ckbAutoUpdate.Name = "ckbAutoUpdate";
            this.ckbAutoUpdate.TabIndex = 6;
            this.ckbAutoUpdate.Text = "Update automatically";
            this.ckbAutoUpdate.Click += new System.EventHandler(this.ckbAutoUpdate_Click);
            this.cbEncodeHWAccel.AutoSize = true;
            this.cbEncodeHWAccel.Location = new System.Drawing.Point(300, 176);
            this.cbEncodeHWAccel.Name = "cbEncodeHWAccel";
            this.cbEncodeHWAccel.TabIndex = 7;
            this.cbEncodeHWAccel.Text = "Hardware accelerated encoding";
            this.cbquit.AutoSize = true;
            this.cbquit.Location = new System.Drawing.Point(16, 202);
            this.cbquit.Name = "cbquit";
            this.cbquit.TabIndex = 8;
            this.cbquit.Text = "Ask for a password to quit";
            this.cbquit.Click += new System.EventHandler(this.cbquit_Click);
            this.ckbPowerOffMonitor.AutoSize = true;
            this.ckbPowerOffMonitor.Location = new System.Drawing.Point(16, 228);
            this.ckbPowerOffMonitor.Name = "ckbPowerOffMonitor";
            this.ckbPowerOffMonitor.TabIndex = 9;
            this.ckbPowerOffMonitor.Text = "Turn off the monitor when idle for";
            this.dropMonitorTimeout.Location = new System.Drawing.Point(250, 226);
            this.dropMonitorTimeout.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.dropMonitorTimeout.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.dropMonitorTimeout.Name = "dropMonitorTimeout";
            this.dropMonitorTimeout.Size = new System.Drawing.Size(60, 22);
            this.dropMonitorTimeout.TabIndex = 10;
            this.dropMonitorTimeout.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.lblMinutes.AutoSize = true;
            this.lblMinutes.Location = new System.Drawing.Point(316, 228);
            this.lblMinutes.Name = "lblMinutes";
            this.lblMinutes.Text = "minutes";
            this.cbWebrtc.AutoSize = true;
            this.cbWebrtc.Location = new System.Drawing.Point(16, 264);
            this.cbWebrtc.Name = "cbWebrtc";
            this.cbWebrtc.TabIndex = 11;
            this.cbWebrtc.Text = "Live viewing from the apps";
            this.cbWebrtc.CheckedChanged += new System.EventHandler(this.cbWebrtc_CheckedChanged);
            this.cbCall.AutoSize = true;
            this.cbCall.Location = new System.Drawing.Point(300, 264);
            this.cbCall.Name = "cbCall";
            this.cbCall.TabIndex = 12;
            this.cbCall.Text = "Two-way calls";
            this.cbCall.CheckedChanged += new System.EventHandler(this.cbCall_CheckedChanged);
            this.cbRemote.AutoSize = true;
            this.cbRemote.Location = new System.Drawing.Point(16, 290);
            this.cbRemote.Name = "cbRemote";
            this.cbRemote.TabIndex = 13;
            this.cbRemote.Text = "Remote camera control";
            this.cbRemote.CheckedChanged += new System.EventHandler(this.cbRemote_CheckedChanged);
            this.cbEnableRebootCamera.AutoSize = true;
            this.cbEnableRebootCamera.Location = new System.Drawing.Point(300, 290);
            this.cbEnableRebootCamera.Name = "cbEnableRebootCamera";
            this.cbEnableRebootCamera.TabIndex = 14;
            this.cbEnableRebootCamera.Text = "Remote camera reboot";
            this.cbCheckNetwork.AutoSize = true;
            this.cbCheckNetwork.Location = new System.Drawing.Point(16, 316);
            this.cbCheckNetwork.Name = "cbCheckNetwork";
            this.cbCheckNetwork.TabIndex = 15;
            this.cbCheckNetwork.Text = "Check the cameras' network";
            this.llResetBundledPreConfigured.AutoSize = true;
            this.llResetBundledPreConfigured.Location = new System.Drawing.Point(16, 352);
            this.llResetBundledPreConfigured.Name = "llResetBundledPreConfigured";
            this.llResetBundledPreConfigured.TabIndex = 16;
            this.llResetBundledPreConfigured.TabStop = true;
            this.llResetBundledPreConfigured.Text = "Reset the bundled pre-configured cameras";
            this.llResetBundledPreConfigured.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llResetBundledPreConfigured_LinkClicked);
            //
            // pnlLayout
            //
            this.pnlLayout.BackColor = System.Drawing.Color.White;
            this.pnlLayout.Controls.Add(this.lblLayout);
            this.pnlLayout.Controls.Add(this.radLayoutOptimised);
            this.pnlLayout.Controls.Add(this.radLayout1x1);
            this.pnlLayout.Controls.Add(this.radLayout2x2);
            this.pnlLayout.Controls.Add(this.radLayout3x3);
            this.pnlLayout.Controls.Add(this.radLayout4x4);
            this.pnlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLayout.Name = "pnlLayout";
            this.pnlLayout.TabIndex = 1;
            this.lblLayout.AutoSize = true;
            this.lblLayout.Location = new System.Drawing.Point(16, 19);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Text = "Camera layout of the main window:";
            this.radLayoutOptimised.AutoSize = true;
            this.radLayoutOptimised.Location = new System.Drawing.Point(24, 50);
            this.radLayoutOptimised.Name = "radLayoutOptimised";
            this.radLayoutOptimised.TabIndex = 0;
            this.radLayoutOptimised.Tag = TALRORO.Common.Enums.EnumLayout.Optimised;
            this.radLayoutOptimised.Text = "Fit all cameras";
            this.radLayoutOptimised.CheckedChanged += new System.EventHandler(this.radLayout_CheckedChanged);
            this.radLayout1x1.AutoSize = true;
            this.radLayout1x1.Location = new System.Drawing.Point(24, 78);
            this.radLayout1x1.Name = "radLayout1x1";
            this.radLayout1x1.TabIndex = 1;
            this.radLayout1x1.Tag = "1,1";
            this.radLayout1x1.Text = "1 x 1";
            this.radLayout1x1.CheckedChanged += new System.EventHandler(this.radLayout_CheckedChanged);
            this.radLayout2x2.AutoSize = true;
            this.radLayout2x2.Location = new System.Drawing.Point(24, 106);
            this.radLayout2x2.Name = "radLayout2x2";
            this.radLayout2x2.TabIndex = 2;
            this.radLayout2x2.Tag = "2,2";
            this.radLayout2x2.Text = "2 x 2";
            this.radLayout2x2.CheckedChanged += new System.EventHandler(this.radLayout_CheckedChanged);
            this.radLayout3x3.AutoSize = true;
            this.radLayout3x3.Location = new System.Drawing.Point(24, 134);
            this.radLayout3x3.Name = "radLayout3x3";
            this.radLayout3x3.TabIndex = 3;
            this.radLayout3x3.Tag = "3,3";
            this.radLayout3x3.Text = "3 x 3";
            this.radLayout3x3.CheckedChanged += new System.EventHandler(this.radLayout_CheckedChanged);
            this.radLayout4x4.AutoSize = true;
            this.radLayout4x4.Location = new System.Drawing.Point(24, 162);
            this.radLayout4x4.Name = "radLayout4x4";
            this.radLayout4x4.TabIndex = 4;
            this.radLayout4x4.Tag = "4,4";
            this.radLayout4x4.Text = "4 x 4";
            this.radLayout4x4.CheckedChanged += new System.EventHandler(this.radLayout_CheckedChanged);
            //
            // pnlPassword: the kind of password on top, below it changing a password, setting
            // the first lock password (pnlSetLockscreenPsd) or the encryption page
            //
            this.pnlPassword.BackColor = System.Drawing.Color.White;
            this.pnlPassword.Controls.Add(this.radSelneTor);
            this.pnlPassword.Controls.Add(this.radLockscreen);
            this.pnlPassword.Controls.Add(this.radEncrypt);
            this.pnlPassword.Controls.Add(this.pnlPasswordArea);
            this.pnlPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPassword.Name = "pnlPassword";
            this.pnlPassword.TabIndex = 2;
            this.radSelneTor.AutoSize = true;
            this.radSelneTor.Checked = true;
            this.radSelneTor.Location = new System.Drawing.Point(16, 16);
            this.radSelneTor.Name = "radSelneTor";
            this.radSelneTor.TabIndex = 0;
            this.radSelneTor.TabStop = true;
            this.radSelneTor.Text = "Account password";
            this.radSelneTor.CheckedChanged += new System.EventHandler(this.radpassword_CheckedChanged);
            this.radLockscreen.AutoSize = true;
            this.radLockscreen.Location = new System.Drawing.Point(180, 16);
            this.radLockscreen.Name = "radLockscreen";
            this.radLockscreen.TabIndex = 1;
            this.radLockscreen.Text = "Lock screen password";
            this.radLockscreen.CheckedChanged += new System.EventHandler(this.radpassword_CheckedChanged);
            this.radEncrypt.AutoSize = true;
            this.radEncrypt.Location = new System.Drawing.Point(370, 16);
            this.radEncrypt.Name = "radEncrypt";
            this.radEncrypt.TabIndex = 2;
            this.radEncrypt.Text = "Encryption password";
            this.radEncrypt.CheckedChanged += new System.EventHandler(this.radpassword_CheckedChanged);
            this.pnlPasswordArea.Controls.Add(this.pnlChangePassword);
            this.pnlPasswordArea.Controls.Add(this.pnlSetLockscreenPsd);
            this.pnlPasswordArea.Controls.Add(this.pnlEncrypt);
            this.pnlPasswordArea.Location = new System.Drawing.Point(0, 48);
            this.pnlPasswordArea.Name = "pnlPasswordArea";
            this.pnlPasswordArea.Size = new System.Drawing.Size(600, 360);
            this.pnlPasswordArea.TabIndex = 3;
            this.pnlChangePassword.BackColor = System.Drawing.Color.White;
            this.pnlChangePassword.Controls.Add(this.lblCurrentPswd);
            this.pnlChangePassword.Controls.Add(this.txtCurrentPswd);
            this.pnlChangePassword.Controls.Add(this.lblNewPassword);
            this.pnlChangePassword.Controls.Add(this.txtnewpassword);
            this.pnlChangePassword.Controls.Add(this.lblConfirmPassword);
            this.pnlChangePassword.Controls.Add(this.txtconfirmPassword);
            this.pnlChangePassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChangePassword.Name = "pnlChangePassword";
            this.pnlChangePassword.TabIndex = 0;
            this.lblCurrentPswd.AutoSize = true;
            this.lblCurrentPswd.Location = new System.Drawing.Point(16, 19);
            this.lblCurrentPswd.Name = "lblCurrentPswd";
            this.lblCurrentPswd.Text = "Current password:";
            this.txtCurrentPswd.Location = new System.Drawing.Point(170, 16);
            this.txtCurrentPswd.Name = "txtCurrentPswd";
            this.txtCurrentPswd.Size = new System.Drawing.Size(240, 22);
            this.txtCurrentPswd.TabIndex = 0;
            this.txtCurrentPswd.UseSystemPasswordChar = true;
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Location = new System.Drawing.Point(16, 51);
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Text = "New password:";
            this.txtnewpassword.Location = new System.Drawing.Point(170, 48);
            this.txtnewpassword.Name = "txtnewpassword";
            this.txtnewpassword.Size = new System.Drawing.Size(240, 22);
            this.txtnewpassword.TabIndex = 1;
            this.txtnewpassword.UseSystemPasswordChar = true;
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Location = new System.Drawing.Point(16, 83);
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Text = "Confirm new password:";
            this.txtconfirmPassword.Location = new System.Drawing.Point(170, 80);
            this.txtconfirmPassword.Name = "txtconfirmPassword";
            this.txtconfirmPassword.Size = new System.Drawing.Size(240, 22);
            this.txtconfirmPassword.TabIndex = 2;
            this.txtconfirmPassword.UseSystemPasswordChar = true;
            this.pnlSetLockscreenPsd.BackColor = System.Drawing.Color.White;
            this.pnlSetLockscreenPsd.Controls.Add(this.lblSetLockPsd);
            this.pnlSetLockscreenPsd.Controls.Add(this.txtsetLockpsd);
            this.pnlSetLockscreenPsd.Controls.Add(this.lblSetLockConfirm);
            this.pnlSetLockscreenPsd.Controls.Add(this.txtsetlockconifrmpsd);
            this.pnlSetLockscreenPsd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSetLockscreenPsd.Name = "pnlSetLockscreenPsd";
            this.pnlSetLockscreenPsd.TabIndex = 1;
            this.lblSetLockPsd.AutoSize = true;
            this.lblSetLockPsd.Location = new System.Drawing.Point(16, 19);
            this.lblSetLockPsd.Name = "lblSetLockPsd";
            this.lblSetLockPsd.Text = "Lock screen password:";
            this.txtsetLockpsd.Location = new System.Drawing.Point(170, 16);
            this.txtsetLockpsd.Name = "txtsetLockpsd";
            this.txtsetLockpsd.Size = new System.Drawing.Size(240, 22);
            this.txtsetLockpsd.TabIndex = 0;
            this.txtsetLockpsd.UseSystemPasswordChar = true;
            this.lblSetLockConfirm.AutoSize = true;
            this.lblSetLockConfirm.Location = new System.Drawing.Point(16, 51);
            this.lblSetLockConfirm.Name = "lblSetLockConfirm";
            this.lblSetLockConfirm.Text = "Confirm password:";
            this.txtsetlockconifrmpsd.Location = new System.Drawing.Point(170, 48);
            this.txtsetlockconifrmpsd.Name = "txtsetlockconifrmpsd";
            this.txtsetlockconifrmpsd.Size = new System.Drawing.Size(240, 22);
            this.txtsetlockconifrmpsd.TabIndex = 1;
            this.txtsetlockconifrmpsd.UseSystemPasswordChar = true;
            this.pnlEncrypt.Controls.Add(this.webBrowser1);
            this.pnlEncrypt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlEncrypt.Name = "pnlEncrypt";
            this.pnlEncrypt.TabIndex = 2;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            //
            // pnlAccount
            //
            this.pnlAccount.BackColor = System.Drawing.Color.White;
            this.pnlAccount.Controls.Add(this.lblUsername);
            this.pnlAccount.Controls.Add(this.lbValueUsername);
            this.pnlAccount.Controls.Add(this.lblEmail);
            this.pnlAccount.Controls.Add(this.lbValueEmail);
            this.pnlAccount.Controls.Add(this.lblUserType);
            this.pnlAccount.Controls.Add(this.lbValueUserType);
            this.pnlAccount.Controls.Add(this.lblService);
            this.pnlAccount.Controls.Add(this.lbservice);
            this.pnlAccount.Controls.Add(this.lkmore);
            this.pnlAccount.Controls.Add(this.lkApp);
            this.pnlAccount.Controls.Add(this.lbtime);
            this.pnlAccount.Controls.Add(this.lblCash);
            this.pnlAccount.Controls.Add(this.lbValueCash);
            this.pnlAccount.Controls.Add(this.lblLicenses);
            this.pnlAccount.Controls.Add(this.lbValueTotalLicenses);
            this.pnlAccount.Controls.Add(this.lblUsedLicenses);
            this.pnlAccount.Controls.Add(this.lbValueUsedLicenses);
            this.pnlAccount.Controls.Add(this.lblResolution);
            this.pnlAccount.Controls.Add(this.lblValueResolution);
            this.pnlAccount.Controls.Add(this.lblRetention);
            this.pnlAccount.Controls.Add(this.lblValueRetention);
            this.pnlAccount.Controls.Add(this.lbExpiratedate);
            this.pnlAccount.Controls.Add(this.lblValueExpirationDate);
            this.pnlAccount.Controls.Add(this.lkCamera);
            this.pnlAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAccount.Name = "pnlAccount";
            this.pnlAccount.TabIndex = 3;
            this.lblUsername.Location = new System.Drawing.Point(16, 16);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(150, 20);
            this.lblUsername.Text = "Username:";
            this.lbValueUsername.Location = new System.Drawing.Point(170, 16);
            this.lbValueUsername.Name = "lbValueUsername";
            this.lbValueUsername.Size = new System.Drawing.Size(400, 20);
            this.lblEmail.Location = new System.Drawing.Point(16, 42);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(150, 20);
            this.lblEmail.Text = "Email:";
            this.lbValueEmail.Location = new System.Drawing.Point(170, 42);
            this.lbValueEmail.Name = "lbValueEmail";
            this.lbValueEmail.Size = new System.Drawing.Size(400, 20);
            this.lblUserType.Location = new System.Drawing.Point(16, 68);
            this.lblUserType.Name = "lblUserType";
            this.lblUserType.Size = new System.Drawing.Size(150, 20);
            this.lblUserType.Text = "Account type:";
            this.lbValueUserType.Location = new System.Drawing.Point(170, 68);
            this.lbValueUserType.Name = "lbValueUserType";
            this.lbValueUserType.Size = new System.Drawing.Size(400, 20);
            this.lblService.Location = new System.Drawing.Point(16, 94);
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(150, 20);
            this.lblService.Text = "Service:";
            this.lbservice.Location = new System.Drawing.Point(170, 94);
            this.lbservice.Name = "lbservice";
            this.lbservice.Size = new System.Drawing.Size(400, 20);
            this.lbservice.Visible = false;
            this.lkmore.Location = new System.Drawing.Point(170, 94);
            this.lkmore.Name = "lkmore";
            this.lkmore.Size = new System.Drawing.Size(400, 20);
            this.lkmore.TabIndex = 0;
            this.lkmore.TabStop = true;
            this.lkmore.Visible = false;
            this.lkmore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkmore_LinkClicked);
            this.lkApp.Location = new System.Drawing.Point(186, 116);
            this.lkApp.Name = "lkApp";
            this.lkApp.Size = new System.Drawing.Size(384, 20);
            this.lkApp.TabIndex = 1;
            this.lkApp.Text = "Live viewing and playback in the apps";
            this.lkApp.Visible = false;
            this.lkApp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkApp_LinkClicked);
            this.lbtime.Location = new System.Drawing.Point(186, 138);
            this.lbtime.Name = "lbtime";
            this.lbtime.Size = new System.Drawing.Size(384, 20);
            this.lbtime.Visible = false;
            this.lblCash.Location = new System.Drawing.Point(16, 166);
            this.lblCash.Name = "lblCash";
            this.lblCash.Size = new System.Drawing.Size(150, 20);
            this.lblCash.Text = "Cash balance:";
            this.lbValueCash.Location = new System.Drawing.Point(170, 166);
            this.lbValueCash.Name = "lbValueCash";
            this.lbValueCash.Size = new System.Drawing.Size(400, 20);
            this.lblLicenses.Location = new System.Drawing.Point(16, 192);
            this.lblLicenses.Name = "lblLicenses";
            this.lblLicenses.Size = new System.Drawing.Size(150, 20);
            this.lblLicenses.Text = "Camera licenses:";
            this.lbValueTotalLicenses.Location = new System.Drawing.Point(170, 192);
            this.lbValueTotalLicenses.Name = "lbValueTotalLicenses";
            this.lbValueTotalLicenses.Size = new System.Drawing.Size(400, 20);
            this.lblUsedLicenses.Location = new System.Drawing.Point(16, 218);
            this.lblUsedLicenses.Name = "lblUsedLicenses";
            this.lblUsedLicenses.Size = new System.Drawing.Size(150, 20);
            this.lblUsedLicenses.Text = "Licenses in use:";
            this.lbValueUsedLicenses.Location = new System.Drawing.Point(170, 218);
            this.lbValueUsedLicenses.Name = "lbValueUsedLicenses";
            this.lbValueUsedLicenses.Size = new System.Drawing.Size(400, 20);
            this.lblResolution.Location = new System.Drawing.Point(16, 244);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(150, 20);
            this.lblResolution.Text = "Cloud resolution:";
            this.lblValueResolution.Location = new System.Drawing.Point(170, 244);
            this.lblValueResolution.Name = "lblValueResolution";
            this.lblValueResolution.Size = new System.Drawing.Size(400, 20);
            this.lblRetention.Location = new System.Drawing.Point(16, 270);
            this.lblRetention.Name = "lblRetention";
            this.lblRetention.Size = new System.Drawing.Size(150, 20);
            this.lblRetention.Text = "Cloud retention:";
            this.lblValueRetention.Location = new System.Drawing.Point(170, 270);
            this.lblValueRetention.Name = "lblValueRetention";
            this.lblValueRetention.Size = new System.Drawing.Size(400, 20);
            this.lbExpiratedate.Location = new System.Drawing.Point(16, 296);
            this.lbExpiratedate.Name = "lbExpiratedate";
            this.lbExpiratedate.Size = new System.Drawing.Size(150, 20);
            this.lbExpiratedate.Text = "Expiration date:";
            this.lblValueExpirationDate.Location = new System.Drawing.Point(170, 296);
            this.lblValueExpirationDate.Name = "lblValueExpirationDate";
            this.lblValueExpirationDate.Size = new System.Drawing.Size(400, 20);
            this.lkCamera.AutoSize = true;
            this.lkCamera.Location = new System.Drawing.Point(16, 332);
            this.lkCamera.Name = "lkCamera";
            this.lkCamera.TabIndex = 2;
            this.lkCamera.TabStop = true;
            this.lkCamera.Text = "Manage cloud cameras";
            this.lkCamera.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkCamera_LinkClicked);
            //
            // pnlLog
            //
            this.pnlLog.BackColor = System.Drawing.Color.White;
            this.pnlLog.Controls.Add(this.chbEventLog);
            this.pnlLog.Controls.Add(this.tabEventLog);
            this.pnlLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLog.Name = "pnlLog";
            this.pnlLog.TabIndex = 4;
            this.chbEventLog.AutoSize = true;
            this.chbEventLog.Location = new System.Drawing.Point(16, 12);
            this.chbEventLog.Name = "chbEventLog";
            this.chbEventLog.TabIndex = 0;
            this.chbEventLog.Text = "Write the event log";
            this.chbEventLog.CheckedChanged += new System.EventHandler(this.chbEventLog_CheckedChanged);
            this.tabEventLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabEventLog.Controls.Add(this.tabPageInfo);
            this.tabEventLog.Controls.Add(this.tabPageError);
            this.tabEventLog.Location = new System.Drawing.Point(12, 40);
            this.tabEventLog.Name = "tabEventLog";
            this.tabEventLog.SelectedIndex = 0;
            this.tabEventLog.Size = new System.Drawing.Size(582, 410);
            this.tabEventLog.TabIndex = 1;
            this.tabPageInfo.Controls.Add(this.txtInfoLog);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Text = "Information";
            this.txtInfoLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfoLog.Multiline = true;
            this.txtInfoLog.Name = "txtInfoLog";
            this.txtInfoLog.ReadOnly = true;
            this.txtInfoLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtInfoLog.WordWrap = false;
            this.tabPageError.Controls.Add(this.txtErrorLog);
            this.tabPageError.Name = "tabPageError";
            this.tabPageError.Text = "Error";
            this.txtErrorLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtErrorLog.Multiline = true;
            this.txtErrorLog.Name = "txtErrorLog";
            this.txtErrorLog.ReadOnly = true;
            this.txtErrorLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtErrorLog.WordWrap = false;
            //
            // pnlSupport
            //
            this.pnlSupport.BackColor = System.Drawing.Color.White;
            this.pnlSupport.Controls.Add(this.lblSupport);
            this.pnlSupport.Controls.Add(this.linklbComment);
            this.pnlSupport.Controls.Add(this.lklbSupport);
            this.pnlSupport.Controls.Add(this.lklbSource);
            this.pnlSupport.Controls.Add(this.lklbScreenrecording);
            this.pnlSupport.Controls.Add(this.lklbYoutube);
            this.pnlSupport.Controls.Add(this.linkService);
            this.pnlSupport.Controls.Add(this.lbServiceIntroduce);
            this.pnlSupport.Controls.Add(this.lbIntroduction);
            this.pnlSupport.Controls.Add(this.btvideo);
            this.pnlSupport.Controls.Add(this.imBtVideo);
            this.pnlSupport.Controls.Add(this.pictureBox1);
            this.pnlSupport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSupport.Name = "pnlSupport";
            this.pnlSupport.TabIndex = 5;
            this.lblSupport.Location = new System.Drawing.Point(16, 16);
            this.lblSupport.Name = "lblSupport";
            this.lblSupport.Size = new System.Drawing.Size(560, 36);
            this.lblSupport.Text = "Having a problem? Send the event log to SelneTor support, or read the help below.";
            this.lklbSupport.AutoSize = true;
            this.lklbSupport.Location = new System.Drawing.Point(16, 64);
            this.lklbSupport.Name = "lklbSupport";
            this.lklbSupport.TabIndex = 0;
            this.lklbSupport.TabStop = true;
            this.lklbSupport.Text = "Support";
            this.lklbSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklbSupport_LinkClicked);
            this.lklbSource.AutoSize = true;
            this.lklbSource.Location = new System.Drawing.Point(16, 90);
            this.lklbSource.Name = "lklbSource";
            this.lklbSource.TabIndex = 1;
            this.lklbSource.TabStop = true;
            this.lklbSource.Text = "User manual (PDF)";
            this.lklbSource.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklbSource_LinkClicked);
            this.lklbScreenrecording.AutoSize = true;
            this.lklbScreenrecording.Location = new System.Drawing.Point(16, 116);
            this.lklbScreenrecording.Name = "lklbScreenrecording";
            this.lklbScreenrecording.TabIndex = 2;
            this.lklbScreenrecording.TabStop = true;
            this.lklbScreenrecording.Text = "Screen recording and computer monitoring (PDF)";
            this.lklbScreenrecording.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklbScreenrecording_LinkClicked);
            this.lklbYoutube.AutoSize = true;
            this.lklbYoutube.Location = new System.Drawing.Point(16, 142);
            this.lklbYoutube.Name = "lklbYoutube";
            this.lklbYoutube.TabIndex = 3;
            this.lklbYoutube.TabStop = true;
            this.lklbYoutube.Text = "Tutorial videos";
            this.lklbYoutube.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklbYoutube_LinkClicked);
            this.linkService.AutoSize = true;
            this.linkService.Location = new System.Drawing.Point(16, 168);
            this.linkService.Name = "linkService";
            this.linkService.TabIndex = 4;
            this.linkService.TabStop = true;
            this.linkService.Text = "Recording in the Windows service (video)";
            this.linkService.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Service_LinkClicked);
            this.linklbComment.AutoSize = true;
            this.linklbComment.Location = new System.Drawing.Point(16, 194);
            this.linklbComment.Name = "linklbComment";
            this.linklbComment.TabIndex = 5;
            this.linklbComment.TabStop = true;
            this.linklbComment.Text = "Write a comment";
            this.linklbComment.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklbComment_LinkClicked);
            this.lbServiceIntroduce.AutoSize = true;
            this.lbServiceIntroduce.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbServiceIntroduce.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.lbServiceIntroduce.Location = new System.Drawing.Point(16, 220);
            this.lbServiceIntroduce.Name = "lbServiceIntroduce";
            this.lbServiceIntroduce.Text = "What the service offers";
            this.lbServiceIntroduce.Click += new System.EventHandler(this.lbServiceIntroduce_Click);
            this.lbIntroduction.AutoSize = true;
            this.lbIntroduction.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbIntroduction.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
            this.lbIntroduction.Location = new System.Drawing.Point(16, 246);
            this.lbIntroduction.Name = "lbIntroduction";
            this.lbIntroduction.Text = "Introduction";
            this.lbIntroduction.Click += new System.EventHandler(this.Introduction_Click);
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::SecCamSystem.Properties.Resources.tutorialvss;
            this.pictureBox1.Location = new System.Drawing.Point(330, 64);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 135);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.imBtVideo.ImageMouseOver = global::SecCamSystem.Properties.Resources.playvideo_focus;
            this.imBtVideo.ImageNormal = global::SecCamSystem.Properties.Resources.playvideo_normal;
            this.imBtVideo.Location = new System.Drawing.Point(330, 210);
            this.imBtVideo.Name = "imBtVideo";
            this.imBtVideo.Size = new System.Drawing.Size(32, 32);
            this.imBtVideo.TabIndex = 6;
            this.imBtVideo.TextBoxHint = "Play the tutorial video";
            this.imBtVideo.Click += new System.EventHandler(this.imBtVideo_Click);
            this.btvideo.Location = new System.Drawing.Point(370, 212);
            this.btvideo.Name = "btvideo";
            this.btvideo.Size = new System.Drawing.Size(200, 28);
            this.btvideo.TabIndex = 7;
            this.btvideo.Text = "Watch the tutorial video";
            this.btvideo.Click += new System.EventHandler(this.btvideo_Click);
            //
            // pnlAbout
            //
            this.pnlAbout.BackColor = System.Drawing.Color.White;
            this.pnlAbout.Controls.Add(this.lblProduct);
            this.pnlAbout.Controls.Add(this.lblVersion);
            this.pnlAbout.Controls.Add(this.linkLabel1);
            this.pnlAbout.Controls.Add(this.lklbSelneTor);
            this.pnlAbout.Controls.Add(this.linklbSelneTor);
            this.pnlAbout.Controls.Add(this.linklbTalroro);
            this.pnlAbout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAbout.Name = "pnlAbout";
            this.pnlAbout.TabIndex = 6;
            this.lblProduct.AutoSize = true;
            this.lblProduct.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblProduct.Location = new System.Drawing.Point(16, 20);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Text = "SelneTor Virtual Security System";
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(16, 52);
            this.lblVersion.Name = "lblVersion";
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(16, 80);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Check for updates";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            this.lklbSelneTor.AutoSize = true;
            this.lklbSelneTor.Location = new System.Drawing.Point(16, 116);
            this.lklbSelneTor.Name = "lklbSelneTor";
            this.lklbSelneTor.TabIndex = 1;
            this.lklbSelneTor.TabStop = true;
            this.lklbSelneTor.Text = "About SelneTor";
            this.lklbSelneTor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lklbSelneTor_LinkClicked);
            this.linklbSelneTor.AutoSize = true;
            this.linklbSelneTor.Location = new System.Drawing.Point(16, 142);
            this.linklbSelneTor.Name = "linklbSelneTor";
            this.linklbSelneTor.TabIndex = 2;
            this.linklbSelneTor.TabStop = true;
            this.linklbSelneTor.Text = "SelneTor website";
            this.linklbSelneTor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklbSelneTor_LinkClicked);
            this.linklbTalroro.AutoSize = true;
            this.linklbTalroro.Location = new System.Drawing.Point(16, 168);
            this.linklbTalroro.Name = "linklbTalroro";
            this.linklbTalroro.TabIndex = 3;
            this.linklbTalroro.TabStop = true;
            this.linklbTalroro.Text = "WellaNo website";
            this.linklbTalroro.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklbTalroro_LinkClicked);
            //
            // ControllerSettings
            //
            this.ClientSize = new System.Drawing.Size(760, 540);
            this.Controls.Add(this.pnlPages);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlTabs);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControllerSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ControllerSettings_FormClosed);
            this.Shown += new System.EventHandler(this.ControllerSettings_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropMonitorTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlTabs.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlPages.ResumeLayout(false);
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            this.pnlLayout.ResumeLayout(false);
            this.pnlLayout.PerformLayout();
            this.pnlPassword.ResumeLayout(false);
            this.pnlPassword.PerformLayout();
            this.pnlPasswordArea.ResumeLayout(false);
            this.pnlAccount.ResumeLayout(false);
            this.pnlAccount.PerformLayout();
            this.pnlLog.ResumeLayout(false);
            this.pnlLog.PerformLayout();
            this.tabEventLog.ResumeLayout(false);
            this.pnlSupport.ResumeLayout(false);
            this.pnlSupport.PerformLayout();
            this.pnlAbout.ResumeLayout(false);
            this.pnlAbout.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel pnlTabs;
        private SecCamSystem.Controls.ControlTabLabel tabGeneral;
        private SecCamSystem.Controls.ControlTabLabel tabLayout;
        private SecCamSystem.Controls.ControlTabLabel tabPassword;
        private SecCamSystem.Controls.ControlTabLabel tabAccount;
        private SecCamSystem.Controls.ControlTabLabel tabLog;
        private SecCamSystem.Controls.ControlTabLabel tabSupport;
        private SecCamSystem.Controls.ControlTabLabel tabAbout;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlGeneralButtons;
        private System.Windows.Forms.Panel pnlLayoutButtons;
        private System.Windows.Forms.Panel pnlPasswordButtons;
        private System.Windows.Forms.Panel pnlAccountButtons;
        private System.Windows.Forms.Panel pnlLogButtons;
        private System.Windows.Forms.Panel pnlSupportButtons;
        private System.Windows.Forms.Panel pnlAboutButtons;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Button btnRemoveLockPassword;
        private System.Windows.Forms.Button btnOkSetLockPsd;
        private System.Windows.Forms.Button btnrefresh;
        private System.Windows.Forms.Button btnCloudSubScribe;
        private System.Windows.Forms.Button btnLocalSubScribe;
        private System.Windows.Forms.Button btnSubScribe;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Button btnSendEmail;
        private System.Windows.Forms.Button btLocalFile;
        private System.Windows.Forms.Panel pnlPages;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.Label lblMediaDirectory;
        private System.Windows.Forms.TextBox txtMediaDirectory;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label labelmore;
        private System.Windows.Forms.LinkLabel linkMore;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.NumericUpDown numDays;
        private System.Windows.Forms.Label lblDaysUnit;
        private System.Windows.Forms.CheckBox cbAutoRun;
        private System.Windows.Forms.CheckBox cbEnablemin;
        private System.Windows.Forms.CheckBox cbServiceRun;
        private System.Windows.Forms.CheckBox ckbAutoUpdate;
        private System.Windows.Forms.CheckBox cbEncodeHWAccel;
        private System.Windows.Forms.CheckBox cbquit;
        private System.Windows.Forms.CheckBox ckbPowerOffMonitor;
        private System.Windows.Forms.NumericUpDown dropMonitorTimeout;
        private System.Windows.Forms.Label lblMinutes;
        private System.Windows.Forms.CheckBox cbWebrtc;
        private System.Windows.Forms.CheckBox cbCall;
        private System.Windows.Forms.CheckBox cbRemote;
        private System.Windows.Forms.CheckBox cbEnableRebootCamera;
        private System.Windows.Forms.CheckBox cbCheckNetwork;
        private System.Windows.Forms.LinkLabel llResetBundledPreConfigured;
        private System.Windows.Forms.Panel pnlLayout;
        private System.Windows.Forms.Label lblLayout;
        private System.Windows.Forms.RadioButton radLayoutOptimised;
        private System.Windows.Forms.RadioButton radLayout1x1;
        private System.Windows.Forms.RadioButton radLayout2x2;
        private System.Windows.Forms.RadioButton radLayout3x3;
        private System.Windows.Forms.RadioButton radLayout4x4;
        private System.Windows.Forms.Panel pnlPassword;
        private System.Windows.Forms.RadioButton radSelneTor;
        private System.Windows.Forms.RadioButton radLockscreen;
        private System.Windows.Forms.RadioButton radEncrypt;
        private System.Windows.Forms.Panel pnlPasswordArea;
        private System.Windows.Forms.Panel pnlChangePassword;
        private System.Windows.Forms.Label lblCurrentPswd;
        private System.Windows.Forms.TextBox txtCurrentPswd;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.TextBox txtnewpassword;
        private System.Windows.Forms.Label lblConfirmPassword;
        private System.Windows.Forms.TextBox txtconfirmPassword;
        private System.Windows.Forms.Panel pnlSetLockscreenPsd;
        private System.Windows.Forms.Label lblSetLockPsd;
        private System.Windows.Forms.TextBox txtsetLockpsd;
        private System.Windows.Forms.Label lblSetLockConfirm;
        private System.Windows.Forms.TextBox txtsetlockconifrmpsd;
        private System.Windows.Forms.Panel pnlEncrypt;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Panel pnlAccount;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lbValueUsername;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lbValueEmail;
        private System.Windows.Forms.Label lblUserType;
        private System.Windows.Forms.Label lbValueUserType;
        private System.Windows.Forms.Label lblService;
        private System.Windows.Forms.Label lbservice;
        private System.Windows.Forms.LinkLabel lkmore;
        private System.Windows.Forms.LinkLabel lkApp;
        private System.Windows.Forms.Label lbtime;
        private System.Windows.Forms.Label lblCash;
        private System.Windows.Forms.Label lbValueCash;
        private System.Windows.Forms.Label lblLicenses;
        private System.Windows.Forms.Label lbValueTotalLicenses;
        private System.Windows.Forms.Label lblUsedLicenses;
        private System.Windows.Forms.Label lbValueUsedLicenses;
        private System.Windows.Forms.Label lblResolution;
        private System.Windows.Forms.Label lblValueResolution;
        private System.Windows.Forms.Label lblRetention;
        private System.Windows.Forms.Label lblValueRetention;
        private System.Windows.Forms.Label lbExpiratedate;
        private System.Windows.Forms.Label lblValueExpirationDate;
        private System.Windows.Forms.LinkLabel lkCamera;
        private System.Windows.Forms.Panel pnlLog;
        private System.Windows.Forms.CheckBox chbEventLog;
        private System.Windows.Forms.TabControl tabEventLog;
        private System.Windows.Forms.TabPage tabPageInfo;
        private System.Windows.Forms.TextBox txtInfoLog;
        private System.Windows.Forms.TabPage tabPageError;
        private System.Windows.Forms.TextBox txtErrorLog;
        private System.Windows.Forms.Panel pnlSupport;
        private System.Windows.Forms.Label lblSupport;
        private System.Windows.Forms.LinkLabel linklbComment;
        private System.Windows.Forms.LinkLabel lklbSupport;
        private System.Windows.Forms.LinkLabel lklbSource;
        private System.Windows.Forms.LinkLabel lklbScreenrecording;
        private System.Windows.Forms.LinkLabel lklbYoutube;
        private System.Windows.Forms.LinkLabel linkService;
        private System.Windows.Forms.Label lbServiceIntroduce;
        private System.Windows.Forms.Label lbIntroduction;
        private System.Windows.Forms.Button btvideo;
        private SecCamSystem.Controls.ImageButton imBtVideo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pnlAbout;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel lklbSelneTor;
        private System.Windows.Forms.LinkLabel linklbSelneTor;
        private System.Windows.Forms.LinkLabel linklbTalroro;
    }
}
