namespace SecCamSystem.Forms
{
    partial class PublishCamera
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishCamera));
            this.labcamera = new System.Windows.Forms.Label();
            this.textBoPublish = new System.Windows.Forms.TextBox();
            this.labName = new System.Windows.Forms.Label();
            this.labPublish = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Save = new System.Windows.Forms.Button();
            this.labURL = new System.Windows.Forms.Label();
            this.linkLabURL = new System.Windows.Forms.LinkLabel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.linkagreement = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.Copy = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.combCategory = new System.Windows.Forms.ComboBox();
            this.copyhtml = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.imageButton2 = new SecCamSystem.Controls.ImageButton();
            this.imageButton1 = new SecCamSystem.Controls.ImageButton();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.linkLabmanage = new System.Windows.Forms.LinkLabel();
            this.Delete = new System.Windows.Forms.Button();
            this.tabselnetor = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labwarn = new System.Windows.Forms.Label();
            this.labwarning = new System.Windows.Forms.Label();
            this.checklive = new System.Windows.Forms.CheckBox();
            this.texturl = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.Publish = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.textkey = new System.Windows.Forms.TextBox();
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabselnetor.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labcamera
            // 
            this.labcamera.AutoSize = true;
            this.labcamera.Location = new System.Drawing.Point(6, 22);
            this.labcamera.Name = "labcamera";
            this.labcamera.Size = new System.Drawing.Size(93, 14);
            this.labcamera.TabIndex = 4;
            this.labcamera.Text = "Camera Name:";
            // 
            // textBoPublish
            // 
            this.textBoPublish.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoPublish.Location = new System.Drawing.Point(119, 56);
            this.textBoPublish.Name = "textBoPublish";
            this.textBoPublish.Size = new System.Drawing.Size(157, 22);
            this.textBoPublish.TabIndex = 5;
            this.textBoPublish.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoPublish_KeyPress);
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labName.Location = new System.Drawing.Point(116, 22);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(44, 14);
            this.labName.TabIndex = 6;
            this.labName.Text = "name1";
            // 
            // labPublish
            // 
            this.labPublish.AutoSize = true;
            this.labPublish.Location = new System.Drawing.Point(6, 59);
            this.labPublish.Name = "labPublish";
            this.labPublish.Size = new System.Drawing.Size(92, 14);
            this.labPublish.TabIndex = 7;
            this.labPublish.Text = "Publish Name:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 14);
            this.label1.TabIndex = 8;
            this.label1.Text = "Description:";
            // 
            // textBoDescription
            // 
            this.textBoDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoDescription.Location = new System.Drawing.Point(119, 98);
            this.textBoDescription.Multiline = true;
            this.textBoDescription.Name = "textBoDescription";
            this.textBoDescription.Size = new System.Drawing.Size(515, 57);
            this.textBoDescription.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 178);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 14);
            this.label3.TabIndex = 10;
            this.label3.Text = "Category:";
            // 
            // Save
            // 
            this.Save.Location = new System.Drawing.Point(544, 572);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(86, 36);
            this.Save.TabIndex = 134;
            this.Save.Text = "Publish";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // labURL
            // 
            this.labURL.AutoSize = true;
            this.labURL.Location = new System.Drawing.Point(6, 23);
            this.labURL.Name = "labURL";
            this.labURL.Size = new System.Drawing.Size(83, 14);
            this.labURL.TabIndex = 135;
            this.labURL.Text = "Publish URL:";
            // 
            // linkLabURL
            // 
            this.linkLabURL.AutoSize = true;
            this.linkLabURL.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabURL.Location = new System.Drawing.Point(116, 23);
            this.linkLabURL.MaximumSize = new System.Drawing.Size(360, 20);
            this.linkLabURL.Name = "linkLabURL";
            this.linkLabURL.Size = new System.Drawing.Size(28, 14);
            this.linkLabURL.TabIndex = 136;
            this.linkLabURL.TabStop = true;
            this.linkLabURL.Text = "URL";
            this.linkLabURL.Click += new System.EventHandler(this.linkLabURL_Click);
            this.linkLabURL.MouseEnter += new System.EventHandler(this.linkLabURL_MouseEnter);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox1.Location = new System.Drawing.Point(119, 205);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(144, 18);
            this.checkBox1.TabIndex = 137;
            this.checkBox1.Text = "Include in SelneTor";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox2.Location = new System.Drawing.Point(119, 229);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(124, 18);
            this.checkBox2.TabIndex = 138;
            this.checkBox2.Text = "Enable Comments";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.Location = new System.Drawing.Point(259, 206);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(107, 14);
            this.linkLabel1.TabIndex = 139;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Published Cameras";
            this.linkLabel1.Click += new System.EventHandler(this.lbPublished_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(9, 255);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(625, 107);
            this.textBox1.TabIndex = 140;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox3.Location = new System.Drawing.Point(116, 367);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(132, 18);
            this.checkBox3.TabIndex = 141;
            this.checkBox3.Text = "Yes, I agree to the";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // linkagreement
            // 
            this.linkagreement.AutoSize = true;
            this.linkagreement.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkagreement.Location = new System.Drawing.Point(244, 368);
            this.linkagreement.Name = "linkagreement";
            this.linkagreement.Size = new System.Drawing.Size(170, 14);
            this.linkagreement.TabIndex = 142;
            this.linkagreement.TabStop = true;
            this.linkagreement.Text = "Camera Publishing Agreement";
            this.linkagreement.Click += new System.EventHandler(this.lbAgreement_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(289, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(226, 14);
            this.label2.TabIndex = 143;
            this.label2.Text = "Must be numbers, letters, -, _ or space.";
            // 
            // Copy
            // 
            this.Copy.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Copy.Location = new System.Drawing.Point(495, 19);
            this.Copy.Name = "Copy";
            this.Copy.Size = new System.Drawing.Size(75, 23);
            this.Copy.TabIndex = 144;
            this.Copy.Text = "Copy URL";
            this.Copy.UseVisualStyleBackColor = true;
            this.Copy.Click += new System.EventHandler(this.Copy_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.combCategory);
            this.groupBox1.Controls.Add(this.labcamera);
            this.groupBox1.Controls.Add(this.labName);
            this.groupBox1.Controls.Add(this.linkagreement);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.checkBox3);
            this.groupBox1.Controls.Add(this.labPublish);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.textBoPublish);
            this.groupBox1.Controls.Add(this.checkBox2);
            this.groupBox1.Controls.Add(this.linkLabel1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBoDescription);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(645, 402);
            this.groupBox1.TabIndex = 145;
            this.groupBox1.TabStop = false;
            // 
            // combCategory
            // 
            this.combCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.combCategory.BackColor = System.Drawing.SystemColors.Window;
            this.combCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combCategory.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.combCategory.FormattingEnabled = true;
            this.combCategory.Items.AddRange(new object[] {
            "Parks and attractions",
            "Pets and animals",
            "Flowers and plants",
            "Stadiums and arenas",
            "Shops, malls and businesses",
            "Weather, sky and clouds",
            "Constructions sites",
            "Traffic",
            "bridges, rivers, ports",
            "Cities",
            "Others"});
            this.combCategory.Location = new System.Drawing.Point(119, 175);
            this.combCategory.Name = "combCategory";
            this.combCategory.Size = new System.Drawing.Size(184, 22);
            this.combCategory.TabIndex = 144;
            // 
            // copyhtml
            // 
            this.copyhtml.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.copyhtml.Location = new System.Drawing.Point(466, 126);
            this.copyhtml.Name = "copyhtml";
            this.copyhtml.Size = new System.Drawing.Size(168, 23);
            this.copyhtml.TabIndex = 145;
            this.copyhtml.Text = "Copy embedded html code";
            this.copyhtml.UseVisualStyleBackColor = true;
            this.copyhtml.Click += new System.EventHandler(this.copyhtml_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(108, 14);
            this.label4.TabIndex = 144;
            this.label4.Text = "Embedded Html:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.imageButton2);
            this.groupBox2.Controls.Add(this.imageButton1);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.copyhtml);
            this.groupBox2.Controls.Add(this.textBox2);
            this.groupBox2.Controls.Add(this.labURL);
            this.groupBox2.Controls.Add(this.linkLabURL);
            this.groupBox2.Controls.Add(this.Copy);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(5, 415);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(645, 154);
            this.groupBox2.TabIndex = 146;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Publish URL";
            // 
            // imageButton2
            // 
            this.imageButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton2.BackImageMouseOver = null;
            this.imageButton2.BackImageNormal = global::SecCamSystem.Properties.Resources.twitter1;
            this.imageButton2.BackImagePress = null;
            this.imageButton2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton2.ForeColor = System.Drawing.Color.White;
            this.imageButton2.ImageDisable = null;
            this.imageButton2.ImageMouseOver = null;
            this.imageButton2.ImageNormal = null;
            this.imageButton2.ImagePress = null;
            this.imageButton2.Location = new System.Drawing.Point(608, 19);
            this.imageButton2.Name = "imageButton2";
            this.imageButton2.Size = new System.Drawing.Size(26, 23);
            this.imageButton2.TabIndex = 148;
            this.imageButton2.TextBoxHint = "";
            this.imageButton2.TextContent = "";
            this.imageButton2.Click += new System.EventHandler(this.imageButton2_Click);
            this.imageButton2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imageButton2_MouseMove);
            // 
            // imageButton1
            // 
            this.imageButton1.BackgroundImage = global::SecCamSystem.Properties.Resources.Facebook1;
            this.imageButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.BackImageMouseOver = null;
            this.imageButton1.BackImageNormal = null;
            this.imageButton1.BackImagePress = null;
            this.imageButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton1.ForeColor = System.Drawing.Color.White;
            this.imageButton1.ImageDisable = null;
            this.imageButton1.ImageMouseOver = null;
            this.imageButton1.ImageNormal = null;
            this.imageButton1.ImagePress = null;
            this.imageButton1.Location = new System.Drawing.Point(576, 19);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(26, 23);
            this.imageButton1.TabIndex = 146;
            this.imageButton1.TextBoxHint = "";
            this.imageButton1.TextContent = "";
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            this.imageButton1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imageButton1_MouseMove);
            // 
            // textBox2
            // 
            this.textBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox2.Location = new System.Drawing.Point(119, 52);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox2.Size = new System.Drawing.Size(515, 72);
            this.textBox2.TabIndex = 145;
            // 
            // linkLabmanage
            // 
            this.linkLabmanage.AutoSize = true;
            this.linkLabmanage.Location = new System.Drawing.Point(11, 579);
            this.linkLabmanage.Name = "linkLabmanage";
            this.linkLabmanage.Size = new System.Drawing.Size(102, 14);
            this.linkLabmanage.TabIndex = 147;
            this.linkLabmanage.TabStop = true;
            this.linkLabmanage.Text = "Manage Publishes";
            this.linkLabmanage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabmanage_LinkClicked);
            // 
            // Delete
            // 
            this.Delete.Location = new System.Drawing.Point(411, 572);
            this.Delete.Name = "Delete";
            this.Delete.Size = new System.Drawing.Size(107, 36);
            this.Delete.TabIndex = 148;
            this.Delete.Text = "Delete Publish";
            this.Delete.UseVisualStyleBackColor = true;
            this.Delete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // tabselnetor
            // 
            this.tabselnetor.Controls.Add(this.tabPage1);
            this.tabselnetor.Controls.Add(this.tabPage2);
            this.tabselnetor.Location = new System.Drawing.Point(7, 1);
            this.tabselnetor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabselnetor.Name = "tabselnetor";
            this.tabselnetor.SelectedIndex = 0;
            this.tabselnetor.Size = new System.Drawing.Size(676, 639);
            this.tabselnetor.TabIndex = 149;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.Save);
            this.tabPage1.Controls.Add(this.Delete);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.linkLabmanage);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage1.Size = new System.Drawing.Size(668, 612);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Publish to SelneTor";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPage2.Size = new System.Drawing.Size(668, 612);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Publish to YouTube";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labwarn);
            this.groupBox3.Controls.Add(this.labwarning);
            this.groupBox3.Controls.Add(this.checklive);
            this.groupBox3.Controls.Add(this.texturl);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.linkLabel4);
            this.groupBox3.Controls.Add(this.linkLabel3);
            this.groupBox3.Controls.Add(this.Publish);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.textkey);
            this.groupBox3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(6, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(654, 450);
            this.groupBox3.TabIndex = 146;
            this.groupBox3.TabStop = false;
            // 
            // labwarn
            // 
            this.labwarn.AutoSize = true;
            this.labwarn.ForeColor = System.Drawing.Color.Red;
            this.labwarn.Location = new System.Drawing.Point(6, 26);
            this.labwarn.Name = "labwarn";
            this.labwarn.Size = new System.Drawing.Size(259, 14);
            this.labwarn.TabIndex = 154;
            this.labwarn.Text = "The feature is only available to paid user.";
            // 
            // labwarning
            // 
            this.labwarning.AutoSize = true;
            this.labwarning.ForeColor = System.Drawing.Color.Red;
            this.labwarning.Location = new System.Drawing.Point(6, 9);
            this.labwarning.Name = "labwarning";
            this.labwarning.Size = new System.Drawing.Size(511, 14);
            this.labwarning.TabIndex = 153;
            this.labwarning.Text = "Publishing to YouTube is only supported for IP cameras/DVRs that support RTSP.";
            // 
            // checklive
            // 
            this.checklive.AutoSize = true;
            this.checklive.Checked = true;
            this.checklive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checklive.Location = new System.Drawing.Point(196, 168);
            this.checklive.Name = "checklive";
            this.checklive.Size = new System.Drawing.Size(161, 18);
            this.checklive.TabIndex = 152;
            this.checklive.Text = "Enable Live Streaming";
            this.checklive.UseVisualStyleBackColor = true;
            // 
            // texturl
            // 
            this.texturl.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.texturl.Location = new System.Drawing.Point(196, 47);
            this.texturl.Name = "texturl";
            this.texturl.Size = new System.Drawing.Size(360, 22);
            this.texturl.TabIndex = 148;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 14);
            this.label5.TabIndex = 147;
            this.label5.Text = "RTMP Server:";
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Location = new System.Drawing.Point(6, 288);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(269, 14);
            this.linkLabel4.TabIndex = 146;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "How can I create Youtube Live Streaming?";
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel4_LinkClicked);
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new System.Drawing.Point(6, 227);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(211, 14);
            this.linkLabel3.TabIndex = 145;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "What is Youtube Live Streaming?";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // Publish
            // 
            this.Publish.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Publish.Location = new System.Drawing.Point(522, 400);
            this.Publish.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Publish.Name = "Publish";
            this.Publish.Size = new System.Drawing.Size(94, 35);
            this.Publish.TabIndex = 143;
            this.Publish.Text = "Save";
            this.Publish.UseVisualStyleBackColor = true;
            this.Publish.Click += new System.EventHandler(this.Publish_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 111);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(143, 14);
            this.label8.TabIndex = 7;
            this.label8.Text = "Youtube Security Key:";
            // 
            // textkey
            // 
            this.textkey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textkey.Location = new System.Drawing.Point(196, 108);
            this.textkey.Name = "textkey";
            this.textkey.Size = new System.Drawing.Size(360, 22);
            this.textkey.TabIndex = 5;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel1.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel1.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel1.Controls.Add(this.tabselnetor);
            this.borderPanel1.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel1.Location = new System.Drawing.Point(19, 37);
            this.borderPanel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.RightColor = System.Drawing.Color.Empty;
            this.borderPanel1.Size = new System.Drawing.Size(686, 644);
            this.borderPanel1.TabIndex = 150;
            this.borderPanel1.TopColor = System.Drawing.Color.Empty;
            this.borderPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.borderPanel1_Paint);
            // 
            // PublishCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(733, 688);
            this.Controls.Add(this.borderPanel1);
            this.Name = "PublishCamera";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Publish Camera";
            this.Load += new System.EventHandler(this.PublishCamera_Load);
            this.Controls.SetChildIndex(this.borderPanel1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabselnetor.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.borderPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label labcamera;
        private System.Windows.Forms.TextBox textBoPublish;
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label labPublish;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button Save;
        private System.Windows.Forms.Label labURL;
        private System.Windows.Forms.LinkLabel linkLabURL;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.LinkLabel linkagreement;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button Copy;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.LinkLabel linkLabmanage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button copyhtml;
        private System.Windows.Forms.TextBox textBox2;
        private SecCamSystem.Controls.ImageButton imageButton1;
        private SecCamSystem.Controls.ImageButton imageButton2;
        private System.Windows.Forms.Button Delete;
        private System.Windows.Forms.ComboBox combCategory;
        private System.Windows.Forms.TabControl tabselnetor;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textkey;
        private SecCamSystem.Controls.BorderPanel borderPanel1;
        private System.Windows.Forms.Button Publish;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.TextBox texturl;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.CheckBox checklive;
        private System.Windows.Forms.Label labwarning;
        private System.Windows.Forms.Label labwarn;
    }
}
