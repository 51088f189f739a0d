namespace SecCamSystem
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                StopTimers();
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.header1 = new SecCamSystem.Controls.Header();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.flowInfoLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.flowInfoRight = new System.Windows.Forms.FlowLayoutPanel();
            this.headerInfo1 = new SecCamSystem.Controls.HeaderInfo();
            this.freetryInfo = new System.Windows.Forms.LinkLabel();
            this.linkOrder = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.Precamera = new System.Windows.Forms.PictureBox();
            this.Pagebox = new System.Windows.Forms.ComboBox();
            this.Nextcamera = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lkvideo = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkAboutus = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this._pnlCameras = new SecCamSystem.Controls.CameraContainer();
            this.contextLayOut = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mi1_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mi2_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mi3_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.mi4_4 = new System.Windows.Forms.ToolStripMenuItem();
            this.miOptimised = new System.Windows.Forms.ToolStripMenuItem();
            this.mi160x120 = new System.Windows.Forms.ToolStripMenuItem();
            this.mi320x240 = new System.Windows.Forms.ToolStripMenuItem();
            this.mi640x480 = new System.Windows.Forms.ToolStripMenuItem();
            this.miNative = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miAddCamera = new System.Windows.Forms.ToolStripMenuItem();
            this.miViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.miScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.miLock = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogOff = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslCacheInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslUploadInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.outfullscreen = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tutorialVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timerMain = new System.Windows.Forms.Timer(this.components);
            this.timerMouse = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.flowInfoLeft.SuspendLayout();
            this.flowInfoRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Precamera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nextcamera)).BeginInit();
            this.borderPanel1.SuspendLayout();
            this.contextLayOut.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.pnlHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlInfo, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 30);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1020, 86);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.header1);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(1020, 56);
            this.pnlHeader.TabIndex = 0;
            // 
            // header1
            // 
            this.header1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.header1.Name = "header1";
            this.header1.TabIndex = 0;
            this.header1.AddCameraClick += new System.EventHandler(this.header1_AddCameraClick);
            this.header1.ViewClick += new System.EventHandler(this.header1_ViewClick);
            this.header1.PTZClick += new System.EventHandler(this.header1_PTZClick);
            this.header1.SettingsClick += new System.EventHandler(this.header1_SettingsClick);
            this.header1.AccountClick += new System.EventHandler(this.header1_AccountClick);
            this.header1.ShowPTZ += new System.EventHandler(this.header1_ShowPTZ);
            this.header1.LockStateChanged += new System.EventHandler(this.header1_LockStateChanged);
            this.header1.LogoffClick += new System.EventHandler(this.header1_LogoffClick);
            this.header1.Load += new System.EventHandler(this.header1_Load);
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.flowInfoLeft);
            this.pnlInfo.Controls.Add(this.flowInfoRight);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(1020, 30);
            this.pnlInfo.TabIndex = 1;
            // 
            // flowInfoLeft: the account and the account's state
            // 
            this.flowInfoLeft.Controls.Add(this.headerInfo1);
            this.flowInfoLeft.Controls.Add(this.freetryInfo);
            this.flowInfoLeft.Controls.Add(this.linkOrder);
            this.flowInfoLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowInfoLeft.Name = "flowInfoLeft";
            this.flowInfoLeft.WrapContents = false;
            // 
            // flowInfoRight: help links and the page of cameras shown
            // 
            this.flowInfoRight.AutoSize = true;
            this.flowInfoRight.Controls.Add(this.lkvideo);
            this.flowInfoRight.Controls.Add(this.linkLabel1);
            this.flowInfoRight.Controls.Add(this.linkAboutus);
            this.flowInfoRight.Controls.Add(this.linkLabel2);
            this.flowInfoRight.Controls.Add(this.label2);
            this.flowInfoRight.Controls.Add(this.Precamera);
            this.flowInfoRight.Controls.Add(this.Pagebox);
            this.flowInfoRight.Controls.Add(this.Nextcamera);
            this.flowInfoRight.Controls.Add(this.label3);
            this.flowInfoRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowInfoRight.Name = "flowInfoRight";
            this.flowInfoRight.WrapContents = false;
            // 
            // headerInfo1
            // 
            this.headerInfo1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.headerInfo1.Name = "headerInfo1";
            this.headerInfo1.Size = new System.Drawing.Size(200, 24);
            this.headerInfo1.TabIndex = 0;
            this.headerInfo1.Click += new System.EventHandler(this.headerInfo1_Click);
            // 
            // freetryInfo
            // 
            this.freetryInfo.AutoSize = true;
            this.freetryInfo.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.freetryInfo.Name = "freetryInfo";
            this.freetryInfo.TabIndex = 1;
            this.freetryInfo.Visible = false;
            this.freetryInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.freetryInfo_LinkClicked);
            // 
            // linkOrder
            // 
            this.linkOrder.AutoSize = true;
            this.linkOrder.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.linkOrder.Name = "linkOrder";
            this.linkOrder.TabIndex = 2;
            this.linkOrder.Visible = false;
            this.linkOrder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.freetryInfo_LinkClicked);
            // 
            // lkvideo
            // 
            this.lkvideo.AutoSize = true;
            this.lkvideo.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lkvideo.Name = "lkvideo";
            this.lkvideo.TabIndex = 3;
            this.lkvideo.TabStop = true;
            this.lkvideo.Text = "Tutorial video";
            this.lkvideo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkvideo_LinkClicked);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            // Two links: "Help" opens the tutorial (LinkData "1"), "Introduction" the about page (LinkData "2").
            this.linkLabel1.Text = "Help | About";
            this.linkLabel1.Links.Clear();
            this.linkLabel1.Links.Add(0, 4, "1");
            this.linkLabel1.Links.Add(7, 5, "2");
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked_1);
            // 
            // linkAboutus
            // 
            this.linkAboutus.AutoSize = true;
            this.linkAboutus.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.linkAboutus.Name = "linkAboutus";
            this.linkAboutus.TabIndex = 5;
            this.linkAboutus.TabStop = true;
            this.linkAboutus.Text = "About us";
            this.linkAboutus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabIndex = 6;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.label2.Name = "label2";
            this.label2.TabIndex = 7;
            this.label2.Text = "Page";
            this.label2.Visible = false;
            // 
            // Precamera
            // 
            this.Precamera.Enabled = false;
            this.Precamera.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.Precamera.Name = "Precamera";
            this.Precamera.Size = new System.Drawing.Size(20, 20);
            this.Precamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Precamera.TabIndex = 8;
            this.Precamera.TabStop = false;
            this.Precamera.Visible = false;
            this.Precamera.Click += new System.EventHandler(this.Precamera_Click);
            this.Precamera.MouseEnter += new System.EventHandler(this.Precamera_MouseEnter);
            this.Precamera.MouseLeave += new System.EventHandler(this.Precamera_MouseLeave);
            // 
            // Pagebox
            // 
            this.Pagebox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Pagebox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.Pagebox.Name = "Pagebox";
            this.Pagebox.Size = new System.Drawing.Size(60, 21);
            this.Pagebox.TabIndex = 9;
            this.Pagebox.Visible = false;
            this.Pagebox.SelectedIndexChanged += new System.EventHandler(this.PageboxSelectedIndexChanged);
            // 
            // Nextcamera
            // 
            this.Nextcamera.Enabled = false;
            this.Nextcamera.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.Nextcamera.Name = "Nextcamera";
            this.Nextcamera.Size = new System.Drawing.Size(20, 20);
            this.Nextcamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Nextcamera.TabIndex = 10;
            this.Nextcamera.TabStop = false;
            this.Nextcamera.Visible = false;
            this.Nextcamera.Click += new System.EventHandler(this.Nextcamera_Click);
            this.Nextcamera.MouseEnter += new System.EventHandler(this.Nextcamera_MouseEnter);
            this.Nextcamera.MouseLeave += new System.EventHandler(this.Nextcamera_MouseLeave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.label3.Name = "label3";
            this.label3.TabIndex = 11;
            this.label3.Text = "(PgUp/PgDn)";
            this.label3.Visible = false;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.borderPanel1.Controls.Add(this._pnlCameras);
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.TabIndex = 1;
            this.borderPanel1.SizeChanged += new System.EventHandler(this.borderPanel1_SizeChanged);
            // 
            // _pnlCameras
            // 
            this._pnlCameras.AutoScroll = true;
            this._pnlCameras.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this._pnlCameras.ContextMenuStrip = this.contextLayOut;
            this._pnlCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlCameras.Name = "_pnlCameras";
            this._pnlCameras.TabIndex = 0;
            this._pnlCameras.ActSizeChanged = new System.Action<float, float>(this._pnlCameras_CustSizeChanged);
            this._pnlCameras.Click += new System.EventHandler(this._pnlCameras_Click);
            this._pnlCameras.MouseEnter += new System.EventHandler(this._pnlCameras_MouseEnter);
            this._pnlCameras.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainformMouseDown);
            this._pnlCameras.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainformMouseUp);
            // 
            // contextLayOut
            // 
            this.contextLayOut.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mi1_1,
            this.mi2_2,
            this.mi3_3,
            this.mi4_4,
            this.miOptimised,
            this.mi160x120,
            this.mi320x240,
            this.mi640x480,
            this.miNative,
            this.toolStripSeparator1,
            this.miAddCamera,
            this.miViewer,
            this.miSettings,
            this.miScreen,
            this.miLock,
            this.miLogOff});
            this.contextLayOut.Name = "contextLayOut";
            this.contextLayOut.Opening += new System.ComponentModel.CancelEventHandler(this.contextLayOut_Opening);
            // 
            // mi1_1 ... mi4_4: rows x columns in the Tag
            // 
            this.mi1_1.Name = "mi1_1";
            this.mi1_1.Tag = "1,1";
            this.mi1_1.Text = "1 x 1";
            this.mi2_2.Name = "mi2_2";
            this.mi2_2.Tag = "2,2";
            this.mi2_2.Text = "2 x 2";
            this.mi3_3.Name = "mi3_3";
            this.mi3_3.Tag = "3,3";
            this.mi3_3.Text = "3 x 3";
            this.mi4_4.Name = "mi4_4";
            this.mi4_4.Tag = "4,4";
            this.mi4_4.Text = "4 x 4";
            // 
            // miOptimised
            // 
            this.miOptimised.Name = "miOptimised";
            this.miOptimised.Text = "Optimised";
            this.miOptimised.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // mi160x120, mi320x240, mi640x480, miNative: fixed tile sizes, which the layout
            // code has no handler for; they stay hidden.
            // 
            this.mi160x120.Name = "mi160x120";
            this.mi160x120.Text = "160 x 120";
            this.mi160x120.Visible = false;
            this.mi320x240.Name = "mi320x240";
            this.mi320x240.Text = "320 x 240";
            this.mi320x240.Visible = false;
            this.mi640x480.Name = "mi640x480";
            this.mi640x480.Text = "640 x 480";
            this.mi640x480.Visible = false;
            this.miNative.Name = "miNative";
            this.miNative.Text = "Native";
            this.miNative.Visible = false;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.miAddCamera.Name = "miAddCamera";
            this.miAddCamera.Text = "Add Camera";
            this.miViewer.Name = "miViewer";
            this.miViewer.Text = "Viewer";
            this.miSettings.Name = "miSettings";
            this.miSettings.Text = "Settings";
            this.miScreen.Name = "miScreen";
            this.miScreen.Text = "Full Screen";
            this.miLock.Name = "miLock";
            this.miLock.Text = "Lock";
            this.miLogOff.Name = "miLogOff";
            this.miLogOff.Text = "Log Off";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslCacheInfo,
            this.tsslUploadInfo});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            // 
            // tsslCacheInfo
            // 
            this.tsslCacheInfo.Name = "tsslCacheInfo";
            this.tsslCacheInfo.Click += new System.EventHandler(this.tsslCacheInfo_Click);
            // 
            // tsslUploadInfo
            // 
            this.tsslUploadInfo.Name = "tsslUploadInfo";
            this.tsslUploadInfo.Spring = true;
            this.tsslUploadInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // outfullscreen
            // 
            this.outfullscreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(48)))));
            this.outfullscreen.Enabled = false;
            this.outfullscreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.outfullscreen.ForeColor = System.Drawing.Color.White;
            this.outfullscreen.Name = "outfullscreen";
            this.outfullscreen.Size = new System.Drawing.Size(30, 30);
            this.outfullscreen.TabIndex = 3;
            this.outfullscreen.TabStop = false;
            this.outfullscreen.Text = "X";
            this.outfullscreen.Visible = false;
            this.outfullscreen.Click += new System.EventHandler(this.outfullscreen_Click);
            this.outfullscreen.MouseEnter += new System.EventHandler(this.outfullscreen_MouseEnter);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextIcon;
            this.notifyIcon1.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon1.Text = "SelneTor Virtual Security System";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // contextIcon
            // 
            this.contextIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.tutorialVideoToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.contextIcon.Name = "contextIcon";
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            this.tutorialVideoToolStripMenuItem.Name = "tutorialVideoToolStripMenuItem";
            this.tutorialVideoToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.tutorialVideoToolStripMenuItem.Text = "Tutorial Video";
            this.tutorialVideoToolStripMenuItem.Click += new System.EventHandler(this.tutorialVideoToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // timerMain: the main window's once-a-second housekeeping
            // 
            this.timerMain.Interval = 1000;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // timerMouse: clicks drawn on screen cameras
            // 
            this.timerMouse.Interval = 50;
            this.timerMouse.Tick += new System.EventHandler(this.timerMouse_Tick);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.outfullscreen);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelneTor Virtual Security System";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainformMouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainformMouseUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.flowInfoLeft.ResumeLayout(false);
            this.flowInfoLeft.PerformLayout();
            this.flowInfoRight.ResumeLayout(false);
            this.flowInfoRight.PerformLayout();
            this.pnlInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Precamera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Nextcamera)).EndInit();
            this.borderPanel1.ResumeLayout(false);
            this.contextLayOut.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextIcon.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlHeader;
        private SecCamSystem.Controls.Header header1;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.FlowLayoutPanel flowInfoLeft;
        private System.Windows.Forms.FlowLayoutPanel flowInfoRight;
        private SecCamSystem.Controls.HeaderInfo headerInfo1;
        private System.Windows.Forms.LinkLabel freetryInfo;
        private System.Windows.Forms.LinkLabel linkOrder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox Precamera;
        private System.Windows.Forms.ComboBox Pagebox;
        private System.Windows.Forms.PictureBox Nextcamera;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel lkvideo;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkAboutus;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private SecCamSystem.Controls.BorderPanel borderPanel1;
        public SecCamSystem.Controls.CameraContainer _pnlCameras;
        private System.Windows.Forms.ContextMenuStrip contextLayOut;
        private System.Windows.Forms.ToolStripMenuItem mi1_1;
        private System.Windows.Forms.ToolStripMenuItem mi2_2;
        private System.Windows.Forms.ToolStripMenuItem mi3_3;
        private System.Windows.Forms.ToolStripMenuItem mi4_4;
        private System.Windows.Forms.ToolStripMenuItem miOptimised;
        private System.Windows.Forms.ToolStripMenuItem mi160x120;
        private System.Windows.Forms.ToolStripMenuItem mi320x240;
        private System.Windows.Forms.ToolStripMenuItem mi640x480;
        private System.Windows.Forms.ToolStripMenuItem miNative;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miAddCamera;
        private System.Windows.Forms.ToolStripMenuItem miViewer;
        private System.Windows.Forms.ToolStripMenuItem miSettings;
        private System.Windows.Forms.ToolStripMenuItem miScreen;
        private System.Windows.Forms.ToolStripMenuItem miLock;
        private System.Windows.Forms.ToolStripMenuItem miLogOff;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslCacheInfo;
        private System.Windows.Forms.ToolStripStatusLabel tsslUploadInfo;
        private System.Windows.Forms.Button outfullscreen;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextIcon;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tutorialVideoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timerMain;
        private System.Windows.Forms.Timer timerMouse;
    }
}
