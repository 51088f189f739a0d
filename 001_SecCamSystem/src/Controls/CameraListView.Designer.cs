namespace SecCamSystem.Controls
{
    partial class CameraListView
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraListView));
            this.rbtnAuto = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.rbtn16 = new System.Windows.Forms.RadioButton();
            this.rbtn8 = new System.Windows.Forms.RadioButton();
            this.rbtn4 = new System.Windows.Forms.RadioButton();
            this.rbtn1 = new System.Windows.Forms.RadioButton();
            this.imageButton1 = new SecCamSystem.Controls.ImageButton();
            this.cBtnMax = new SecCamSystem.Controls.ControlButton();
            this.SuspendLayout();
            // 
            // rbtnAuto
            // 
            this.rbtnAuto.AutoSize = true;
            this.rbtnAuto.Location = new System.Drawing.Point(141, 3);
            this.rbtnAuto.Name = "rbtnAuto";
            this.rbtnAuto.Size = new System.Drawing.Size(47, 16);
            this.rbtnAuto.TabIndex = 5;
            this.rbtnAuto.Tag = "0,0";
            this.rbtnAuto.Text = "Auto";
            this.toolTip1.SetToolTip(this.rbtnAuto, "Auto Layout");
            this.rbtnAuto.UseVisualStyleBackColor = true;
            this.rbtnAuto.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            this.rbtnAuto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Controls_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(188, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "|";
            // 
            // rbtn16
            // 
            this.rbtn16.AutoSize = true;
            this.rbtn16.BackgroundImage = global::SecCamSystem.Properties.Resources.Grid_16;
            this.rbtn16.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbtn16.Location = new System.Drawing.Point(106, 3);
            this.rbtn16.Name = "rbtn16";
            this.rbtn16.Size = new System.Drawing.Size(59, 16);
            this.rbtn16.TabIndex = 3;
            this.rbtn16.TabStop = true;
            this.rbtn16.Tag = "4,4";
            this.rbtn16.Text = "      ";
            this.toolTip1.SetToolTip(this.rbtn16, "Layout: 4 rows 4 columns");
            this.rbtn16.UseVisualStyleBackColor = true;
            this.rbtn16.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtn8
            // 
            this.rbtn8.AutoSize = true;
            this.rbtn8.BackgroundImage = global::SecCamSystem.Properties.Resources.Grid_9;
            this.rbtn8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbtn8.Location = new System.Drawing.Point(71, 3);
            this.rbtn8.Name = "rbtn8";
            this.rbtn8.Size = new System.Drawing.Size(59, 16);
            this.rbtn8.TabIndex = 2;
            this.rbtn8.TabStop = true;
            this.rbtn8.Tag = "3,3";
            this.rbtn8.Text = "      ";
            this.toolTip1.SetToolTip(this.rbtn8, "Layout: 3 rows 3 columns");
            this.rbtn8.UseVisualStyleBackColor = true;
            this.rbtn8.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtn4
            // 
            this.rbtn4.AutoSize = true;
            this.rbtn4.BackgroundImage = global::SecCamSystem.Properties.Resources.Grid_4;
            this.rbtn4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbtn4.Location = new System.Drawing.Point(37, 3);
            this.rbtn4.Name = "rbtn4";
            this.rbtn4.Size = new System.Drawing.Size(59, 16);
            this.rbtn4.TabIndex = 1;
            this.rbtn4.TabStop = true;
            this.rbtn4.Tag = "2,2";
            this.rbtn4.Text = "      ";
            this.toolTip1.SetToolTip(this.rbtn4, "Layout: 2 rows 2 columns");
            this.rbtn4.UseVisualStyleBackColor = true;
            this.rbtn4.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtn1
            // 
            this.rbtn1.AutoSize = true;
            this.rbtn1.BackgroundImage = global::SecCamSystem.Properties.Resources.Grid_1;
            this.rbtn1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbtn1.Location = new System.Drawing.Point(2, 3);
            this.rbtn1.Name = "rbtn1";
            this.rbtn1.Size = new System.Drawing.Size(59, 16);
            this.rbtn1.TabIndex = 0;
            this.rbtn1.TabStop = true;
            this.rbtn1.Tag = "1,1";
            this.rbtn1.Text = "      ";
            this.toolTip1.SetToolTip(this.rbtn1, "Layout: 1 row 1 column");
            this.rbtn1.UseVisualStyleBackColor = true;
            this.rbtn1.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // imageButton1
            // 
            this.imageButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.BackImageMouseOver = null;
            this.imageButton1.BackImageNormal = null;
            this.imageButton1.BackImagePress = null;
            this.imageButton1.ForeColor = System.Drawing.Color.White;
            this.imageButton1.ImageDisable = null;
            this.imageButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("imageButton1.ImageMouseOver")));
            this.imageButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("imageButton1.ImageNormal")));
            this.imageButton1.ImagePress = null;
            this.imageButton1.Location = new System.Drawing.Point(199, 0);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(24, 22);
            this.imageButton1.TabIndex = 8;
            this.imageButton1.Tag = "FullScreen";
            this.imageButton1.TextBoxHint = "Full Screen";
            this.imageButton1.TextContent = "";
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Clicked);
            // 
            // cBtnMax
            // 
            this.cBtnMax.BackColor = System.Drawing.Color.White;
            this.cBtnMax.Location = new System.Drawing.Point(204, -2);
            this.cBtnMax.Name = "cBtnMax";
            this.cBtnMax.Size = new System.Drawing.Size(50, 27);
            this.cBtnMax.TabIndex = 8;
            this.cBtnMax.UseVisualStyleBackColor = false;
            // 
            // CameraListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.imageButton1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbtnAuto);
            this.Controls.Add(this.rbtn16);
            this.Controls.Add(this.rbtn8);
            this.Controls.Add(this.rbtn4);
            this.Controls.Add(this.rbtn1);
            this.Name = "CameraListView";
            this.Size = new System.Drawing.Size(230, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbtn1;
        private System.Windows.Forms.RadioButton rbtn4;
        private System.Windows.Forms.RadioButton rbtn8;
        private System.Windows.Forms.RadioButton rbtn16;
        private System.Windows.Forms.RadioButton rbtnAuto;
        private System.Windows.Forms.Label label1;
        private ControlButton cBtnMax;
        private System.Windows.Forms.ToolTip toolTip1;
        private ImageButton imageButton1;
    }
}
