namespace SecCamSystem.Controls
{
    partial class ControlButton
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

        #region 第三方组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnContent = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnContent
            // 
            this.btnContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnContent.Location = new System.Drawing.Point(0, 0);
            this.btnContent.Margin = new System.Windows.Forms.Padding(0);
            this.btnContent.Name = "btnContent";
            this.btnContent.Size = new System.Drawing.Size(77, 29);
            this.btnContent.TabIndex = 0;
            this.btnContent.UseVisualStyleBackColor = true;
            // 
            // ControlButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnContent);
            this.Name = "ControlButton";
            this.Size = new System.Drawing.Size(75, 27);
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Button btnContent;
    }
}
