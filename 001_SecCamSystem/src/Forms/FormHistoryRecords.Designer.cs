namespace SecCamSystem.Forms
{
    partial class FormHistoryRecords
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlDays = new System.Windows.Forms.Panel();
            this.btnDay6 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay5 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay4 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay3 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay2 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay1 = new SecCamSystem.Controls.ControlTabLabel();
            this.btnDay0 = new SecCamSystem.Controls.ControlTabLabel();
            this.borderPanel2 = new SecCamSystem.Controls.BorderPanel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.btnView = new System.Windows.Forms.Button();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.borderPanel1 = new SecCamSystem.Controls.BorderPanel();
            this.borderPanel4 = new SecCamSystem.Controls.BorderPanel();
            this.comDay = new System.Windows.Forms.ComboBox();
            this.comMouth = new System.Windows.Forms.ComboBox();
            this.comYear = new System.Windows.Forms.ComboBox();
            this.borderPanel3 = new SecCamSystem.Controls.BorderPanel();
            this.listView2 = new System.Windows.Forms.ListView();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.largIconListView1 = new SecCamSystem.Controls.LargIconListView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlDays.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.borderPanel4.SuspendLayout();
            this.borderPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDays
            // 
            this.pnlDays.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(233)))), ((int)(((byte)(250)))));
            this.pnlDays.BackgroundImage = global::SecCamSystem.Properties.Resources.LeftBg130;
            this.pnlDays.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlDays.Controls.Add(this.btnDay6);
            this.pnlDays.Controls.Add(this.btnDay5);
            this.pnlDays.Controls.Add(this.btnDay4);
            this.pnlDays.Controls.Add(this.btnDay3);
            this.pnlDays.Controls.Add(this.btnDay2);
            this.pnlDays.Controls.Add(this.btnDay1);
            this.pnlDays.Controls.Add(this.btnDay0);
            this.pnlDays.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDays.Location = new System.Drawing.Point(2, 30);
            this.pnlDays.Name = "pnlDays";
            this.pnlDays.Size = new System.Drawing.Size(0, 610);
            this.pnlDays.TabIndex = 15;
            this.pnlDays.Visible = false;
            this.pnlDays.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.pnlDays.MouseLeave += new System.EventHandler(this.pnlDays_MouseLeave);
            this.pnlDays.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // btnDay6
            // 
            this.btnDay6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay6.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay6.BackColor = System.Drawing.Color.Transparent;
            this.btnDay6.Content = "label1";
            this.btnDay6.Location = new System.Drawing.Point(16, 381);
            this.btnDay6.Name = "btnDay6";
            this.btnDay6.Size = new System.Drawing.Size(0, 34);
            this.btnDay6.TabIndex = 19;
            this.btnDay6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay5
            // 
            this.btnDay5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay5.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay5.BackColor = System.Drawing.Color.Transparent;
            this.btnDay5.Content = "label1";
            this.btnDay5.Location = new System.Drawing.Point(16, 329);
            this.btnDay5.Name = "btnDay5";
            this.btnDay5.Size = new System.Drawing.Size(0, 34);
            this.btnDay5.TabIndex = 18;
            this.btnDay5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay4
            // 
            this.btnDay4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay4.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay4.BackColor = System.Drawing.Color.Transparent;
            this.btnDay4.Content = "label1";
            this.btnDay4.Location = new System.Drawing.Point(16, 277);
            this.btnDay4.Name = "btnDay4";
            this.btnDay4.Size = new System.Drawing.Size(0, 34);
            this.btnDay4.TabIndex = 17;
            this.btnDay4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay3
            // 
            this.btnDay3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay3.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay3.BackColor = System.Drawing.Color.Transparent;
            this.btnDay3.Content = "label1";
            this.btnDay3.Location = new System.Drawing.Point(16, 225);
            this.btnDay3.Name = "btnDay3";
            this.btnDay3.Size = new System.Drawing.Size(0, 34);
            this.btnDay3.TabIndex = 16;
            this.btnDay3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay2
            // 
            this.btnDay2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay2.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay2.BackColor = System.Drawing.Color.Transparent;
            this.btnDay2.Content = "label1";
            this.btnDay2.Location = new System.Drawing.Point(16, 173);
            this.btnDay2.Name = "btnDay2";
            this.btnDay2.Size = new System.Drawing.Size(0, 34);
            this.btnDay2.TabIndex = 15;
            this.btnDay2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay1
            // 
            this.btnDay1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay1.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay1.BackColor = System.Drawing.Color.Transparent;
            this.btnDay1.Content = "label1";
            this.btnDay1.Location = new System.Drawing.Point(16, 121);
            this.btnDay1.Name = "btnDay1";
            this.btnDay1.Size = new System.Drawing.Size(0, 34);
            this.btnDay1.TabIndex = 14;
            this.btnDay1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDay0
            // 
            this.btnDay0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDay0.ArrowDock = System.Windows.Forms.DockStyle.Right;
            this.btnDay0.BackColor = System.Drawing.Color.Transparent;
            this.btnDay0.Content = "label1";
            this.btnDay0.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDay0.Location = new System.Drawing.Point(16, 69);
            this.btnDay0.Name = "btnDay0";
            this.btnDay0.Size = new System.Drawing.Size(0, 34);
            this.btnDay0.TabIndex = 13;
            this.btnDay0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // borderPanel2
            // 
            this.borderPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(210)))), ((int)(((byte)(227)))));
            this.borderPanel2.BackgroundImage = global::SecCamSystem.Properties.Resources.TopBg50;
            this.borderPanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.borderPanel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(105)))), ((int)(((byte)(128)))));
            this.borderPanel2.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel2.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel2.Location = new System.Drawing.Point(2, 30);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.RightColor = System.Drawing.Color.Empty;
            this.borderPanel2.Size = new System.Drawing.Size(852, 610);
            this.borderPanel2.TabIndex = 16;
            this.borderPanel2.TopColor = System.Drawing.Color.Empty;
            this.borderPanel2.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.borderPanel2.MouseLeave += new System.EventHandler(this.pnlDays_MouseLeave);
            this.borderPanel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(130, 0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(220, 22);
            this.listView1.TabIndex = 21;
            this.listView1.TileSize = new System.Drawing.Size(10, 10);
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listday_DrawItem);
            this.listView1.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listView1_ItemMouseHover);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(220, 4);
            this.btnView.Margin = new System.Windows.Forms.Padding(1);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(122, 22);
            this.btnView.TabIndex = 16;
            this.btnView.Text = "Open Cloud Viewer";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Location = new System.Drawing.Point(96, 4);
            this.btnOpenFolder.Margin = new System.Windows.Forms.Padding(1);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(120, 22);
            this.btnOpenFolder.TabIndex = 7;
            this.btnOpenFolder.Text = "Open Cache Folder";
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(4, 4);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(1);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(88, 22);
            this.btnSearch.TabIndex = 3;
            this.btnSearch.Text = "Refresh";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // borderPanel1
            // 
            this.borderPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(105)))), ((int)(((byte)(128)))));
            this.borderPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(172)))), ((int)(((byte)(177)))));
            this.borderPanel1.BorderThickness = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.borderPanel1.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel1.Controls.Add(this.borderPanel4);
            this.borderPanel1.Controls.Add(this.borderPanel3);
            this.borderPanel1.Controls.Add(this.listView1);
            this.borderPanel1.Controls.Add(this.listView2);
            this.borderPanel1.Controls.Add(this.elementHost1);
            this.borderPanel1.Controls.Add(this.largIconListView1);
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel1.Location = new System.Drawing.Point(2, 30);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.RightColor = System.Drawing.Color.Empty;
            this.borderPanel1.Size = new System.Drawing.Size(852, 610);
            this.borderPanel1.TabIndex = 17;
            this.borderPanel1.TopColor = System.Drawing.Color.Empty;
            // 
            // borderPanel4
            // 
            this.borderPanel4.BackColor = System.Drawing.Color.White;
            this.borderPanel4.BorderColor = System.Drawing.Color.White;
            this.borderPanel4.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel4.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel4.Controls.Add(this.comDay);
            this.borderPanel4.Controls.Add(this.comMouth);
            this.borderPanel4.Controls.Add(this.comYear);
            this.borderPanel4.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel4.Location = new System.Drawing.Point(0, 0);
            this.borderPanel4.Name = "borderPanel4";
            this.borderPanel4.RightColor = System.Drawing.Color.Empty;
            this.borderPanel4.Size = new System.Drawing.Size(130, 22);
            this.borderPanel4.TabIndex = 23;
            this.borderPanel4.TopColor = System.Drawing.Color.Empty;
            // 
            // comDay
            // 
            this.comDay.FormattingEnabled = true;
            this.comDay.Location = new System.Drawing.Point(90, 0);
            this.comDay.Name = "comDay";
            this.comDay.Size = new System.Drawing.Size(40, 22);
            this.comDay.TabIndex = 25;
            this.comDay.SelectedIndexChanged += new System.EventHandler(this.comDay_SelectedIndexChanged);
            // 
            // comMouth
            // 
            this.comMouth.FormattingEnabled = true;
            this.comMouth.Location = new System.Drawing.Point(50, 0);
            this.comMouth.Name = "comMouth";
            this.comMouth.Size = new System.Drawing.Size(40, 22);
            this.comMouth.TabIndex = 25;
            this.comMouth.SelectedIndexChanged += new System.EventHandler(this.comMouth_SelectedIndexChanged);
            // 
            // comYear
            // 
            this.comYear.FormattingEnabled = true;
            this.comYear.Location = new System.Drawing.Point(0, 0);
            this.comYear.Name = "comYear";
            this.comYear.Size = new System.Drawing.Size(50, 22);
            this.comYear.TabIndex = 24;
            this.comYear.SelectedIndexChanged += new System.EventHandler(this.comYear_SelectedIndexChanged);
            // 
            // borderPanel3
            // 
            this.borderPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.borderPanel3.BackColor = System.Drawing.Color.White;
            this.borderPanel3.BorderColor = System.Drawing.Color.White;
            this.borderPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderPanel3.BorderThickness = new System.Windows.Forms.Padding(0);
            this.borderPanel3.BottomColor = System.Drawing.Color.Empty;
            this.borderPanel3.Controls.Add(this.btnSearch);
            this.borderPanel3.Controls.Add(this.btnView);
            this.borderPanel3.Controls.Add(this.btnOpenFolder);
            this.borderPanel3.LeftColor = System.Drawing.Color.Empty;
            this.borderPanel3.Location = new System.Drawing.Point(0, 580);
            this.borderPanel3.Name = "borderPanel3";
            this.borderPanel3.RightColor = System.Drawing.Color.Empty;
            this.borderPanel3.Size = new System.Drawing.Size(350, 30);
            this.borderPanel3.TabIndex = 22;
            this.borderPanel3.TopColor = System.Drawing.Color.Empty;
            // 
            // listView2
            // 
            this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listView2.HideSelection = false;
            this.listView2.Location = new System.Drawing.Point(0, 22);
            this.listView2.Margin = new System.Windows.Forms.Padding(0);
            this.listView2.MaximumSize = new System.Drawing.Size(50, 9999);
            this.listView2.MinimumSize = new System.Drawing.Size(50, 558);
            this.listView2.MultiSelect = false;
            this.listView2.Name = "listView2";
            this.listView2.OwnerDraw = true;
            this.listView2.Size = new System.Drawing.Size(50, 558);
            this.listView2.TabIndex = 2;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.List;
            this.listView2.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listhour_DrawItem);
            this.listView2.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.listView2_ItemMouseHover);
            this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
            this.listView2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseMove);
            this.listView2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseUp);
            // 
            // elementHost1
            // 
            this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost1.Location = new System.Drawing.Point(350, 0);
            this.elementHost1.MaximumSize = new System.Drawing.Size(9999, 9999);
            this.elementHost1.MinimumSize = new System.Drawing.Size(506, 610);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(506, 610);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // largIconListView1
            // 
            this.largIconListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.largIconListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.largIconListView1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.largIconListView1.HideSelection = false;
            this.largIconListView1.LargeIconSize = new System.Drawing.Size(51, 55);
            this.largIconListView1.Location = new System.Drawing.Point(51, 22);
            this.largIconListView1.Margin = new System.Windows.Forms.Padding(0);
            this.largIconListView1.MaximumSize = new System.Drawing.Size(299, 99999);
            this.largIconListView1.MinimumSize = new System.Drawing.Size(299, 558);
            this.largIconListView1.MultiSelect = false;
            this.largIconListView1.Name = "largIconListView1";
            this.largIconListView1.OwnerDraw = true;
            this.largIconListView1.Size = new System.Drawing.Size(299, 558);
            this.largIconListView1.TabIndex = 0;
            this.largIconListView1.UseCompatibleStateImageBehavior = false;
            this.largIconListView1.SelectedIndexChanged += new System.EventHandler(this.largIconListView1_SelectedIndexChanged);
            this.largIconListView1.DoubleClick += new System.EventHandler(this.largIconListView1_DoubleClick);
            this.largIconListView1.MouseEnter += new System.EventHandler(this.largIconListView1_MouseEnter);
            this.largIconListView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            // 
            // FormHistoryRecords
            // 
            this.AllowResize = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 642);
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.borderPanel2);
            this.Controls.Add(this.pnlDays);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(856, 642);
            this.Name = "FormHistoryRecords";
            this.Text = "History Record";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormHistoryRecords_FormClosed);
            this.Load += new System.EventHandler(this.FormHistory_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormHistory_KeyDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.largIconListView1_MouseMove);
            this.Controls.SetChildIndex(this.pnlDays, 0);
            this.Controls.SetChildIndex(this.borderPanel2, 0);
            this.Controls.SetChildIndex(this.borderPanel1, 0);
            this.pnlDays.ResumeLayout(false);
            this.borderPanel1.ResumeLayout(false);
            this.borderPanel4.ResumeLayout(false);
            this.borderPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlDays;
        private SecCamSystem.Controls.ControlTabLabel btnDay6;
        private SecCamSystem.Controls.ControlTabLabel btnDay5;
        private SecCamSystem.Controls.ControlTabLabel btnDay4;
        private SecCamSystem.Controls.ControlTabLabel btnDay3;
        private SecCamSystem.Controls.ControlTabLabel btnDay2;
        private SecCamSystem.Controls.ControlTabLabel btnDay1;
        private SecCamSystem.Controls.ControlTabLabel btnDay0;
        private SecCamSystem.Controls.BorderPanel borderPanel2;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Button btnSearch;
        private SecCamSystem.Controls.BorderPanel borderPanel1;
        private SecCamSystem.Controls.LargIconListView largIconListView1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private SecCamSystem.Controls.ControlWPFPlayer controlWPFPlayer1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ListView listView2;
        private SecCamSystem.Controls.BorderPanel borderPanel3;
        private SecCamSystem.Controls.BorderPanel borderPanel4;
        private System.Windows.Forms.ComboBox comYear;
        private System.Windows.Forms.ComboBox comDay;
        private System.Windows.Forms.ComboBox comMouth;
    }
}
