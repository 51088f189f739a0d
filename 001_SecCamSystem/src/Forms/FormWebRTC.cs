/*
 * Hosts one tab per remote camera stream, each holding a ViewerWindow built from the public
 * remoteid and cam fields. Callers set remoteid, cameraname and cam before each AddCameraRTC call.
 * Closing the form empties the tabs and then cancels and clears every session in the main form's
 * shared webRTCServer user list, not only the sessions shown here.
 */
using TALRORO.Common.WebRTC;
using SecCamSystem.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static TALRORO.Common.WebRTC.WebRTCServerSignalR;

namespace SecCamSystem.Forms
{
	public class FormWebRTC : Form
	{

		public string remoteid;
		public string cameraname;
		public CameraSource cam;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		
		public FormWebRTC()
		{
			InitializeComponent();
		}
		public void DisplayRemoteViewer(Image image)
		{
		}
		/// <summary>
		/// Invoke is synchronous, so a caller on another thread waits until the method has run on
		/// the UI thread.
		/// </summary>
		public void UIThread(MethodInvoker method)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(method);
			}
			else
			{
				method.Invoke();
			}
		}
		public void AddCameraRTC()
		{
			UIThread(new MethodInvoker(() =>
			{
				TabPage tp = new TabPage();

				tp.Location = new System.Drawing.Point(4, 22);
				// The tab is named by the camera ID, so adding the same camera twice gives two
				// tabs with the same name.
				tp.Name = cam.ID.ToString();
				tp.Padding = new System.Windows.Forms.Padding(3);
				tp.Size = new System.Drawing.Size(792, 424);
				tp.TabIndex = 0;
				tp.Text = cameraname;
				tp.UseVisualStyleBackColor = true;

				tabControl1.Controls.Add(tp);

				ViewerWindow viewerWindow1 = new ViewerWindow(remoteid, cam);

				tp.Controls.Add(viewerWindow1);
			}));
		}

		private void FormClosing1(object sender, FormClosingEventArgs e)
		{
			tabControl1.Controls.Clear();
			try
			{
				foreach (var c in MainForm.CurrentMainForm.webRTCServer.UserList)
				{
					if (!c.Value.Cancel.IsCancellationRequested)
					{
						c.Value.Cancel.Cancel();
					}
				}
				MainForm.CurrentMainForm.webRTCServer.UserList.Clear();

			}
			catch (Exception ex)
			{
				TALRORO.Common.Util.LogUtil.LogError(ex);
			}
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Location = new System.Drawing.Point(1, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(800, 450);
			this.tabControl1.TabIndex = 1;
			// 
			// FormWebRTC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.tabControl1);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormClosing1);
			this.Name = "FormWebRTC";
			this.Text = "FormWebRTC";
			this.ResumeLayout(false);
		}
	}
}
