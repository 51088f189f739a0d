namespace SecCamSystem.Forms
{
	partial class FormSecureScreen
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
			this.picimage = new System.Windows.Forms.PictureBox();
			this.panel7 = new SecCamSystem.Controls.BorderPanel();
			this.borderPanel4 = new SecCamSystem.Controls.BorderPanel();
			this.btnFinish = new System.Windows.Forms.Button();
			this.borderPanel2 = new SecCamSystem.Controls.BorderPanel();
			this.btnBack = new System.Windows.Forms.Button();
			this.tpvideo = new System.Windows.Forms.TabPage();
			this.gbwebcamera = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbEnablewebcam = new System.Windows.Forms.CheckBox();
			this.cbremoteview = new System.Windows.Forms.CheckBox();
			this.myLabel4 = new SecCamSystem.Controls.MyLabel(this.components);
			this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
			this.comsharp = new SecCamSystem.Controls.CustomCombox();
			this.comcapture = new SecCamSystem.Controls.CustomCombox();
			this.comcapabilities = new SecCamSystem.Controls.CustomCombox();
			this.myLabel1 = new SecCamSystem.Controls.MyLabel(this.components);
			this.comwebcam = new SecCamSystem.Controls.CustomCombox();
			this.mlbwebcam = new SecCamSystem.Controls.MyLabel(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comspeaker = new System.Windows.Forms.ComboBox();
			this.commic = new System.Windows.Forms.ComboBox();
			this.mlbmic = new SecCamSystem.Controls.MyLabel(this.components);
			this.mlbscreen = new SecCamSystem.Controls.MyLabel(this.components);
			this.comScreen = new SecCamSystem.Controls.CustomCombox();
			this.mlbspeaker = new SecCamSystem.Controls.MyLabel(this.components);
			this.tcSecureScreen = new System.Windows.Forms.TabControl();
			this.lblConected = new System.Windows.Forms.Label();
			this.lbwebcam = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picimage)).BeginInit();
			this.panel7.SuspendLayout();
			this.borderPanel4.SuspendLayout();
			this.borderPanel2.SuspendLayout();
			this.tpvideo.SuspendLayout();
			this.gbwebcamera.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tcSecureScreen.SuspendLayout();
			this.SuspendLayout();
			// 
			// picimage
			// 
			this.picimage.Image = global::SecCamSystem.Properties.Resources.notfound;
			this.picimage.InitialImage = null;
			this.picimage.Location = new System.Drawing.Point(148, 295);
			this.picimage.Name = "picimage";
			this.picimage.Size = new System.Drawing.Size(378, 232);
			this.picimage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picimage.TabIndex = 5;
			this.picimage.TabStop = false;
			// 
			// panel7
			// 
			this.panel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(232)))), ((int)(((byte)(245)))));
			this.panel7.BackgroundImage = global::SecCamSystem.Properties.Resources.ButtonBg;
			this.panel7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel7.BorderColor = System.Drawing.Color.White;
			this.panel7.BorderThickness = new System.Windows.Forms.Padding(0);
			this.panel7.BottomColor = System.Drawing.Color.Empty;
			this.panel7.Controls.Add(this.borderPanel4);
			this.panel7.Controls.Add(this.borderPanel2);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel7.ForeColor = System.Drawing.Color.Black;
			this.panel7.LeftColor = System.Drawing.Color.Empty;
			this.panel7.Location = new System.Drawing.Point(2, 537);
			this.panel7.Margin = new System.Windows.Forms.Padding(0);
			this.panel7.Name = "panel7";
			this.panel7.RightColor = System.Drawing.Color.Empty;
			this.panel7.Size = new System.Drawing.Size(691, 59);
			this.panel7.TabIndex = 50;
			this.panel7.TopColor = System.Drawing.Color.White;
			// 
			// borderPanel4
			// 
			this.borderPanel4.BackColor = System.Drawing.Color.White;
			this.borderPanel4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
			this.borderPanel4.BorderThickness = new System.Windows.Forms.Padding(0);
			this.borderPanel4.BottomColor = System.Drawing.Color.Empty;
			this.borderPanel4.Controls.Add(this.btnFinish);
			this.borderPanel4.LeftColor = System.Drawing.Color.Empty;
			this.borderPanel4.Location = new System.Drawing.Point(576, 17);
			this.borderPanel4.Name = "borderPanel4";
			this.borderPanel4.RightColor = System.Drawing.Color.Empty;
			this.borderPanel4.Size = new System.Drawing.Size(70, 25);
			this.borderPanel4.TabIndex = 49;
			this.borderPanel4.TopColor = System.Drawing.Color.Empty;
			// 
			// btnFinish
			// 
			this.btnFinish.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnFinish.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnFinish.Location = new System.Drawing.Point(0, 0);
			this.btnFinish.Margin = new System.Windows.Forms.Padding(6);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(70, 25);
			this.btnFinish.TabIndex = 10;
			this.btnFinish.Text = "OK";
			this.btnFinish.UseVisualStyleBackColor = true;
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// borderPanel2
			// 
			this.borderPanel2.BackColor = System.Drawing.Color.White;
			this.borderPanel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
			this.borderPanel2.BorderThickness = new System.Windows.Forms.Padding(0);
			this.borderPanel2.BottomColor = System.Drawing.Color.Empty;
			this.borderPanel2.Controls.Add(this.btnBack);
			this.borderPanel2.LeftColor = System.Drawing.Color.Empty;
			this.borderPanel2.Location = new System.Drawing.Point(456, 17);
			this.borderPanel2.Name = "borderPanel2";
			this.borderPanel2.RightColor = System.Drawing.Color.Empty;
			this.borderPanel2.Size = new System.Drawing.Size(70, 25);
			this.borderPanel2.TabIndex = 47;
			this.borderPanel2.TopColor = System.Drawing.Color.Empty;
			// 
			// btnBack
			// 
			this.btnBack.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnBack.Location = new System.Drawing.Point(0, 0);
			this.btnBack.Margin = new System.Windows.Forms.Padding(6);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(70, 25);
			this.btnBack.TabIndex = 46;
			this.btnBack.Text = "Cancel";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// tpvideo
			// 
			this.tpvideo.Controls.Add(this.gbwebcamera);
			this.tpvideo.Controls.Add(this.groupBox1);
			this.tpvideo.Location = new System.Drawing.Point(4, 23);
			this.tpvideo.Name = "tpvideo";
			this.tpvideo.Padding = new System.Windows.Forms.Padding(3);
			this.tpvideo.Size = new System.Drawing.Size(671, 226);
			this.tpvideo.TabIndex = 0;
			this.tpvideo.Text = "Screen & Audio & Webcam Sources";
			this.tpvideo.UseVisualStyleBackColor = true;
			// 
			// gbwebcamera
			// 
			this.gbwebcamera.Controls.Add(this.label1);
			this.gbwebcamera.Controls.Add(this.cbEnablewebcam);
			this.gbwebcamera.Controls.Add(this.cbremoteview);
			this.gbwebcamera.Controls.Add(this.myLabel4);
			this.gbwebcamera.Controls.Add(this.myLabel2);
			this.gbwebcamera.Controls.Add(this.comsharp);
			this.gbwebcamera.Controls.Add(this.comcapture);
			this.gbwebcamera.Controls.Add(this.comcapabilities);
			this.gbwebcamera.Controls.Add(this.myLabel1);
			this.gbwebcamera.Controls.Add(this.comwebcam);
			this.gbwebcamera.Controls.Add(this.mlbwebcam);
			this.gbwebcamera.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbwebcamera.Location = new System.Drawing.Point(6, 68);
			this.gbwebcamera.Name = "gbwebcamera";
			this.gbwebcamera.Size = new System.Drawing.Size(657, 152);
			this.gbwebcamera.TabIndex = 1;
			this.gbwebcamera.TabStop = false;
			this.gbwebcamera.Text = "Optional";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(316, 14);
			this.label1.TabIndex = 148;
			this.label1.Text = "You can add a small webcam video on the screen video.";
			// 
			// cbEnablewebcam
			// 
			this.cbEnablewebcam.AutoSize = true;
			this.cbEnablewebcam.Checked = true;
			this.cbEnablewebcam.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbEnablewebcam.Location = new System.Drawing.Point(11, 44);
			this.cbEnablewebcam.Name = "cbEnablewebcam";
			this.cbEnablewebcam.Size = new System.Drawing.Size(277, 18);
			this.cbEnablewebcam.TabIndex = 147;
			this.cbEnablewebcam.Text = "Enable Webcam During Screen Recording";
			this.cbEnablewebcam.UseVisualStyleBackColor = true;
			this.cbEnablewebcam.CheckedChanged += new System.EventHandler(this.cbremoteview_CheckedChanged);
			// 
			// cbremoteview
			// 
			this.cbremoteview.AutoSize = true;
			this.cbremoteview.Checked = true;
			this.cbremoteview.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbremoteview.Location = new System.Drawing.Point(11, 128);
			this.cbremoteview.Name = "cbremoteview";
			this.cbremoteview.Size = new System.Drawing.Size(377, 18);
			this.cbremoteview.TabIndex = 146;
			this.cbremoteview.Text = "Automatically start webcam when live view is connected.";
			this.cbremoteview.UseVisualStyleBackColor = true;
			// 
			// myLabel4
			// 
			this.myLabel4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel4.LineDistance = 5;
			this.myLabel4.Location = new System.Drawing.Point(465, 71);
			this.myLabel4.Name = "myLabel4";
			this.myLabel4.Size = new System.Drawing.Size(43, 16);
			this.myLabel4.TabIndex = 145;
			this.myLabel4.Text = "Shape:";
			// 
			// myLabel2
			// 
			this.myLabel2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel2.LineDistance = 5;
			this.myLabel2.Location = new System.Drawing.Point(13, 104);
			this.myLabel2.Name = "myLabel2";
			this.myLabel2.Size = new System.Drawing.Size(53, 16);
			this.myLabel2.TabIndex = 143;
			this.myLabel2.Text = "Record:";
			// 
			// comsharp
			// 
			this.comsharp.DefaultIndex = 0;
			this.comsharp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comsharp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comsharp.FormattingEnabled = true;
			this.comsharp.Items.AddRange(new object[] {
            "Rectangle",
            "Ellipse",
            "Circle"});
			this.comsharp.Location = new System.Drawing.Point(509, 68);
			this.comsharp.Name = "comsharp";
			this.comsharp.Size = new System.Drawing.Size(130, 23);
			this.comsharp.TabIndex = 142;
			this.comsharp.SelectedIndexChanged += new System.EventHandler(this.comsharp_SelectedIndexChanged);
			// 
			// comcapture
			// 
			this.comcapture.DefaultIndex = 0;
			this.comcapture.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comcapture.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comcapture.FormattingEnabled = true;
			this.comcapture.Items.AddRange(new object[] {
            "Always record webcam",
            "Do not record webcam",
            "Record 1 minute/5 minutes",
            "Record 1 minute/10 minutes",
            "Record 1 minute/30 minutes",
            "Record 1 minute/hour"});
			this.comcapture.Location = new System.Drawing.Point(66, 101);
			this.comcapture.Name = "comcapture";
			this.comcapture.Size = new System.Drawing.Size(130, 23);
			this.comcapture.TabIndex = 140;
			// 
			// comcapabilities
			// 
			this.comcapabilities.DefaultIndex = 0;
			this.comcapabilities.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comcapabilities.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comcapabilities.FormattingEnabled = true;
			this.comcapabilities.Location = new System.Drawing.Point(298, 68);
			this.comcapabilities.Name = "comcapabilities";
			this.comcapabilities.Size = new System.Drawing.Size(130, 23);
			this.comcapabilities.TabIndex = 139;
			this.comcapabilities.SelectedIndexChanged += new System.EventHandler(this.comcapabilities_SelectedIndexChanged);
			// 
			// myLabel1
			// 
			this.myLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel1.LineDistance = 5;
			this.myLabel1.Location = new System.Drawing.Point(224, 71);
			this.myLabel1.Name = "myLabel1";
			this.myLabel1.Size = new System.Drawing.Size(71, 16);
			this.myLabel1.TabIndex = 138;
			this.myLabel1.Text = "Capabilities:";
			// 
			// comwebcam
			// 
			this.comwebcam.DefaultIndex = 0;
			this.comwebcam.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comwebcam.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comwebcam.FormattingEnabled = true;
			this.comwebcam.Location = new System.Drawing.Point(66, 68);
			this.comwebcam.Name = "comwebcam";
			this.comwebcam.Size = new System.Drawing.Size(130, 23);
			this.comwebcam.TabIndex = 137;
			this.comwebcam.DropDown += new System.EventHandler(this.comwebcam_DropDown);
			this.comwebcam.SelectedIndexChanged += new System.EventHandler(this.comwebcam_SelectedIndexChanged);
			// 
			// mlbwebcam
			// 
			this.mlbwebcam.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mlbwebcam.LineDistance = 5;
			this.mlbwebcam.Location = new System.Drawing.Point(8, 71);
			this.mlbwebcam.Name = "mlbwebcam";
			this.mlbwebcam.Size = new System.Drawing.Size(58, 16);
			this.mlbwebcam.TabIndex = 136;
			this.mlbwebcam.Text = "Webcam:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.comspeaker);
			this.groupBox1.Controls.Add(this.commic);
			this.groupBox1.Controls.Add(this.mlbmic);
			this.groupBox1.Controls.Add(this.mlbscreen);
			this.groupBox1.Controls.Add(this.comScreen);
			this.groupBox1.Controls.Add(this.mlbspeaker);
			this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(6, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(657, 56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Screen && Audio";
			// 
			// comspeaker
			// 
			this.comspeaker.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comspeaker.FormattingEnabled = true;
			this.comspeaker.Location = new System.Drawing.Point(509, 22);
			this.comspeaker.Name = "comspeaker";
			this.comspeaker.Size = new System.Drawing.Size(130, 22);
			this.comspeaker.TabIndex = 3;
			this.comspeaker.DropDown += new System.EventHandler(this.comspeaker_DropDown);
			this.comspeaker.SelectedIndexChanged += new System.EventHandler(this.comspeaker_SelectedIndexChanged);
			// 
			// commic
			// 
			this.commic.AllowDrop = true;
			this.commic.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.commic.FormattingEnabled = true;
			this.commic.Location = new System.Drawing.Point(298, 22);
			this.commic.Name = "commic";
			this.commic.Size = new System.Drawing.Size(130, 22);
			this.commic.TabIndex = 2;
			this.commic.DropDown += new System.EventHandler(this.commic_DropDown);
			this.commic.SelectedIndexChanged += new System.EventHandler(this.commic_SelectedIndexChanged);
			// 
			// mlbmic
			// 
			this.mlbmic.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mlbmic.LineDistance = 5;
			this.mlbmic.Location = new System.Drawing.Point(224, 25);
			this.mlbmic.Name = "mlbmic";
			this.mlbmic.Size = new System.Drawing.Size(72, 16);
			this.mlbmic.TabIndex = 0;
			this.mlbmic.Text = "Microphone:";
			// 
			// mlbscreen
			// 
			this.mlbscreen.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mlbscreen.LineDistance = 5;
			this.mlbscreen.Location = new System.Drawing.Point(18, 25);
			this.mlbscreen.Name = "mlbscreen";
			this.mlbscreen.Size = new System.Drawing.Size(48, 16);
			this.mlbscreen.TabIndex = 135;
			this.mlbscreen.Text = "Screen:";
			// 
			// comScreen
			// 
			this.comScreen.DefaultIndex = 0;
			this.comScreen.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comScreen.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comScreen.FormattingEnabled = true;
			this.comScreen.Location = new System.Drawing.Point(66, 22);
			this.comScreen.Name = "comScreen";
			this.comScreen.Size = new System.Drawing.Size(130, 23);
			this.comScreen.TabIndex = 134;
			this.comScreen.SelectedIndexChanged += new System.EventHandler(this.comScreen_SelectedIndexChanged);
			// 
			// mlbspeaker
			// 
			this.mlbspeaker.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mlbspeaker.LineDistance = 5;
			this.mlbspeaker.Location = new System.Drawing.Point(453, 25);
			this.mlbspeaker.Name = "mlbspeaker";
			this.mlbspeaker.Size = new System.Drawing.Size(57, 16);
			this.mlbspeaker.TabIndex = 1;
			this.mlbspeaker.Text = "Speaker:";
			// 
			// tcSecureScreen
			// 
			this.tcSecureScreen.Controls.Add(this.tpvideo);
			this.tcSecureScreen.Location = new System.Drawing.Point(8, 36);
			this.tcSecureScreen.Name = "tcSecureScreen";
			this.tcSecureScreen.SelectedIndex = 0;
			this.tcSecureScreen.Size = new System.Drawing.Size(679, 253);
			this.tcSecureScreen.TabIndex = 4;
			// 
			// lblConected
			// 
			this.lblConected.ForeColor = System.Drawing.Color.Red;
			this.lblConected.Location = new System.Drawing.Point(532, 411);
			this.lblConected.Name = "lblConected";
			this.lblConected.Size = new System.Drawing.Size(151, 112);
			this.lblConected.TabIndex = 51;
			this.lblConected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblConected.Visible = false;
			// 
			// lbwebcam
			// 
			this.lbwebcam.ForeColor = System.Drawing.Color.Red;
			this.lbwebcam.Location = new System.Drawing.Point(532, 295);
			this.lbwebcam.Name = "lbwebcam";
			this.lbwebcam.Size = new System.Drawing.Size(151, 105);
			this.lbwebcam.TabIndex = 52;
			this.lbwebcam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbwebcam.Visible = false;
			// 
			// FormSecureScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(695, 598);
			this.Controls.Add(this.lbwebcam);
			this.Controls.Add(this.lblConected);
			this.Controls.Add(this.picimage);
			this.Controls.Add(this.panel7);
			this.Controls.Add(this.tcSecureScreen);
			this.Name = "FormSecureScreen";
			this.Text = "Select screen recording camera source";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSecureScreen_FormClosing);
			this.Load += new System.EventHandler(this.FormSecureScreen_Load_1);
			this.Controls.SetChildIndex(this.tcSecureScreen, 0);
			this.Controls.SetChildIndex(this.panel7, 0);
			this.Controls.SetChildIndex(this.picimage, 0);
			this.Controls.SetChildIndex(this.lblConected, 0);
			this.Controls.SetChildIndex(this.lbwebcam, 0);
			((System.ComponentModel.ISupportInitialize)(this.picimage)).EndInit();
			this.panel7.ResumeLayout(false);
			this.borderPanel4.ResumeLayout(false);
			this.borderPanel2.ResumeLayout(false);
			this.tpvideo.ResumeLayout(false);
			this.gbwebcamera.ResumeLayout(false);
			this.gbwebcamera.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.tcSecureScreen.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.PictureBox picimage;
		private SecCamSystem.Controls.BorderPanel panel7;
		private SecCamSystem.Controls.BorderPanel borderPanel4;
		private System.Windows.Forms.Button btnFinish;
		private SecCamSystem.Controls.BorderPanel borderPanel2;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TabPage tpvideo;
		private System.Windows.Forms.GroupBox gbwebcamera;
		private System.Windows.Forms.CheckBox cbremoteview;
		private Controls.MyLabel myLabel4;
		private Controls.MyLabel myLabel2;
		private Controls.CustomCombox comsharp;
		private Controls.CustomCombox comcapture;
		private Controls.CustomCombox comcapabilities;
		private Controls.MyLabel myLabel1;
		private Controls.CustomCombox comwebcam;
		private Controls.MyLabel mlbwebcam;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comspeaker;
		private System.Windows.Forms.ComboBox commic;
		private Controls.MyLabel mlbmic;
		private Controls.MyLabel mlbscreen;
		private Controls.CustomCombox comScreen;
		private Controls.MyLabel mlbspeaker;
		private System.Windows.Forms.TabControl tcSecureScreen;
		private System.Windows.Forms.Label lblConected;
		private System.Windows.Forms.CheckBox cbEnablewebcam;
		private System.Windows.Forms.Label lbwebcam;
		private System.Windows.Forms.Label label1;

	}
}
