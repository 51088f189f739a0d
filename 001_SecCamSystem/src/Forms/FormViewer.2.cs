/*
 * Shows a dialog that points the user to the places recorded footage can be viewed: a local
 * history window for the currently selected camera, a camera list opened in the browser through an
 * auto-logon URL, and a download page for viewer apps. The constructor reads
 * MainForm.CurrentMainForm.SelectedCameraWindow once to word the prompt and to show or hide the
 * local-view button, and the click handler reads that selection again. The other buttons build a
 * URL from WellaNoSystem.Instance and pass it to BrowserUtil.Navigate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using TALRORO.Common;
using TALRORO.Common.Util;
using SecCamSystem.AppCode.Utility;
using CustomControlLibrary;
using SecCamSystem.Controls;
using AForge.Video.DirectShow;
using TALRORO.ClientLib;
using SecCamSystem.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Media;
using SecCamSystem.AppCode;
using NAudio.Gui;
using TALRORO.ClientLib.Searching;
using SecAudioConverter.Gui;
using SecAudioConverter;
using TALRORO.Common.WebRTC;
using SecCamSystem.AppCode.Web.WebForms;
using SecCamSystem.AppCode.Web;
using SecCamSystem.Resources;

namespace SecCamSystem.Forms
{
	public class FormViewer : FormBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button btnDownloadApp;
		/// <summary>
		/// InitializeComponent leaves this label hidden, so lbHost_Click runs only if other code
		/// makes it visible.
		/// </summary>
		private System.Windows.Forms.Label linklbHost;
		private SecCamSystem.Controls.MyLabel myLabel1;
		private SecCamSystem.Controls.MyLabel myLabel2;
		private SecCamSystem.Controls.MyLabel myLabel3;
		private SecCamSystem.Controls.MyLabel myLabel4;
		private System.Windows.Forms.Button button2;

		public FormViewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The selection is read only here, so the prompt and the button caption do not follow
            // selection changes made while this form stays open.
            if (MainForm.CurrentMainForm.SelectedCameraWindow == null)
            {
                myLabel2.Text = string.Format("To view locally recorded camera footage on this computer, please add a camera first.");
                button1.Visible = false;
            }
            else
            {
                myLabel2.Text = string.Format("To view locally recorded camera footage on this computer, please select a camera first.");
                button1.Text = "View Selected Camera - " + MainForm.CurrentMainForm.SelectedCameraWindow.Camobject.name;
                button1.Visible = true;
            }


        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.btnDownloadApp = new System.Windows.Forms.Button();
            this.linklbHost = new System.Windows.Forms.Label();
            this.myLabel1 = new SecCamSystem.Controls.MyLabel(this.components);
            this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
            this.myLabel3 = new SecCamSystem.Controls.MyLabel(this.components);
            this.myLabel4 = new SecCamSystem.Controls.MyLabel(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(28, 145);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(392, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = " View recordings locally";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnViewRecords_Click);
            // 
            // btnDownloadApp
            // 
            this.btnDownloadApp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDownloadApp.Location = new System.Drawing.Point(25, 347);
            this.btnDownloadApp.Name = "btnDownloadApp";
            this.btnDownloadApp.Size = new System.Drawing.Size(392, 23);
            this.btnDownloadApp.TabIndex = 8;
            this.btnDownloadApp.Text = "Download SelneTor Viewer for iOS, Android and Windows";
            this.btnDownloadApp.UseVisualStyleBackColor = true;
            this.btnDownloadApp.Click += new System.EventHandler(this.btnDownloadApp_Click);
            // 
            // linklbHost
            // 
            this.linklbHost.AutoSize = true;
            this.linklbHost.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linklbHost.ForeColor = System.Drawing.Color.Blue;
            this.linklbHost.Location = new System.Drawing.Point(28, 239);
            this.linklbHost.Name = "linklbHost";
            this.linklbHost.Size = new System.Drawing.Size(123, 14);
            this.linklbHost.TabIndex = 9;
            this.linklbHost.Text = "www.selnetor.com";
            this.linklbHost.Visible = false;
            this.linklbHost.Click += new System.EventHandler(this.lbHost_Click);
            // 
            // myLabel1
            // 
            this.myLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.myLabel1.LineDistance = 5;
            this.myLabel1.Location = new System.Drawing.Point(28, 47);
            this.myLabel1.Name = "myLabel1";
            this.myLabel1.Size = new System.Drawing.Size(407, 37);
            this.myLabel1.TabIndex = 10;
            this.myLabel1.Text = "Virtual Security System stores recorded data in both local drive and SelneTor cl" +
                "oud storage. ";
            // 
            // myLabel2
            // 
            this.myLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myLabel2.LineDistance = 5;
            this.myLabel2.Location = new System.Drawing.Point(28, 100);
            this.myLabel2.Name = "myLabel2";
            this.myLabel2.Size = new System.Drawing.Size(392, 37);
            this.myLabel2.TabIndex = 11;
            this.myLabel2.Text = "To view locally recorded camera footage on this computer, please select a camera" +
                " first.";
            // 
            // myLabel3
            // 
            this.myLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myLabel3.LineDistance = 5;
            this.myLabel3.Location = new System.Drawing.Point(28, 195);
            this.myLabel3.Name = "myLabel3";
            this.myLabel3.Size = new System.Drawing.Size(392, 37);
            this.myLabel3.TabIndex = 12;
            this.myLabel3.Text = "To view the recorded footage in the cloud, you can log on to selnetor.com, click" +
                " My Cameras.";
            // 
            // myLabel4
            // 
            this.myLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myLabel4.LineDistance = 5;
            this.myLabel4.Location = new System.Drawing.Point(25, 302);
            this.myLabel4.Name = "myLabel4";
            this.myLabel4.Size = new System.Drawing.Size(392, 16);
            this.myLabel4.TabIndex = 13;
            this.myLabel4.Text = "Or download SelneTor Viewer Apps for iOS, Android and Windows.";
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(25, 256);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(392, 23);
            this.button2.TabIndex = 14;
            this.button2.Text = "View Cameras in Browser";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // FormViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(455, 386);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.myLabel4);
            this.Controls.Add(this.linklbHost);
            this.Controls.Add(this.btnDownloadApp);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.myLabel2);
            this.Controls.Add(this.myLabel1);
            this.Controls.Add(this.myLabel3);
            this.MinimizeBox = false;
            this.Name = "FormViewer";
            this.Text = "SelneTor Viewers";
            this.Controls.SetChildIndex(this.myLabel3, 0);
            this.Controls.SetChildIndex(this.myLabel1, 0);
            this.Controls.SetChildIndex(this.myLabel2, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.btnDownloadApp, 0);
            this.Controls.SetChildIndex(this.linklbHost, 0);
            this.Controls.SetChildIndex(this.myLabel4, 0);
            this.Controls.SetChildIndex(this.button2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void btnViewRecords_Click(object sender, System.EventArgs e)
        {
            // Checked again at click time, so a selection cleared after the form opened shows a
            // message instead of passing a null camera to FormHistoryRecords.
            if (MainForm.CurrentMainForm.SelectedCameraWindow == null)
            {
                MessageBoxGalriTra.Show(this, AppResource.SelectOneCamera);
                return;
            }

            FormHistoryRecords form1 = new FormHistoryRecords(MainForm.CurrentMainForm.SelectedCameraWindow);
            // Shown modally with the main form as owner, so this handler does not return until the
            // history window closes.
            form1.ShowDialog(MainForm.CurrentMainForm);
        }

        private void btnDownloadApp_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/SelneTor/Software.aspx");
        }

        private void lbHost_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.Host);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetAutoLogonUrl("/Camera/CameraList.aspx"));
        }
    }
}
