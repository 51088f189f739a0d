namespace SecCamSystem.Forms
{
    partial class CameraSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tcSettings = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.tpRecording = new System.Windows.Forms.TabPage();
            this.tpMotion = new System.Windows.Forms.TabPage();
            this.tpSchedule = new System.Windows.Forms.TabPage();
            this.tpUpload = new System.Windows.Forms.TabPage();
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.lblSourceValue = new System.Windows.Forms.Label();
            this.btnChangeSource = new System.Windows.Forms.Button();
            this.ckbRotate = new System.Windows.Forms.CheckBox();
            this.ckbFlipX = new System.Windows.Forms.CheckBox();
            this.ckbFlipY = new System.Windows.Forms.CheckBox();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.cbDateFormat = new System.Windows.Forms.ComboBox();
            this.lblWatermark = new System.Windows.Forms.Label();
            this.tbWatermark = new System.Windows.Forms.TextBox();
            this.ckbTCP = new System.Windows.Forms.CheckBox();
            this.ckbHWDecode = new System.Windows.Forms.CheckBox();
            this.lblLicenses = new System.Windows.Forms.Label();
            this.lkOrderLicenses = new System.Windows.Forms.LinkLabel();
            this.lblPTZ = new System.Windows.Forms.Label();
            this.cbPTZ = new System.Windows.Forms.ComboBox();
            this.lblPTZChannel = new System.Windows.Forms.Label();
            this.tbPTZChannel = new System.Windows.Forms.TextBox();
            this.ckbRecord = new System.Windows.Forms.CheckBox();
            this.rbVideo = new System.Windows.Forms.RadioButton();
            this.lblClip = new System.Windows.Forms.Label();
            this.numClipSeconds = new System.Windows.Forms.NumericUpDown();
            this.rbImages = new System.Windows.Forms.RadioButton();
            this.lblImage = new System.Windows.Forms.Label();
            this.numImageSeconds = new System.Windows.Forms.NumericUpDown();
            this.lblFramerate = new System.Windows.Forms.Label();
            this.numFramerate = new System.Windows.Forms.NumericUpDown();
            this.lblRecordSize = new System.Windows.Forms.Label();
            this.cbRecordSize = new System.Windows.Forms.ComboBox();
            this.lblQuality = new System.Windows.Forms.Label();
            this.numQuality = new System.Windows.Forms.NumericUpDown();
            this.ckbRecordAudio = new System.Windows.Forms.CheckBox();
            this.ckbLocalRecord = new System.Windows.Forms.CheckBox();
            this.rbRecordMotion = new System.Windows.Forms.RadioButton();
            this.rbRecordAlways = new System.Windows.Forms.RadioButton();
            this.ckbMotion = new System.Windows.Forms.CheckBox();
            this.lblSensitivity = new System.Windows.Forms.Label();
            this.trkSensitivity = new System.Windows.Forms.TrackBar();
            this.ckbAudio = new System.Windows.Forms.CheckBox();
            this.lblAudioSensitivity = new System.Windows.Forms.Label();
            this.trkAudioSensitivity = new System.Windows.Forms.TrackBar();
            this.lblZones = new System.Windows.Forms.Label();
            this.picZones = new System.Windows.Forms.PictureBox();
            this.btnClearZones = new System.Windows.Forms.Button();
            this.btnRefreshPicture = new System.Windows.Forms.Button();
            this.ckbScheduleActive = new System.Windows.Forms.CheckBox();
            this.lvSchedule = new System.Windows.Forms.ListView();
            this.chDays = new System.Windows.Forms.ColumnHeader();
            this.chStart = new System.Windows.Forms.ColumnHeader();
            this.chStop = new System.Windows.Forms.ColumnHeader();
            this.chEvent = new System.Windows.Forms.ColumnHeader();
            this.chState = new System.Windows.Forms.ColumnHeader();
            this.ckbSun = new System.Windows.Forms.CheckBox();
            this.ckbMon = new System.Windows.Forms.CheckBox();
            this.ckbTue = new System.Windows.Forms.CheckBox();
            this.ckbWed = new System.Windows.Forms.CheckBox();
            this.ckbThu = new System.Windows.Forms.CheckBox();
            this.ckbFri = new System.Windows.Forms.CheckBox();
            this.ckbSat = new System.Windows.Forms.CheckBox();
            this.lblStart = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.lblStop = new System.Windows.Forms.Label();
            this.dtpStop = new System.Windows.Forms.DateTimePicker();
            this.cbEvent = new System.Windows.Forms.ComboBox();
            this.btnAddEntry = new System.Windows.Forms.Button();
            this.btnRemoveEntry = new System.Windows.Forms.Button();
            this.btnToggleEntry = new System.Windows.Forms.Button();
            this.ckbUpload = new System.Windows.Forms.CheckBox();
            this.ckbPauseUpload = new System.Windows.Forms.CheckBox();
            this.lblUploadFrequency = new System.Windows.Forms.Label();
            this.cbUploadFrequency = new System.Windows.Forms.ComboBox();
            this.gbYoutube = new System.Windows.Forms.GroupBox();
            this.ckbYoutube = new System.Windows.Forms.CheckBox();
            this.ckbYoutubePublic = new System.Windows.Forms.CheckBox();
            this.lblTags = new System.Windows.Forms.Label();
            this.tbYoutubeTags = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tcSettings.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpRecording.SuspendLayout();
            this.tpMotion.SuspendLayout();
            this.tpSchedule.SuspendLayout();
            this.tpUpload.SuspendLayout();
            this.lvSchedule.SuspendLayout();
            this.gbYoutube.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numClipSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numImageSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFramerate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkAudioSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picZones)).BeginInit();
            this.SuspendLayout();
            // 
            // tcSettings
            // 
            this.tcSettings.Controls.Add(this.tpGeneral);
            this.tcSettings.Controls.Add(this.tpRecording);
            this.tcSettings.Controls.Add(this.tpMotion);
            this.tcSettings.Controls.Add(this.tpSchedule);
            this.tcSettings.Controls.Add(this.tpUpload);
            this.tcSettings.Location = new System.Drawing.Point(2, 30);
            this.tcSettings.SelectedIndex = 0;
            this.tcSettings.Size = new System.Drawing.Size(636, 490);
            this.tcSettings.TabIndex = 0;
            this.tcSettings.Name = "tcSettings";
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.lblName);
            this.tpGeneral.Controls.Add(this.tbName);
            this.tpGeneral.Controls.Add(this.lblSource);
            this.tpGeneral.Controls.Add(this.lblSourceValue);
            this.tpGeneral.Controls.Add(this.btnChangeSource);
            this.tpGeneral.Controls.Add(this.ckbRotate);
            this.tpGeneral.Controls.Add(this.ckbFlipX);
            this.tpGeneral.Controls.Add(this.ckbFlipY);
            this.tpGeneral.Controls.Add(this.lblDateFormat);
            this.tpGeneral.Controls.Add(this.cbDateFormat);
            this.tpGeneral.Controls.Add(this.lblWatermark);
            this.tpGeneral.Controls.Add(this.tbWatermark);
            this.tpGeneral.Controls.Add(this.ckbTCP);
            this.tpGeneral.Controls.Add(this.ckbHWDecode);
            this.tpGeneral.Controls.Add(this.lblLicenses);
            this.tpGeneral.Controls.Add(this.lkOrderLicenses);
            this.tpGeneral.Controls.Add(this.lblPTZ);
            this.tpGeneral.Controls.Add(this.cbPTZ);
            this.tpGeneral.Controls.Add(this.lblPTZChannel);
            this.tpGeneral.Controls.Add(this.tbPTZChannel);
            this.tpGeneral.BackColor = System.Drawing.Color.White;
            this.tpGeneral.Location = new System.Drawing.Point(4, 23);
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(628, 463);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.Name = "tpGeneral";
            // 
            // tpRecording
            // 
            this.tpRecording.Controls.Add(this.ckbRecord);
            this.tpRecording.Controls.Add(this.rbVideo);
            this.tpRecording.Controls.Add(this.lblClip);
            this.tpRecording.Controls.Add(this.numClipSeconds);
            this.tpRecording.Controls.Add(this.rbImages);
            this.tpRecording.Controls.Add(this.lblImage);
            this.tpRecording.Controls.Add(this.numImageSeconds);
            this.tpRecording.Controls.Add(this.lblFramerate);
            this.tpRecording.Controls.Add(this.numFramerate);
            this.tpRecording.Controls.Add(this.lblRecordSize);
            this.tpRecording.Controls.Add(this.cbRecordSize);
            this.tpRecording.Controls.Add(this.lblQuality);
            this.tpRecording.Controls.Add(this.numQuality);
            this.tpRecording.Controls.Add(this.ckbRecordAudio);
            this.tpRecording.Controls.Add(this.ckbLocalRecord);
            this.tpRecording.BackColor = System.Drawing.Color.White;
            this.tpRecording.Location = new System.Drawing.Point(4, 23);
            this.tpRecording.Padding = new System.Windows.Forms.Padding(3);
            this.tpRecording.Size = new System.Drawing.Size(628, 463);
            this.tpRecording.TabIndex = 1;
            this.tpRecording.Text = "Recording";
            this.tpRecording.Name = "tpRecording";
            // 
            // tpMotion
            // 
            this.tpMotion.Controls.Add(this.rbRecordMotion);
            this.tpMotion.Controls.Add(this.rbRecordAlways);
            this.tpMotion.Controls.Add(this.ckbMotion);
            this.tpMotion.Controls.Add(this.lblSensitivity);
            this.tpMotion.Controls.Add(this.trkSensitivity);
            this.tpMotion.Controls.Add(this.ckbAudio);
            this.tpMotion.Controls.Add(this.lblAudioSensitivity);
            this.tpMotion.Controls.Add(this.trkAudioSensitivity);
            this.tpMotion.Controls.Add(this.lblZones);
            this.tpMotion.Controls.Add(this.picZones);
            this.tpMotion.Controls.Add(this.btnClearZones);
            this.tpMotion.Controls.Add(this.btnRefreshPicture);
            this.tpMotion.BackColor = System.Drawing.Color.White;
            this.tpMotion.Location = new System.Drawing.Point(4, 23);
            this.tpMotion.Padding = new System.Windows.Forms.Padding(3);
            this.tpMotion.Size = new System.Drawing.Size(628, 463);
            this.tpMotion.TabIndex = 2;
            this.tpMotion.Text = "Motion detection";
            this.tpMotion.Name = "tpMotion";
            // 
            // tpSchedule
            // 
            this.tpSchedule.Controls.Add(this.ckbScheduleActive);
            this.tpSchedule.Controls.Add(this.lvSchedule);
            this.tpSchedule.Controls.Add(this.ckbSun);
            this.tpSchedule.Controls.Add(this.ckbMon);
            this.tpSchedule.Controls.Add(this.ckbTue);
            this.tpSchedule.Controls.Add(this.ckbWed);
            this.tpSchedule.Controls.Add(this.ckbThu);
            this.tpSchedule.Controls.Add(this.ckbFri);
            this.tpSchedule.Controls.Add(this.ckbSat);
            this.tpSchedule.Controls.Add(this.lblStart);
            this.tpSchedule.Controls.Add(this.dtpStart);
            this.tpSchedule.Controls.Add(this.lblStop);
            this.tpSchedule.Controls.Add(this.dtpStop);
            this.tpSchedule.Controls.Add(this.cbEvent);
            this.tpSchedule.Controls.Add(this.btnAddEntry);
            this.tpSchedule.Controls.Add(this.btnRemoveEntry);
            this.tpSchedule.Controls.Add(this.btnToggleEntry);
            this.tpSchedule.BackColor = System.Drawing.Color.White;
            this.tpSchedule.Location = new System.Drawing.Point(4, 23);
            this.tpSchedule.Padding = new System.Windows.Forms.Padding(3);
            this.tpSchedule.Size = new System.Drawing.Size(628, 463);
            this.tpSchedule.TabIndex = 3;
            this.tpSchedule.Text = "Schedule";
            this.tpSchedule.Name = "tpSchedule";
            // 
            // tpUpload
            // 
            this.tpUpload.Controls.Add(this.ckbUpload);
            this.tpUpload.Controls.Add(this.ckbPauseUpload);
            this.tpUpload.Controls.Add(this.lblUploadFrequency);
            this.tpUpload.Controls.Add(this.cbUploadFrequency);
            this.tpUpload.Controls.Add(this.gbYoutube);
            this.tpUpload.BackColor = System.Drawing.Color.White;
            this.tpUpload.Location = new System.Drawing.Point(4, 23);
            this.tpUpload.Padding = new System.Windows.Forms.Padding(3);
            this.tpUpload.Size = new System.Drawing.Size(628, 463);
            this.tpUpload.TabIndex = 4;
            this.tpUpload.Text = "Upload";
            this.tpUpload.Name = "tpUpload";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(15, 18);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Camera name:";
            this.lblName.Name = "lblName";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(140, 15);
            this.tbName.Size = new System.Drawing.Size(300, 22);
            this.tbName.TabIndex = 1;
            this.tbName.Name = "tbName";
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new System.Drawing.Point(15, 52);
            this.lblSource.TabIndex = 2;
            this.lblSource.Text = "Source:";
            this.lblSource.Name = "lblSource";
            // 
            // lblSourceValue
            // 
            this.lblSourceValue.Location = new System.Drawing.Point(140, 52);
            this.lblSourceValue.Size = new System.Drawing.Size(340, 32);
            this.lblSourceValue.TabIndex = 3;
            this.lblSourceValue.Text = "";
            this.lblSourceValue.AutoEllipsis = true;
            this.lblSourceValue.Name = "lblSourceValue";
            // 
            // btnChangeSource
            // 
            this.btnChangeSource.Location = new System.Drawing.Point(490, 47);
            this.btnChangeSource.Size = new System.Drawing.Size(120, 25);
            this.btnChangeSource.TabIndex = 4;
            this.btnChangeSource.Text = "Change source...";
            this.btnChangeSource.UseVisualStyleBackColor = true;
            this.btnChangeSource.Name = "btnChangeSource";
            this.btnChangeSource.Click += new System.EventHandler(this.btnChangeSource_Click);
            // 
            // ckbRotate
            // 
            this.ckbRotate.AutoSize = true;
            this.ckbRotate.Location = new System.Drawing.Point(140, 95);
            this.ckbRotate.TabIndex = 5;
            this.ckbRotate.Text = "Rotate 90 degrees";
            this.ckbRotate.UseVisualStyleBackColor = true;
            this.ckbRotate.Name = "ckbRotate";
            // 
            // ckbFlipX
            // 
            this.ckbFlipX.AutoSize = true;
            this.ckbFlipX.Location = new System.Drawing.Point(290, 95);
            this.ckbFlipX.TabIndex = 6;
            this.ckbFlipX.Text = "Flip horizontally";
            this.ckbFlipX.UseVisualStyleBackColor = true;
            this.ckbFlipX.Name = "ckbFlipX";
            // 
            // ckbFlipY
            // 
            this.ckbFlipY.AutoSize = true;
            this.ckbFlipY.Location = new System.Drawing.Point(440, 95);
            this.ckbFlipY.TabIndex = 7;
            this.ckbFlipY.Text = "Flip vertically";
            this.ckbFlipY.UseVisualStyleBackColor = true;
            this.ckbFlipY.Name = "ckbFlipY";
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.AutoSize = true;
            this.lblDateFormat.Location = new System.Drawing.Point(15, 133);
            this.lblDateFormat.TabIndex = 8;
            this.lblDateFormat.Text = "Time stamp:";
            this.lblDateFormat.Name = "lblDateFormat";
            // 
            // cbDateFormat
            // 
            this.cbDateFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDateFormat.FormattingEnabled = true;
            this.cbDateFormat.Location = new System.Drawing.Point(140, 130);
            this.cbDateFormat.Size = new System.Drawing.Size(250, 22);
            this.cbDateFormat.TabIndex = 9;
            this.cbDateFormat.Name = "cbDateFormat";
            // 
            // lblWatermark
            // 
            this.lblWatermark.AutoSize = true;
            this.lblWatermark.Location = new System.Drawing.Point(15, 166);
            this.lblWatermark.TabIndex = 10;
            this.lblWatermark.Text = "Text on the picture:";
            this.lblWatermark.Name = "lblWatermark";
            // 
            // tbWatermark
            // 
            this.tbWatermark.Location = new System.Drawing.Point(140, 163);
            this.tbWatermark.Size = new System.Drawing.Size(300, 22);
            this.tbWatermark.TabIndex = 11;
            this.tbWatermark.Name = "tbWatermark";
            // 
            // ckbTCP
            // 
            this.ckbTCP.AutoSize = true;
            this.ckbTCP.Location = new System.Drawing.Point(140, 198);
            this.ckbTCP.TabIndex = 12;
            this.ckbTCP.Text = "Use TCP for the RTSP stream";
            this.ckbTCP.UseVisualStyleBackColor = true;
            this.ckbTCP.Name = "ckbTCP";
            // 
            // ckbHWDecode
            // 
            this.ckbHWDecode.AutoSize = true;
            this.ckbHWDecode.Location = new System.Drawing.Point(140, 225);
            this.ckbHWDecode.TabIndex = 13;
            this.ckbHWDecode.Text = "Hardware video decoding";
            this.ckbHWDecode.UseVisualStyleBackColor = true;
            this.ckbHWDecode.Name = "ckbHWDecode";
            // 
            // lblLicenses
            // 
            this.lblLicenses.Location = new System.Drawing.Point(15, 270);
            this.lblLicenses.Size = new System.Drawing.Size(600, 16);
            this.lblLicenses.TabIndex = 14;
            this.lblLicenses.Text = "";
            this.lblLicenses.Name = "lblLicenses";
            // 
            // lkOrderLicenses
            // 
            this.lkOrderLicenses.AutoSize = true;
            this.lkOrderLicenses.Location = new System.Drawing.Point(15, 292);
            this.lkOrderLicenses.TabIndex = 15;
            this.lkOrderLicenses.TabStop = true;
            this.lkOrderLicenses.Text = "Order more licenses";
            this.lkOrderLicenses.Name = "lkOrderLicenses";
            this.lkOrderLicenses.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkOrderLicenses_LinkClicked);
            // 
            // lblPTZ
            // 
            this.lblPTZ.AutoSize = true;
            this.lblPTZ.Location = new System.Drawing.Point(15, 333);
            this.lblPTZ.TabIndex = 16;
            this.lblPTZ.Text = "PTZ model:";
            this.lblPTZ.Name = "lblPTZ";
            // 
            // cbPTZ
            // 
            this.cbPTZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPTZ.FormattingEnabled = true;
            this.cbPTZ.Location = new System.Drawing.Point(140, 330);
            this.cbPTZ.Size = new System.Drawing.Size(250, 22);
            this.cbPTZ.TabIndex = 17;
            this.cbPTZ.Name = "cbPTZ";
            // 
            // lblPTZChannel
            // 
            this.lblPTZChannel.AutoSize = true;
            this.lblPTZChannel.Location = new System.Drawing.Point(400, 333);
            this.lblPTZChannel.TabIndex = 18;
            this.lblPTZChannel.Text = "Channel:";
            this.lblPTZChannel.Name = "lblPTZChannel";
            // 
            // tbPTZChannel
            // 
            this.tbPTZChannel.Location = new System.Drawing.Point(465, 330);
            this.tbPTZChannel.Size = new System.Drawing.Size(60, 22);
            this.tbPTZChannel.TabIndex = 19;
            this.tbPTZChannel.Name = "tbPTZChannel";
            // 
            // ckbRecord
            // 
            this.ckbRecord.AutoSize = true;
            this.ckbRecord.Location = new System.Drawing.Point(15, 15);
            this.ckbRecord.TabIndex = 0;
            this.ckbRecord.Text = "Record this camera";
            this.ckbRecord.UseVisualStyleBackColor = true;
            this.ckbRecord.Name = "ckbRecord";
            // 
            // rbVideo
            // 
            this.rbVideo.AutoSize = true;
            this.rbVideo.Location = new System.Drawing.Point(15, 48);
            this.rbVideo.TabIndex = 1;
            this.rbVideo.TabStop = true;
            this.rbVideo.Text = "Video clips";
            this.rbVideo.UseVisualStyleBackColor = true;
            this.rbVideo.Name = "rbVideo";
            this.rbVideo.CheckedChanged += new System.EventHandler(this.rbVideo_CheckedChanged);
            // 
            // lblClip
            // 
            this.lblClip.AutoSize = true;
            this.lblClip.Location = new System.Drawing.Point(200, 50);
            this.lblClip.TabIndex = 2;
            this.lblClip.Text = "Clip length (seconds):";
            this.lblClip.Name = "lblClip";
            // 
            // numClipSeconds
            // 
            this.numClipSeconds.Location = new System.Drawing.Point(380, 46);
            this.numClipSeconds.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numClipSeconds.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numClipSeconds.Size = new System.Drawing.Size(80, 22);
            this.numClipSeconds.TabIndex = 3;
            this.numClipSeconds.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numClipSeconds.Name = "numClipSeconds";
            // 
            // rbImages
            // 
            this.rbImages.AutoSize = true;
            this.rbImages.Location = new System.Drawing.Point(15, 80);
            this.rbImages.TabIndex = 4;
            this.rbImages.TabStop = true;
            this.rbImages.Text = "Pictures";
            this.rbImages.UseVisualStyleBackColor = true;
            this.rbImages.Name = "rbImages";
            // 
            // lblImage
            // 
            this.lblImage.AutoSize = true;
            this.lblImage.Location = new System.Drawing.Point(200, 82);
            this.lblImage.TabIndex = 5;
            this.lblImage.Text = "A picture every (seconds):";
            this.lblImage.Name = "lblImage";
            // 
            // numImageSeconds
            // 
            this.numImageSeconds.Location = new System.Drawing.Point(380, 78);
            this.numImageSeconds.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numImageSeconds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numImageSeconds.Size = new System.Drawing.Size(80, 22);
            this.numImageSeconds.TabIndex = 6;
            this.numImageSeconds.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numImageSeconds.Name = "numImageSeconds";
            // 
            // lblFramerate
            // 
            this.lblFramerate.AutoSize = true;
            this.lblFramerate.Location = new System.Drawing.Point(15, 118);
            this.lblFramerate.TabIndex = 7;
            this.lblFramerate.Text = "Frames per second:";
            this.lblFramerate.Name = "lblFramerate";
            // 
            // numFramerate
            // 
            this.numFramerate.Location = new System.Drawing.Point(200, 115);
            this.numFramerate.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numFramerate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numFramerate.Size = new System.Drawing.Size(80, 22);
            this.numFramerate.TabIndex = 8;
            this.numFramerate.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numFramerate.Name = "numFramerate";
            // 
            // lblRecordSize
            // 
            this.lblRecordSize.AutoSize = true;
            this.lblRecordSize.Location = new System.Drawing.Point(15, 151);
            this.lblRecordSize.TabIndex = 9;
            this.lblRecordSize.Text = "Record size:";
            this.lblRecordSize.Name = "lblRecordSize";
            // 
            // cbRecordSize
            // 
            this.cbRecordSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRecordSize.FormattingEnabled = true;
            this.cbRecordSize.Location = new System.Drawing.Point(200, 148);
            this.cbRecordSize.Size = new System.Drawing.Size(150, 22);
            this.cbRecordSize.TabIndex = 10;
            this.cbRecordSize.Name = "cbRecordSize";
            // 
            // lblQuality
            // 
            this.lblQuality.AutoSize = true;
            this.lblQuality.Location = new System.Drawing.Point(15, 184);
            this.lblQuality.TabIndex = 11;
            this.lblQuality.Text = "Quality (0-5):";
            this.lblQuality.Name = "lblQuality";
            // 
            // numQuality
            // 
            this.numQuality.Location = new System.Drawing.Point(200, 181);
            this.numQuality.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numQuality.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numQuality.Size = new System.Drawing.Size(80, 22);
            this.numQuality.TabIndex = 12;
            this.numQuality.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numQuality.Name = "numQuality";
            // 
            // ckbRecordAudio
            // 
            this.ckbRecordAudio.AutoSize = true;
            this.ckbRecordAudio.Location = new System.Drawing.Point(15, 216);
            this.ckbRecordAudio.TabIndex = 13;
            this.ckbRecordAudio.Text = "Record sound";
            this.ckbRecordAudio.UseVisualStyleBackColor = true;
            this.ckbRecordAudio.Name = "ckbRecordAudio";
            // 
            // ckbLocalRecord
            // 
            this.ckbLocalRecord.AutoSize = true;
            this.ckbLocalRecord.Location = new System.Drawing.Point(15, 246);
            this.ckbLocalRecord.TabIndex = 14;
            this.ckbLocalRecord.Text = "Also keep a local copy of the camera's RTSP stream";
            this.ckbLocalRecord.UseVisualStyleBackColor = true;
            this.ckbLocalRecord.Name = "ckbLocalRecord";
            // 
            // rbRecordMotion
            // 
            this.rbRecordMotion.AutoSize = true;
            this.rbRecordMotion.Location = new System.Drawing.Point(15, 12);
            this.rbRecordMotion.TabIndex = 0;
            this.rbRecordMotion.TabStop = true;
            this.rbRecordMotion.Text = "Record when motion is detected";
            this.rbRecordMotion.UseVisualStyleBackColor = true;
            this.rbRecordMotion.Name = "rbRecordMotion";
            // 
            // rbRecordAlways
            // 
            this.rbRecordAlways.AutoSize = true;
            this.rbRecordAlways.Location = new System.Drawing.Point(300, 12);
            this.rbRecordAlways.TabIndex = 1;
            this.rbRecordAlways.TabStop = true;
            this.rbRecordAlways.Text = "Record all the time";
            this.rbRecordAlways.UseVisualStyleBackColor = true;
            this.rbRecordAlways.Name = "rbRecordAlways";
            // 
            // ckbMotion
            // 
            this.ckbMotion.AutoSize = true;
            this.ckbMotion.Location = new System.Drawing.Point(15, 40);
            this.ckbMotion.TabIndex = 2;
            this.ckbMotion.Text = "Detect motion in the picture";
            this.ckbMotion.UseVisualStyleBackColor = true;
            this.ckbMotion.Name = "ckbMotion";
            // 
            // lblSensitivity
            // 
            this.lblSensitivity.AutoSize = true;
            this.lblSensitivity.Location = new System.Drawing.Point(15, 72);
            this.lblSensitivity.TabIndex = 3;
            this.lblSensitivity.Text = "Sensitivity:";
            this.lblSensitivity.Name = "lblSensitivity";
            // 
            // trkSensitivity
            // 
            this.trkSensitivity.Location = new System.Drawing.Point(120, 64);
            this.trkSensitivity.Maximum = 100;
            this.trkSensitivity.Size = new System.Drawing.Size(200, 45);
            this.trkSensitivity.TabIndex = 4;
            this.trkSensitivity.TickFrequency = 10;
            this.trkSensitivity.Value = 50;
            this.trkSensitivity.Name = "trkSensitivity";
            // 
            // ckbAudio
            // 
            this.ckbAudio.AutoSize = true;
            this.ckbAudio.Location = new System.Drawing.Point(340, 40);
            this.ckbAudio.TabIndex = 5;
            this.ckbAudio.Text = "Sound counts as motion";
            this.ckbAudio.UseVisualStyleBackColor = true;
            this.ckbAudio.Name = "ckbAudio";
            // 
            // lblAudioSensitivity
            // 
            this.lblAudioSensitivity.AutoSize = true;
            this.lblAudioSensitivity.Location = new System.Drawing.Point(340, 72);
            this.lblAudioSensitivity.TabIndex = 6;
            this.lblAudioSensitivity.Text = "Sound sensitivity:";
            this.lblAudioSensitivity.Name = "lblAudioSensitivity";
            // 
            // trkAudioSensitivity
            // 
            this.trkAudioSensitivity.Location = new System.Drawing.Point(455, 64);
            this.trkAudioSensitivity.Maximum = 100;
            this.trkAudioSensitivity.Size = new System.Drawing.Size(160, 45);
            this.trkAudioSensitivity.TabIndex = 7;
            this.trkAudioSensitivity.TickFrequency = 10;
            this.trkAudioSensitivity.Value = 50;
            this.trkAudioSensitivity.Name = "trkAudioSensitivity";
            // 
            // lblZones
            // 
            this.lblZones.Location = new System.Drawing.Point(15, 110);
            this.lblZones.Size = new System.Drawing.Size(600, 16);
            this.lblZones.TabIndex = 8;
            this.lblZones.Text = "Motion zones: drag on the picture to add one. Without zones the whole picture counts.";
            this.lblZones.Name = "lblZones";
            // 
            // picZones
            // 
            this.picZones.BackColor = System.Drawing.Color.Black;
            this.picZones.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picZones.Cursor = System.Windows.Forms.Cursors.Cross;
            this.picZones.Location = new System.Drawing.Point(15, 130);
            this.picZones.Size = new System.Drawing.Size(400, 300);
            this.picZones.TabIndex = 9;
            this.picZones.TabStop = false;
            this.picZones.Name = "picZones";
            this.picZones.Paint += new System.Windows.Forms.PaintEventHandler(this.picZones_Paint);
            this.picZones.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picZones_MouseDown);
            this.picZones.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picZones_MouseMove);
            this.picZones.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picZones_MouseUp);
            // 
            // btnClearZones
            // 
            this.btnClearZones.Location = new System.Drawing.Point(430, 130);
            this.btnClearZones.Size = new System.Drawing.Size(150, 25);
            this.btnClearZones.TabIndex = 10;
            this.btnClearZones.Text = "Clear zones";
            this.btnClearZones.UseVisualStyleBackColor = true;
            this.btnClearZones.Name = "btnClearZones";
            this.btnClearZones.Click += new System.EventHandler(this.btnClearZones_Click);
            // 
            // btnRefreshPicture
            // 
            this.btnRefreshPicture.Location = new System.Drawing.Point(430, 162);
            this.btnRefreshPicture.Size = new System.Drawing.Size(150, 25);
            this.btnRefreshPicture.TabIndex = 11;
            this.btnRefreshPicture.Text = "Refresh picture";
            this.btnRefreshPicture.UseVisualStyleBackColor = true;
            this.btnRefreshPicture.Name = "btnRefreshPicture";
            this.btnRefreshPicture.Click += new System.EventHandler(this.btnRefreshPicture_Click);
            // 
            // ckbScheduleActive
            // 
            this.ckbScheduleActive.AutoSize = true;
            this.ckbScheduleActive.Location = new System.Drawing.Point(15, 12);
            this.ckbScheduleActive.TabIndex = 0;
            this.ckbScheduleActive.Text = "Use the schedule (record only at the scheduled times)";
            this.ckbScheduleActive.UseVisualStyleBackColor = true;
            this.ckbScheduleActive.Name = "ckbScheduleActive";
            // 
            // lvSchedule
            // 
            this.lvSchedule.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDays,
            this.chStart,
            this.chStop,
            this.chEvent,
            this.chState});
            this.lvSchedule.FullRowSelect = true;
            this.lvSchedule.HideSelection = false;
            this.lvSchedule.Location = new System.Drawing.Point(15, 40);
            this.lvSchedule.MultiSelect = false;
            this.lvSchedule.Size = new System.Drawing.Size(600, 200);
            this.lvSchedule.TabIndex = 1;
            this.lvSchedule.UseCompatibleStateImageBehavior = false;
            this.lvSchedule.View = System.Windows.Forms.View.Details;
            this.lvSchedule.Name = "lvSchedule";
            // 
            // chDays
            // 
            this.chDays.Text = "Days";
            this.chDays.Width = 220;
            // 
            // chStart
            // 
            this.chStart.Text = "Start";
            this.chStart.Width = 70;
            // 
            // chStop
            // 
            this.chStop.Text = "Stop";
            this.chStop.Width = 70;
            // 
            // chEvent
            // 
            this.chEvent.Text = "Event";
            this.chEvent.Width = 130;
            // 
            // chState
            // 
            this.chState.Text = "State";
            this.chState.Width = 90;
            // 
            // ckbSun
            // 
            this.ckbSun.AutoSize = true;
            this.ckbSun.Location = new System.Drawing.Point(15, 255);
            this.ckbSun.TabIndex = 2;
            this.ckbSun.Text = "Sun";
            this.ckbSun.UseVisualStyleBackColor = true;
            this.ckbSun.Checked = true;
            this.ckbSun.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbSun.Name = "ckbSun";
            // 
            // ckbMon
            // 
            this.ckbMon.AutoSize = true;
            this.ckbMon.Location = new System.Drawing.Point(80, 255);
            this.ckbMon.TabIndex = 3;
            this.ckbMon.Text = "Mon";
            this.ckbMon.UseVisualStyleBackColor = true;
            this.ckbMon.Checked = true;
            this.ckbMon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbMon.Name = "ckbMon";
            // 
            // ckbTue
            // 
            this.ckbTue.AutoSize = true;
            this.ckbTue.Location = new System.Drawing.Point(145, 255);
            this.ckbTue.TabIndex = 4;
            this.ckbTue.Text = "Tue";
            this.ckbTue.UseVisualStyleBackColor = true;
            this.ckbTue.Checked = true;
            this.ckbTue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbTue.Name = "ckbTue";
            // 
            // ckbWed
            // 
            this.ckbWed.AutoSize = true;
            this.ckbWed.Location = new System.Drawing.Point(210, 255);
            this.ckbWed.TabIndex = 5;
            this.ckbWed.Text = "Wed";
            this.ckbWed.UseVisualStyleBackColor = true;
            this.ckbWed.Checked = true;
            this.ckbWed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbWed.Name = "ckbWed";
            // 
            // ckbThu
            // 
            this.ckbThu.AutoSize = true;
            this.ckbThu.Location = new System.Drawing.Point(275, 255);
            this.ckbThu.TabIndex = 6;
            this.ckbThu.Text = "Thu";
            this.ckbThu.UseVisualStyleBackColor = true;
            this.ckbThu.Checked = true;
            this.ckbThu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbThu.Name = "ckbThu";
            // 
            // ckbFri
            // 
            this.ckbFri.AutoSize = true;
            this.ckbFri.Location = new System.Drawing.Point(340, 255);
            this.ckbFri.TabIndex = 7;
            this.ckbFri.Text = "Fri";
            this.ckbFri.UseVisualStyleBackColor = true;
            this.ckbFri.Checked = true;
            this.ckbFri.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbFri.Name = "ckbFri";
            // 
            // ckbSat
            // 
            this.ckbSat.AutoSize = true;
            this.ckbSat.Location = new System.Drawing.Point(405, 255);
            this.ckbSat.TabIndex = 8;
            this.ckbSat.Text = "Sat";
            this.ckbSat.UseVisualStyleBackColor = true;
            this.ckbSat.Checked = true;
            this.ckbSat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbSat.Name = "ckbSat";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(15, 291);
            this.lblStart.TabIndex = 9;
            this.lblStart.Text = "From:";
            this.lblStart.Name = "lblStart";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "HH:mm";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(60, 287);
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.Size = new System.Drawing.Size(80, 22);
            this.dtpStart.TabIndex = 10;
            this.dtpStart.Value = System.DateTime.Today;
            this.dtpStart.Name = "dtpStart";
            // 
            // lblStop
            // 
            this.lblStop.AutoSize = true;
            this.lblStop.Location = new System.Drawing.Point(160, 291);
            this.lblStop.TabIndex = 11;
            this.lblStop.Text = "To:";
            this.lblStop.Name = "lblStop";
            // 
            // dtpStop
            // 
            this.dtpStop.CustomFormat = "HH:mm";
            this.dtpStop.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStop.Location = new System.Drawing.Point(190, 287);
            this.dtpStop.ShowUpDown = true;
            this.dtpStop.Size = new System.Drawing.Size(80, 22);
            this.dtpStop.TabIndex = 12;
            this.dtpStop.Value = System.DateTime.Today.AddHours(23).AddMinutes(59);
            this.dtpStop.Name = "dtpStop";
            // 
            // cbEvent
            // 
            this.cbEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEvent.FormattingEnabled = true;
            this.cbEvent.Location = new System.Drawing.Point(290, 287);
            this.cbEvent.Size = new System.Drawing.Size(150, 22);
            this.cbEvent.TabIndex = 13;
            this.cbEvent.Name = "cbEvent";
            // 
            // btnAddEntry
            // 
            this.btnAddEntry.Location = new System.Drawing.Point(15, 325);
            this.btnAddEntry.Size = new System.Drawing.Size(100, 25);
            this.btnAddEntry.TabIndex = 14;
            this.btnAddEntry.Text = "Add";
            this.btnAddEntry.UseVisualStyleBackColor = true;
            this.btnAddEntry.Name = "btnAddEntry";
            this.btnAddEntry.Click += new System.EventHandler(this.btnAddEntry_Click);
            // 
            // btnRemoveEntry
            // 
            this.btnRemoveEntry.Location = new System.Drawing.Point(125, 325);
            this.btnRemoveEntry.Size = new System.Drawing.Size(100, 25);
            this.btnRemoveEntry.TabIndex = 15;
            this.btnRemoveEntry.Text = "Remove";
            this.btnRemoveEntry.UseVisualStyleBackColor = true;
            this.btnRemoveEntry.Name = "btnRemoveEntry";
            this.btnRemoveEntry.Click += new System.EventHandler(this.btnRemoveEntry_Click);
            // 
            // btnToggleEntry
            // 
            this.btnToggleEntry.Location = new System.Drawing.Point(235, 325);
            this.btnToggleEntry.Size = new System.Drawing.Size(130, 25);
            this.btnToggleEntry.TabIndex = 16;
            this.btnToggleEntry.Text = "Active / inactive";
            this.btnToggleEntry.UseVisualStyleBackColor = true;
            this.btnToggleEntry.Name = "btnToggleEntry";
            this.btnToggleEntry.Click += new System.EventHandler(this.btnToggleEntry_Click);
            // 
            // ckbUpload
            // 
            this.ckbUpload.AutoSize = true;
            this.ckbUpload.Location = new System.Drawing.Point(15, 15);
            this.ckbUpload.TabIndex = 0;
            this.ckbUpload.Text = "Upload recordings to the cloud";
            this.ckbUpload.UseVisualStyleBackColor = true;
            this.ckbUpload.Name = "ckbUpload";
            // 
            // ckbPauseUpload
            // 
            this.ckbPauseUpload.AutoSize = true;
            this.ckbPauseUpload.Location = new System.Drawing.Point(15, 45);
            this.ckbPauseUpload.TabIndex = 1;
            this.ckbPauseUpload.Text = "Pause uploading";
            this.ckbPauseUpload.UseVisualStyleBackColor = true;
            this.ckbPauseUpload.Name = "ckbPauseUpload";
            // 
            // lblUploadFrequency
            // 
            this.lblUploadFrequency.AutoSize = true;
            this.lblUploadFrequency.Location = new System.Drawing.Point(15, 80);
            this.lblUploadFrequency.TabIndex = 2;
            this.lblUploadFrequency.Text = "Upload:";
            this.lblUploadFrequency.Name = "lblUploadFrequency";
            // 
            // cbUploadFrequency
            // 
            this.cbUploadFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUploadFrequency.FormattingEnabled = true;
            this.cbUploadFrequency.Location = new System.Drawing.Point(120, 77);
            this.cbUploadFrequency.Size = new System.Drawing.Size(300, 22);
            this.cbUploadFrequency.TabIndex = 3;
            this.cbUploadFrequency.Name = "cbUploadFrequency";
            // 
            // gbYoutube
            // 
            this.gbYoutube.Controls.Add(this.ckbYoutube);
            this.gbYoutube.Controls.Add(this.ckbYoutubePublic);
            this.gbYoutube.Controls.Add(this.lblTags);
            this.gbYoutube.Controls.Add(this.tbYoutubeTags);
            this.gbYoutube.Location = new System.Drawing.Point(15, 120);
            this.gbYoutube.Size = new System.Drawing.Size(600, 120);
            this.gbYoutube.TabIndex = 4;
            this.gbYoutube.TabStop = false;
            this.gbYoutube.Text = "YouTube";
            this.gbYoutube.Name = "gbYoutube";
            // 
            // ckbYoutube
            // 
            this.ckbYoutube.AutoSize = true;
            this.ckbYoutube.Location = new System.Drawing.Point(15, 25);
            this.ckbYoutube.TabIndex = 0;
            this.ckbYoutube.Text = "Upload recordings to YouTube";
            this.ckbYoutube.UseVisualStyleBackColor = true;
            this.ckbYoutube.Name = "ckbYoutube";
            // 
            // ckbYoutubePublic
            // 
            this.ckbYoutubePublic.AutoSize = true;
            this.ckbYoutubePublic.Location = new System.Drawing.Point(15, 55);
            this.ckbYoutubePublic.TabIndex = 1;
            this.ckbYoutubePublic.Text = "Public videos";
            this.ckbYoutubePublic.UseVisualStyleBackColor = true;
            this.ckbYoutubePublic.Name = "ckbYoutubePublic";
            // 
            // lblTags
            // 
            this.lblTags.AutoSize = true;
            this.lblTags.Location = new System.Drawing.Point(15, 88);
            this.lblTags.TabIndex = 2;
            this.lblTags.Text = "Tags:";
            this.lblTags.Name = "lblTags";
            // 
            // tbYoutubeTags
            // 
            this.tbYoutubeTags.Location = new System.Drawing.Point(80, 85);
            this.tbYoutubeTags.Size = new System.Drawing.Size(500, 22);
            this.tbYoutubeTags.TabIndex = 3;
            this.tbYoutubeTags.Name = "tbYoutubeTags";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(430, 527);
            this.btnOK.Size = new System.Drawing.Size(95, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(535, 527);
            this.btnCancel.Size = new System.Drawing.Size(95, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // CameraSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 560);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "Camera settings";
            this.Controls.Add(this.tcSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "CameraSettings";
            this.Load += new System.EventHandler(this.CameraSettings_Load);
            this.Controls.SetChildIndex(this.tcSettings, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numClipSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numImageSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFramerate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkAudioSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picZones)).EndInit();
            this.gbYoutube.ResumeLayout(false);
            this.gbYoutube.PerformLayout();
            this.lvSchedule.ResumeLayout(false);
            this.tpUpload.ResumeLayout(false);
            this.tpUpload.PerformLayout();
            this.tpSchedule.ResumeLayout(false);
            this.tpSchedule.PerformLayout();
            this.tpMotion.ResumeLayout(false);
            this.tpMotion.PerformLayout();
            this.tpRecording.ResumeLayout(false);
            this.tpRecording.PerformLayout();
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tcSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tcSettings;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpRecording;
        private System.Windows.Forms.TabPage tpMotion;
        private System.Windows.Forms.TabPage tpSchedule;
        private System.Windows.Forms.TabPage tpUpload;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Label lblSourceValue;
        private System.Windows.Forms.Button btnChangeSource;
        private System.Windows.Forms.CheckBox ckbRotate;
        private System.Windows.Forms.CheckBox ckbFlipX;
        private System.Windows.Forms.CheckBox ckbFlipY;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.ComboBox cbDateFormat;
        private System.Windows.Forms.Label lblWatermark;
        private System.Windows.Forms.TextBox tbWatermark;
        private System.Windows.Forms.CheckBox ckbTCP;
        private System.Windows.Forms.CheckBox ckbHWDecode;
        private System.Windows.Forms.Label lblLicenses;
        private System.Windows.Forms.LinkLabel lkOrderLicenses;
        private System.Windows.Forms.Label lblPTZ;
        private System.Windows.Forms.ComboBox cbPTZ;
        private System.Windows.Forms.Label lblPTZChannel;
        private System.Windows.Forms.TextBox tbPTZChannel;
        private System.Windows.Forms.CheckBox ckbRecord;
        private System.Windows.Forms.RadioButton rbVideo;
        private System.Windows.Forms.Label lblClip;
        private System.Windows.Forms.NumericUpDown numClipSeconds;
        private System.Windows.Forms.RadioButton rbImages;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.NumericUpDown numImageSeconds;
        private System.Windows.Forms.Label lblFramerate;
        private System.Windows.Forms.NumericUpDown numFramerate;
        private System.Windows.Forms.Label lblRecordSize;
        private System.Windows.Forms.ComboBox cbRecordSize;
        private System.Windows.Forms.Label lblQuality;
        private System.Windows.Forms.NumericUpDown numQuality;
        private System.Windows.Forms.CheckBox ckbRecordAudio;
        private System.Windows.Forms.CheckBox ckbLocalRecord;
        private System.Windows.Forms.RadioButton rbRecordMotion;
        private System.Windows.Forms.RadioButton rbRecordAlways;
        private System.Windows.Forms.CheckBox ckbMotion;
        private System.Windows.Forms.Label lblSensitivity;
        private System.Windows.Forms.TrackBar trkSensitivity;
        private System.Windows.Forms.CheckBox ckbAudio;
        private System.Windows.Forms.Label lblAudioSensitivity;
        private System.Windows.Forms.TrackBar trkAudioSensitivity;
        private System.Windows.Forms.Label lblZones;
        private System.Windows.Forms.PictureBox picZones;
        private System.Windows.Forms.Button btnClearZones;
        private System.Windows.Forms.Button btnRefreshPicture;
        private System.Windows.Forms.CheckBox ckbScheduleActive;
        private System.Windows.Forms.ListView lvSchedule;
        private System.Windows.Forms.ColumnHeader chDays;
        private System.Windows.Forms.ColumnHeader chStart;
        private System.Windows.Forms.ColumnHeader chStop;
        private System.Windows.Forms.ColumnHeader chEvent;
        private System.Windows.Forms.ColumnHeader chState;
        private System.Windows.Forms.CheckBox ckbSun;
        private System.Windows.Forms.CheckBox ckbMon;
        private System.Windows.Forms.CheckBox ckbTue;
        private System.Windows.Forms.CheckBox ckbWed;
        private System.Windows.Forms.CheckBox ckbThu;
        private System.Windows.Forms.CheckBox ckbFri;
        private System.Windows.Forms.CheckBox ckbSat;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.DateTimePicker dtpStop;
        private System.Windows.Forms.ComboBox cbEvent;
        private System.Windows.Forms.Button btnAddEntry;
        private System.Windows.Forms.Button btnRemoveEntry;
        private System.Windows.Forms.Button btnToggleEntry;
        private System.Windows.Forms.CheckBox ckbUpload;
        private System.Windows.Forms.CheckBox ckbPauseUpload;
        private System.Windows.Forms.Label lblUploadFrequency;
        private System.Windows.Forms.ComboBox cbUploadFrequency;
        private System.Windows.Forms.GroupBox gbYoutube;
        private System.Windows.Forms.CheckBox ckbYoutube;
        private System.Windows.Forms.CheckBox ckbYoutubePublic;
        private System.Windows.Forms.Label lblTags;
        private System.Windows.Forms.TextBox tbYoutubeTags;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
