/*
 * Thanks the user for feedback and offers two follow-ups. One starts the main form's rate prompt
 * and then closes this dialog, while the other opens a tutorial page in the browser and leaves the
 * dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SecCamSystem.Controls;
using TALRORO.Common;
using SecCamSystem.AppCode;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
	public class FormWriteComments : FormBase
	{
		private System.ComponentModel.IContainer components;
		private SecCamSystem.Controls.MyLabel myLabel2;
		private System.Windows.Forms.Button btComment;
		private System.Windows.Forms.Button btytb;

		public FormWriteComments()
		{
			InitializeComponent();
		}

		private void btComment_Click(object sender, EventArgs e)
		{
			// PromptUserToRateApp is called before Close, while this dialog is still shown.
			MainForm.CurrentMainForm.PromptUserToRateApp();
			this.Close();
		}

		private void btytb_Click(object sender, EventArgs e)
		{
			BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
		}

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
			this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
			this.btComment = new System.Windows.Forms.Button();
			this.btytb = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// myLabel2
			// 
			this.myLabel2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel2.LineDistance = 5;
			this.myLabel2.Location = new System.Drawing.Point(12, 43);
			this.myLabel2.Name = "myLabel2";
			this.myLabel2.Size = new System.Drawing.Size(389, 62);
			this.myLabel2.TabIndex = 9;
			this.myLabel2.Text = "Thank you for your feedback. We will keep improving the app. We would really appreciate if you could also rate/review the app on Microsoft Store, or share our tutorial video on YouTube.";
			// 
			// btComment
			// 
			this.btComment.Location = new System.Drawing.Point(96, 155);
			this.btComment.Name = "btComment";
			this.btComment.Size = new System.Drawing.Size(145, 30);
			this.btComment.TabIndex = 10;
			this.btComment.Text = "Rate on Microsoft Store";
			this.btComment.UseVisualStyleBackColor = true;
			this.btComment.Click += new System.EventHandler(this.btComment_Click);
			// 
			// btytb
			// 
			this.btytb.Location = new System.Drawing.Point(262, 155);
			this.btytb.Name = "btytb";
			this.btytb.Size = new System.Drawing.Size(139, 30);
			this.btytb.TabIndex = 11;
			this.btytb.Text = "Watch Tutorial Video";
			this.btytb.UseVisualStyleBackColor = true;
			this.btytb.Click += new System.EventHandler(this.btytb_Click);
			// 
			// FormWriteComments
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(422, 203);
			this.Controls.Add(this.btytb);
			this.Controls.Add(this.btComment);
			this.Controls.Add(this.myLabel2);
			this.MinimizeBox = false;
			this.Name = "FormWriteComments";
			this.Text = "Thank you for your feedback";
			this.Controls.SetChildIndex(this.myLabel2, 0);
			this.Controls.SetChildIndex(this.btComment, 0);
			this.Controls.SetChildIndex(this.btytb, 0);
			this.ResumeLayout(false);
		}
	}
}
