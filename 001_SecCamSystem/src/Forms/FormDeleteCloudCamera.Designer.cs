namespace SecCamSystem.Forms
{
    partial class FormDeleteCloudCamera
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.btdelete = new System.Windows.Forms.Button();
            this.btoverwrite = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this.borderPanel2 = new SecCamSystem.Controls.BorderPanel();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbCameraName = new System.Windows.Forms.TextBox();
            this.borderPanel3 = new SecCamSystem.Controls.BorderPanel();
            this.btFinish = new System.Windows.Forms.Button();
            this.Pagebox = new System.Windows.Forms.ComboBox();
            this.pbprecamera = new System.Windows.Forms.PictureBox();
            this.pbNextCamera = new System.Windows.Forms.PictureBox();
            this.btClear = new System.Windows.Forms.Button();
            this.borderPanel1.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.borderPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbprecamera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNextCamera)).BeginInit();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(30, 76);
            this.listView1.Margin = new System.Windows.Forms.Padding(0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new System.Drawing.Size(610, 381);
            this.listView1.TabIndex = 4;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listView1_DrawItem);
            // 
            // btdelete
            // 
            this.btdelete.ForeColor = System.Drawing.Color.Black;
            this.btdelete.Location = new System.Drawing.Point(0, 0);
            this.btdelete.Margin = new System.Windows.Forms.Padding(6);
            this.btdelete.Name = "btdelete";
            this.btdelete.Size = new System.Drawing.Size(70, 25);
            this.btdelete.TabIndex = 5;
            this.btdelete.Text = "Delete";
            this.btdelete.UseVisualStyleBackColor = true;
            this.btdelete.Click += new System.EventHandler(this.btdelete_Click);
            // 
            // btoverwrite
            // 
            this.btoverwrite.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btoverwrite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btoverwrite.Location = new System.Drawing.Point(0, 0);
            this.btoverwrite.Name = "btoverwrite";
            this.btoverwrite.Size = new System.Drawing.Size(70, 25);
            this.btoverwrite.TabIndex = 6;
            this.btoverwrite.Text = "Select";
            this.btoverwrite.UseVisualStyleBackColor = true;
            this.btoverwrite.Click += new System.EventHandler(this.btoverwrite_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(256, 256);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackColor = System.Drawing.Color.White;
            this.borderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel1.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel1.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel1.Controls.Add(this.btoverwrite);
            this.borderPanel1.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel1.Location = new System.Drawing.Point(488, 478);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.RightColor = System.Drawing.Color.Empty;
            this.borderPanel1.Size = new System.Drawing.Size(70, 25);
            this.borderPanel1.TabIndex = 7;
            this.borderPanel1.TopColor = System.Drawing.Color.Empty;
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel2.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel2.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel2.Controls.Add(this.btdelete);
            this.borderPanel2.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel2.Location = new System.Drawing.Point(405, 478);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.RightColor = System.Drawing.Color.Empty;
            this.borderPanel2.Size = new System.Drawing.Size(70, 25);
            this.borderPanel2.TabIndex = 8;
            this.borderPanel2.TopColor = System.Drawing.Color.Empty;
            // 
            // btSearch
            // 
            this.btSearch.Location = new System.Drawing.Point(203, 42);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(70, 25);
            this.btSearch.TabIndex = 9;
            this.btSearch.Text = "Search";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // tbCameraName
            // 
            this.tbCameraName.AccessibleDescription = "";
            this.tbCameraName.ForeColor = System.Drawing.Color.DimGray;
            this.tbCameraName.Location = new System.Drawing.Point(30, 44);
            this.tbCameraName.Name = "tbCameraName";
            this.tbCameraName.Size = new System.Drawing.Size(161, 22);
            this.tbCameraName.TabIndex = 10;
            this.tbCameraName.Text = "Please enter camera name";
            this.tbCameraName.Enter += new System.EventHandler(this.tbCameraName_Enter);
            this.tbCameraName.Leave += new System.EventHandler(this.tbCameraName_Leave);
            // 
            // borderPanel3
            // 
            this.borderPanel3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel3.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel3.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel3.Controls.Add(this.btFinish);
            this.borderPanel3.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel3.Location = new System.Drawing.Point(570, 478);
            this.borderPanel3.Name = "borderPanel3";
            this.borderPanel3.RightColor = System.Drawing.Color.Empty;
            this.borderPanel3.Size = new System.Drawing.Size(70, 25);
            this.borderPanel3.TabIndex = 11;
            this.borderPanel3.TopColor = System.Drawing.Color.Empty;
            // 
            // btFinish
            // 
            this.btFinish.Location = new System.Drawing.Point(0, 0);
            this.btFinish.Name = "btFinish";
            this.btFinish.Size = new System.Drawing.Size(70, 25);
            this.btFinish.TabIndex = 12;
            this.btFinish.Text = "Close";
            this.btFinish.UseVisualStyleBackColor = true;
            this.btFinish.Click += new System.EventHandler(this.btFinish_Click);
            // 
            // Pagebox
            // 
            this.Pagebox.FormattingEnabled = true;
            this.Pagebox.Location = new System.Drawing.Point(564, 44);
            this.Pagebox.Name = "Pagebox";
            this.Pagebox.Size = new System.Drawing.Size(54, 22);
            this.Pagebox.TabIndex = 12;
            this.Pagebox.SelectedIndexChanged += new System.EventHandler(this.Pagebox_SelectedIndexChanged);
            // 
            // pbprecamera
            // 
            this.pbprecamera.Enabled = false;
            this.pbprecamera.Image = global::SecCamSystem.Properties.Resources.Pre;
            this.pbprecamera.Location = new System.Drawing.Point(542, 44);
            this.pbprecamera.Margin = new System.Windows.Forms.Padding(0);
            this.pbprecamera.Name = "pbprecamera";
            this.pbprecamera.Size = new System.Drawing.Size(22, 22);
            this.pbprecamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbprecamera.TabIndex = 13;
            this.pbprecamera.TabStop = false;
            this.pbprecamera.Click += new System.EventHandler(this.pbprecamera_Click);
            // 
            // pbNextCamera
            // 
            this.pbNextCamera.Image = global::SecCamSystem.Properties.Resources.NextOver;
            this.pbNextCamera.Location = new System.Drawing.Point(618, 44);
            this.pbNextCamera.Margin = new System.Windows.Forms.Padding(0);
            this.pbNextCamera.Name = "pbNextCamera";
            this.pbNextCamera.Size = new System.Drawing.Size(22, 22);
            this.pbNextCamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNextCamera.TabIndex = 14;
            this.pbNextCamera.TabStop = false;
            this.pbNextCamera.Click += new System.EventHandler(this.pbNextCamera_Click);
            // 
            // btClear
            // 
            this.btClear.Location = new System.Drawing.Point(279, 42);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(70, 25);
            this.btClear.TabIndex = 15;
            this.btClear.Text = "Clear";
            this.btClear.UseVisualStyleBackColor = true;
            this.btClear.Visible = false;
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // FormDeleteCloudCamera
            // 
            this.AcceptButton = this.btoverwrite;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(663, 531);
            this.Controls.Add(this.btClear);
            this.Controls.Add(this.pbNextCamera);
            this.Controls.Add(this.pbprecamera);
            this.Controls.Add(this.Pagebox);
            this.Controls.Add(this.borderPanel3);
            this.Controls.Add(this.tbCameraName);
            this.Controls.Add(this.btSearch);
            this.Controls.Add(this.borderPanel2);
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.listView1);
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "FormDeleteCloudCamera";
            this.Text = "Manage Cloud Cameras";
            this.Controls.SetChildIndex(this.listView1, 0);
            this.Controls.SetChildIndex(this.borderPanel1, 0);
            this.Controls.SetChildIndex(this.borderPanel2, 0);
            this.Controls.SetChildIndex(this.btSearch, 0);
            this.Controls.SetChildIndex(this.tbCameraName, 0);
            this.Controls.SetChildIndex(this.borderPanel3, 0);
            this.Controls.SetChildIndex(this.Pagebox, 0);
            this.Controls.SetChildIndex(this.pbprecamera, 0);
            this.Controls.SetChildIndex(this.pbNextCamera, 0);
            this.Controls.SetChildIndex(this.btClear, 0);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbprecamera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbNextCamera)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button btdelete;
        private System.Windows.Forms.Button btoverwrite;
        private System.Windows.Forms.ImageList imageList1;
        private SecCamSystem.Controls.BorderPanel borderPanel1;
        private SecCamSystem.Controls.BorderPanel borderPanel2;
        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.TextBox tbCameraName;
        private SecCamSystem.Controls.BorderPanel borderPanel3;
        private System.Windows.Forms.Button btFinish;
        private System.Windows.Forms.ComboBox Pagebox;
        private System.Windows.Forms.PictureBox pbprecamera;
        private System.Windows.Forms.PictureBox pbNextCamera;
        private System.Windows.Forms.Button btClear;
    }
}
