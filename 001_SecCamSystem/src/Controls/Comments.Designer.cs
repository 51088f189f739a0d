namespace SecCamSystem.Controls
{
    partial class Comments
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
            this.Comment1 = new System.Windows.Forms.PictureBox();
            this.Comment2 = new System.Windows.Forms.PictureBox();
            this.Comment3 = new System.Windows.Forms.PictureBox();
            this.Comment4 = new System.Windows.Forms.PictureBox();
            this.Comment5 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Comment1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment5)).BeginInit();
            this.SuspendLayout();
            // 
            // Comment1
            // 
            this.Comment1.Image = global::SecCamSystem.Properties.Resources.empty;
            this.Comment1.Location = new System.Drawing.Point(2, 9);
            this.Comment1.Name = "Comment1";
            this.Comment1.Size = new System.Drawing.Size(25, 25);
            this.Comment1.TabIndex = 5;
            this.Comment1.TabStop = false;
            this.Comment1.Click += new System.EventHandler(this.PictureClick);
            // 
            // Comment2
            // 
            this.Comment2.Image = global::SecCamSystem.Properties.Resources.empty;
            this.Comment2.Location = new System.Drawing.Point(27, 9);
            this.Comment2.Name = "Comment2";
            this.Comment2.Size = new System.Drawing.Size(25, 25);
            this.Comment2.TabIndex = 1;
            this.Comment2.TabStop = false;
            this.Comment2.Click += new System.EventHandler(this.PictureClick);
            // 
            // Comment3
            // 
            this.Comment3.Image = global::SecCamSystem.Properties.Resources.empty;
            this.Comment3.Location = new System.Drawing.Point(52, 9);
            this.Comment3.Name = "Comment3";
            this.Comment3.Size = new System.Drawing.Size(25, 25);
            this.Comment3.TabIndex = 8;
            this.Comment3.TabStop = false;
            this.Comment3.Click += new System.EventHandler(this.PictureClick);
            // 
            // Comment4
            // 
            this.Comment4.Image = global::SecCamSystem.Properties.Resources.empty;
            this.Comment4.Location = new System.Drawing.Point(77, 9);
            this.Comment4.Name = "Comment4";
            this.Comment4.Size = new System.Drawing.Size(25, 25);
            this.Comment4.TabIndex = 7;
            this.Comment4.TabStop = false;
            this.Comment4.Click += new System.EventHandler(this.PictureClick);
            // 
            // Comment5
            // 
            this.Comment5.Image = global::SecCamSystem.Properties.Resources.empty;
            this.Comment5.Location = new System.Drawing.Point(102, 9);
            this.Comment5.Name = "Comment5";
            this.Comment5.Size = new System.Drawing.Size(25, 25);
            this.Comment5.TabIndex = 6;
            this.Comment5.TabStop = false;
            this.Comment5.Click += new System.EventHandler(this.PictureClick);
            // 
            // Comments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Comment1);
            this.Controls.Add(this.Comment2);
            this.Controls.Add(this.Comment3);
            this.Controls.Add(this.Comment4);
            this.Controls.Add(this.Comment5);
            this.Name = "Comments";
            this.Size = new System.Drawing.Size(132, 44);
            ((System.ComponentModel.ISupportInitialize)(this.Comment1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Comment5)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox Comment2;
        private System.Windows.Forms.PictureBox Comment1;
        private System.Windows.Forms.PictureBox Comment5;
        private System.Windows.Forms.PictureBox Comment4;
        private System.Windows.Forms.PictureBox Comment3;
    }
}
