namespace SecCamSystem.Forms
{
    partial class FormComments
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
            this.pnlMain = new System.Windows.Forms.Panel();
            this.myLabel1 = new SecCamSystem.Controls.MyLabel(this.components);
            this.comments1 = new SecCamSystem.Controls.Comments();
            this.lblComment = new System.Windows.Forms.Label();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.myLabel1);
            this.pnlMain.Controls.Add(this.comments1);
            this.pnlMain.Controls.Add(this.lblComment);
            this.pnlMain.Controls.Add(this.tbComment);
            this.pnlMain.Controls.Add(this.btnSend);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Location = new System.Drawing.Point(2, 30);
            this.pnlMain.Size = new System.Drawing.Size(436, 288);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Name = "pnlMain";
            // 
            // myLabel1
            // 
            this.myLabel1.LineDistance = 5;
            this.myLabel1.Location = new System.Drawing.Point(15, 12);
            this.myLabel1.Size = new System.Drawing.Size(400, 36);
            this.myLabel1.TabIndex = 0;
            this.myLabel1.Text = "How do you like the program? Rate it with the stars and tell us what we can do better.";
            this.myLabel1.Name = "myLabel1";
            // 
            // comments1
            // 
            this.comments1.Location = new System.Drawing.Point(15, 52);
            this.comments1.Size = new System.Drawing.Size(132, 44);
            this.comments1.TabIndex = 1;
            this.comments1.Name = "comments1";
            // 
            // lblComment
            // 
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(15, 102);
            this.lblComment.TabIndex = 2;
            this.lblComment.Text = "Your comments:";
            this.lblComment.Name = "lblComment";
            // 
            // tbComment
            // 
            this.tbComment.Location = new System.Drawing.Point(15, 122);
            this.tbComment.Multiline = true;
            this.tbComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbComment.Size = new System.Drawing.Size(405, 115);
            this.tbComment.TabIndex = 3;
            this.tbComment.Name = "tbComment";
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(220, 250);
            this.btnSend.Size = new System.Drawing.Size(95, 25);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Name = "btnSend";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(325, 250);
            this.btnCancel.Size = new System.Drawing.Size(95, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormComments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 320);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "Comments";
            this.Controls.Add(this.pnlMain);
            this.Name = "FormComments";
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlMain;
        private SecCamSystem.Controls.MyLabel myLabel1;
        private SecCamSystem.Controls.Comments comments1;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnCancel;
    }
}
