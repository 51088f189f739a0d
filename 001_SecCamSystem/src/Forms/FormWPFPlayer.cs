/*
 * Plays a list of local video files in a hosted WPF player control and, once a camera is attached,
 * can keep extending that list from the camera's file list. PlayList and StartIndex pass through
 * to the control, and StartPlay restarts playback from StartIndex. With Continuous Play checked,
 * reaching the end starts a one-second timer whose ticks append the files after the last played
 * one and resume playback. Moving to any item but the last stops the timer, and each opened video
 * of a new size resizes and recentres the window.
 */
using TALRORO.Common;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
	public class FormWPFPlayer : Form
	{
		/// <summary>
		/// timer_Tick reads VideoCacheFolder and FileList from this camera, so continuous play
		/// depends on it being set.
		/// </summary>
		private CameraWindow cameracontrol;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		private ControlWPFPlayer controlWPFPlayer1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem continousPlayToolStripMenuItem;

        /// <summary>
        /// These start equal to the designer client size of 622x365 and then hold the source size
        /// of the last video that triggered a resize, so a video matching them leaves the window as
        /// it is.
        /// </summary>
        int lastvideowidth = 622;
        int lastvideoheight = 365;

		public FormWPFPlayer()
		{
			InitializeComponent();
			controlWPFPlayer1 = new ControlWPFPlayer();
			elementHost1.Child = controlWPFPlayer1;
			watchtimer.Interval = 1000;
			watchtimer.Tick += timer_Tick;

		}


		public List<string> PlayList
		{
			get { return controlWPFPlayer1.ListVideoPaths; }
			set { controlWPFPlayer1.ListVideoPaths = value; }
		}

		public int StartIndex { get; set; }

		public CameraWindow CameraControl
		{
			get
			{
				return cameracontrol;
			}
			set
			{
				cameracontrol = value;
				// The menu item is only ever shown here and is not hidden again when null is
				// assigned, so Continuous Play is offered only after a camera is attached.
				if (value != null)
				{
					continousPlayToolStripMenuItem.Visible = true;
				}
			}
		}
		System.Windows.Forms.Timer watchtimer = new System.Windows.Forms.Timer();
		private void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				// An empty playlist throws here and the outer catch logs it, so the tick adds
				// nothing.
				string lastfilename = controlWPFPlayer1.ListVideoPaths[controlWPFPlayer1.ListVideoPaths.Count - 1];
				string rootpath = CameraControl.VideoCacheFolder;
				// Removing the cache folder lets the name match FileList entries, which get the
				// folder prepended again when they are appended.
				lastfilename = lastfilename.Replace(rootpath, "");
				bool foundcurrent = false;

				// The loop walks FileList from its last index down, and every entry below the
				// match is appended in that order. Example: with FileList a,b,c,d and c last
				// played, the match is at index 2, so b and then a are added. If nothing matches,
				// nothing is added.
				for (int i = CameraControl.FileList.Count - 1; i >= 0; i--)
				{
					try
					{
						if (foundcurrent)
						{
							controlWPFPlayer1.ListVideoPaths.Add(rootpath + CameraControl.FileList[i].FileName);
						}
						else
						{
							if (CameraControl.FileList[i].FileName == lastfilename)
							{
								foundcurrent = true;
							}
						}
					}
					catch
					{

					}
				}
				// Playback restarts only when the player has already reached its end, so ticks
				// during playback just extend the list.
				if (controlWPFPlayer1.IsEnd)
				{
					controlWPFPlayer1.Play();
				}
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}

		}
		public void StartPlay()
		{
			controlWPFPlayer1.StopPlayer(); 
			controlWPFPlayer1.StartPlayer(StartIndex);
		}

		private void FormWPFPlayer_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The handler is removed and the timer is stopped and disposed before StopPlayer, so
			// no tick reaches the player while it shuts down.
			controlWPFPlayer1.PlayAtEnd -= controlWPFPlayer1_PlayAtEnd;
			watchtimer.Stop();
			watchtimer.Tick -= timer_Tick;
			watchtimer.Dispose();
			controlWPFPlayer1.StopPlayer();

			controlWPFPlayer1.PlayingVideoChanged -= controlWPFPlayer1_PlayingVideoChanged;
			controlWPFPlayer1.VideoOpened -= controlWPFPlayer1_VideoOpened;
		}

		private void FormWPFPlayer_Load(object sender, EventArgs e)
		{
			controlWPFPlayer1.PlayingVideoChanged += controlWPFPlayer1_PlayingVideoChanged;
			controlWPFPlayer1.VideoOpened += controlWPFPlayer1_VideoOpened;
		}

		private void controlWPFPlayer1_VideoOpened(object sender, EventArgs e)
		{
            // This is checked before marshalling, so a maximised or minimised window keeps its
            // size.
            if (WindowState == FormWindowState.Normal)
            {
                ControlInvokeUtil.Invoke(this, new System.Windows.Forms.MethodInvoker(() =>
                {
                    try
                    {
                        AForge.Video.FFMPEG.VideoFileReader reader = sender as AForge.Video.FFMPEG.VideoFileReader;
                        if (reader != null)
                        {
                            if (lastvideowidth != reader.Width || lastvideoheight != reader.Height)
                            {
                                int width = reader.Width;
                                int height = reader.Height;

                                lastvideowidth = width;
                                lastvideoheight = height;

                                int maxwidth = Screen.PrimaryScreen.WorkingArea.Width - 16;
                                // The same 50 is added below the video in ClientSize, so the
                                // scaled video plus that band fits within the working area.
                                int maxheight = Screen.PrimaryScreen.WorkingArea.Height - 50 - 39;
                                if (width > maxwidth || height > maxheight)
                                {
                                    // The larger of the two ratios decides which side is clamped,
                                    // and the other side is scaled to keep the aspect ratio.
                                    // Example: a 1920x1040 working area gives limits of 1904x951,
                                    // and a 3840x2160 video gives ratios 2.017 and 2.271, so the
                                    // height becomes 951 and the width becomes
                                    // (int)(1904*2.017/2.271) = 1690.
                                    float viewscale = (float)width / (float)maxwidth;
                                    float viewscale2 = (float)height / (float)maxheight;
                                    if (viewscale >= viewscale2)
                                    {
                                        width = maxwidth;
                                        height = (int)(maxheight * viewscale2 / viewscale);
                                    }
                                    else
                                    {
                                        height = maxheight;
                                        width = (int)(maxwidth * viewscale / viewscale2);
                                    }
                                }

                                this.ClientSize = new System.Drawing.Size(width, height + 50);
                                Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                }));
            }
		}

		private void controlWPFPlayer1_PlayingVideoChanged(object sender, TEventArgs<string> e)
		{
			string video = e.Arg;
			// Only the part after the last backslash is kept. A path without a backslash is used
			// whole because LastIndexOf returns -1.
			video = video.Substring(video.LastIndexOf("\\") + 1);
			ControlInvokeUtil.Invoke(this, new System.Windows.Forms.MethodInvoker(() =>
			{
				Text = video;
			}));
			// The timer keeps running only while the last playlist item plays, which is where
			// continuous play has to look for more files.
			if (controlWPFPlayer1.ListVideoPaths == null || controlWPFPlayer1.CurrentVideoIndex < (controlWPFPlayer1.ListVideoPaths.Count - 1))
			{
				watchtimer.Stop();
			}

		}

		private void controlWPFPlayer1_PlayAtEnd(object sender, EventArgs e)
		{
			// This runs only while Continuous Play is checked, because that is the only place this
			// handler is subscribed.
			watchtimer.Start();
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{

		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(controlWPFPlayer1.VideoSource))
				{
					MessageBoxGalriTra.Show(this, "There is no video playing.");
					return;
				}
				var defaultfilename = controlWPFPlayer1.VideoSource;
				defaultfilename = defaultfilename.Substring(defaultfilename.LastIndexOf("\\") + 1);
				saveFileDialog1.FileName = defaultfilename;
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					var targetFileName = saveFileDialog1.FileName;
					File.Copy(controlWPFPlayer1.VideoSource, targetFileName, true);
				}
			}
			catch (Exception ex)
			{
				MessageBoxGalriTra.Show(this, ex.Message);
			}


		}

		private void toolStripComboBox1_Click(object sender, EventArgs e)
		{

		}

		private void continousPlayToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			if (continousPlayToolStripMenuItem.Checked)
			{
				controlWPFPlayer1.PlayAtEnd += controlWPFPlayer1_PlayAtEnd;

				// When the item is checked, the timer also starts at once if the player control is
				// enabled, rather than waiting for the next PlayAtEnd.
				if (controlWPFPlayer1.IsEnabled)
				{
					watchtimer.Start();
				}
			}
			else
			{
				// After unsubscribing, a timer that is already running keeps ticking until a video
				// change or form close stops it.
				controlWPFPlayer1.PlayAtEnd -= controlWPFPlayer1_PlayAtEnd;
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWPFPlayer));
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.continousPlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.ContextMenuStrip = this.contextMenuStrip1;
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(622, 365);
			this.elementHost1.TabIndex = 0;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.saveAsToolStripMenuItem,
			this.continousPlayToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(162, 70);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			this.saveAsToolStripMenuItem.Text = "Save as";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// continousPlayToolStripMenuItem
			// 
			this.continousPlayToolStripMenuItem.CheckOnClick = true;
			this.continousPlayToolStripMenuItem.Name = "continousPlayToolStripMenuItem";
			this.continousPlayToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
			this.continousPlayToolStripMenuItem.Text = "Continuous Play";
			this.continousPlayToolStripMenuItem.Visible = false;
			this.continousPlayToolStripMenuItem.CheckedChanged += new System.EventHandler(this.continousPlayToolStripMenuItem_CheckedChanged);
			// 
			// FormWPFPlayer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(622, 365);
			this.Controls.Add(this.elementHost1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormWPFPlayer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Player";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormWPFPlayer_FormClosed);
			this.Load += new System.EventHandler(this.FormWPFPlayer_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
