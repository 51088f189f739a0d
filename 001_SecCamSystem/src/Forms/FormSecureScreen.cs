/*
 * Dialog that sets up a screen-recording camera: it previews the chosen screen, lists microphones
 * and speakers, and can lay a draggable webcam picture over the preview. Load builds the overlay
 * window first, then fills the screen, audio and webcam lists. Each selection fires a handler, so
 * picking a screen restarts the desktop preview through screenCam, and picking a webcam reopens
 * videoSource through cam. Frames arrive on the sources' threads, are cloned under the SafeBitmap
 * lock and reach the controls through mUISync. The audio handlers write Camobject settings as soon
 * as a choice changes, while OK copies the rest through SetupVideoSource before the sources are
 * stopped; Cancel and closing only stop them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Policy;
using System.Linq;
using NAudio.CoreAudioApi;
using SecCamSystem.Controls;

using AForge.Video;
using AForge.Video.DirectShow;
using Windows.System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using SecCamSystem.AppCode;
using TALRORO.Common.Util;
using Video.DirectShow.Internals;

namespace SecCamSystem.Forms
{
	public partial class FormSecureScreen : FormBase
	{
		/// <summary>
		/// True when the dialog creates a camera; false makes the load code restore every control
		/// from Camobject.
		/// </summary>
		private bool isAddNewCamera = false;
		/// <summary>
		/// Camera read at load and written on OK; its x and y fields also hold the drag grab point
		/// between MouseDown and MouseMove.
		/// </summary>
		public objectsCamera Camobject = null;

		/// <summary>
		/// DirectShow video inputs found by addWebcamDevice. Item i of comwebcam is device i for
		/// every i below Count; the extra last item is "No Webcam".
		/// </summary>
		FilterInfoCollection _videoDevices;

		/// <summary>
		/// Overlay shown inside picimage, so its Location is relative to the preview rather than to
		/// the form.
		/// </summary>
		WebcamWindow webcam = null;
		/// <summary>
		/// Camera wrapping videoSource; changeWebVideoSource replaces it and stopWebcam clears it.
		/// </summary>
		Controls.Camera cam = null;

		/// <summary>
		/// comwebcam index whose capabilities comcapabilities currently lists; a different index
		/// forces a refill.
		/// </summary>
		int selectednum = 0;
		/// <summary>
		/// Saved screen index as text, so changeVideoSource does not report this camera's own
		/// screen as taken by another one.
		/// </summary>
		public string VideoSourceString = null;
		private AForge.Video.DirectShow.VideoCaptureDevice videoSource = null;
		/// <summary>
		/// Set when a webcam frame is shown; SetupVideoSource saves the webcam placement only while
		/// it is true.
		/// </summary>
		private bool isusewebcam = false;
		AForge.Video.DirectShow.VideoCaptureDevice _videoCaptureDevice;

		/// <summary>
		/// Camera wrapping the DesktopStream that feeds the preview.
		/// </summary>
		Camera screenCam = null;

		/// <summary>
		/// Resolution of the chosen screen; it sets the preview aspect ratio and is saved as the
		/// settings width and height.
		/// </summary>
		int nativewidth = 0;
		int nativeheight = 0;
		/// <summary>
		/// Designer box of picimage, taken on the first screen change so each later fit starts from
		/// the same box.
		/// </summary>
		int normalwidth = 0;
		int normalheight = 0;
		System.Drawing.Point normallocation;

		/// <summary>
		/// Index into the sorted capability list that is applied to videoSource.
		/// </summary>
		int cbCapabilitiesselect = 0;
		/// <summary>
		/// True while comcapabilities is refilled, so its change handler does not reopen the
		/// webcam.
		/// </summary>
		bool fillingCapabilities = false;
		/// <summary>
		/// Minutes per comcapture item, by index; webcapture stores them times 60, so "Record 1
		/// minute/10 minutes" (index 3) saves 600 and "Do not record webcam" saves -60.
		/// </summary>
		int[] capture = new int[] { 0, -1, 5, 10, 30, 60 };

		/// <summary>
		/// NewImgFrame drops a frame unless DateTimeUtil.TotalMillSceondsMoreThan(100,
		/// lastShowTime) holds.
		/// </summary>
		DateTime lastShowTime = DateTime.MinValue;

		/// <summary>
		/// oc must not be null: its settings are read here and written throughout the dialog.
		/// </summary>
		public FormSecureScreen(objectsCamera oc, bool isnew)
			: base()
		{
			InitializeComponent();
			this.Camobject = oc;
			this.isAddNewCamera = isnew;
			VideoSourceString = this.Camobject.settings.videosourcestring;
		}

		/// <summary>
		/// Creates the overlay and wires the drag handlers; when editing, the saved double position
		/// and size are cast to int pixels.
		/// </summary>
		private void initialViewButton()
		{
			try
			{
				webcam = new WebcamWindow();
				webcam.MouseDown += CameraControlMouseDown;
				webcam.MouseMove += CameraControlMouseMove;
				webcam.ResumeLayout();
				this.picimage.Controls.Add(webcam);
				if (!isAddNewCamera)
				{
					webcam.Location = new System.Drawing.Point((int)this.Camobject.webcampointx, (int)this.Camobject.webcampointy);
					webcam.Width = (int)this.Camobject.webcamwidth;
					webcam.Height = (int)this.Camobject.webcamheight;
				}
			}
			catch (Exception ex)
			{
				TALRORO.Common.Util.LogUtil.LogError(ex);
			}
		}

		/// <summary>
		/// Drags the overlay by the distance from the grab point: Left 40, grabbed at x 10, mouse
		/// now at 25 gives 55. Negative values are clamped to 0, and an axis moves only while the
		/// overlay's far edge stays inside picimage.
		/// </summary>
		void CameraControlMouseMove(object sender, MouseEventArgs e)
		{
			WebcamWindow camcontrol = (WebcamWindow)sender;
			if (e.Button == MouseButtons.Left)
			{
				int upleft = camcontrol.Left + (e.X - this.Camobject.x);
				int upTop = camcontrol.Top + (e.Y - this.Camobject.y);
				if (upleft < 0) upleft = 0;
				if (upTop < 0) upTop = 0;
				if (upleft + camcontrol.Width > 5 && upleft < picimage.Width - camcontrol.Width)
				{
					camcontrol.Left = upleft;
				}
				if (upTop + camcontrol.Height > 5 && upTop < picimage.Height - camcontrol.Height)
				{
					camcontrol.Top = upTop;
				}
			}
		}

		/// <summary>
		/// Remembers where inside the overlay the left button went down, for
		/// CameraControlMouseMove.
		/// </summary>
		void CameraControlMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Camobject.x = (int)e.X;
				Camobject.y = (int)e.Y;
			}
		}

		private void FormSecureScreen_Load(object sender, EventArgs e)
		{

		}
		#region   Video
		/// <summary>
		/// Lists are built in a fixed order that the restore code relies on: device names, then
		/// "Default ..." when any device was found, then "Do not record ..." last. So Count-2 is
		/// the default entry and Count-1 the opt-out.
		/// </summary>
		private void addVideoDevice()
		{
			this.comScreen.Items.Clear();
			this.commic.Items.Clear();

			this.comspeaker.Items.Clear();


			// Item index equals the index in Screen.AllScreens, which changeVideoSource and
			// DesktopStream use; only the text after the last backslash of the device name is
			// shown.
			foreach (Screen screen in Screen.AllScreens)
			{
				string[] arrays = screen.DeviceName.Split('\\');
				this.comScreen.Items.Add(arrays[arrays.Length - 1]);
			}

            //get microphone
            try
			{
				// The speaker list gets only the default render endpoint, the microphone list
				// every active capture endpoint; if enumeration throws, both keep only their
				// opt-out item.
				MMDeviceEnumerator devEnum = new MMDeviceEnumerator();
				MMDevice defaultSpeaker = devEnum.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
				MMDeviceCollection deviceCollection = devEnum.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);

				comspeaker.Items.Add(defaultSpeaker.FriendlyName);
				foreach (MMDevice device in deviceCollection)
				{
					string friendlyNameMic = device.FriendlyName;
					commic.Items.Add(friendlyNameMic);

					LogUtil.LogInfo("Add micphone device: " + friendlyNameMic + " to micphone list.");
				}
			}
			catch (Exception err)
			{
				LogUtil.LogError(err.Message);
			}

			if (this.comspeaker.Items.Count == 0)
			{
				this.Camobject.settings.EnableRecordspeaker = false;
			}
			else
			{
				this.Camobject.settings.EnableRecordspeaker = true;
				this.comspeaker.Items.Add("Default Speaker");
			}
			if (this.commic.Items.Count == 0)
			{
				this.Camobject.settings.EnableRecordmicphone = false;
			}
			else
			{
				this.Camobject.settings.EnableRecordmicphone = true;
				this.commic.Items.Add("Default Microphone");
			}

			this.commic.Items.Add("Do not record microphone");
			this.comspeaker.Items.Add("Do not record speaker");


			// Setting SelectedIndex fires the change handlers, so restoring also restarts the
			// preview and rewrites the audio settings.
			if (!isAddNewCamera)
			{
				for (int i = 0; i < this.comScreen.Items.Count; i++)
				{
					string videosource = this.comScreen.GetItemText(this.comScreen.Items[i]);
					if (this.Camobject.settings.LocalCameraName == videosource)
					{//from setting load video source
						this.comScreen.SelectedIndex = i;
					}
				}

				// The saved default speaker was stored under the device's friendly name, so the
				// defaultSpeaker flag picks "Default Speaker" instead of the matching device item.
				// The loop stops before the opt-out item, and with duplicate names the last match
				// wins.
				for (int i = 0; i < (comspeaker.Items.Count - 1); i++)
				{
					if (Camobject.defaultSpeaker)
					{
						comspeaker.SelectedIndex = comspeaker.Items.Count - 2;
						break;
					}
					string itemval = comspeaker.GetItemText(comspeaker.Items[i]);

					if (this.Camobject.speakername == itemval)
					{
						comspeaker.SelectedIndex = i;
					}

				}
				// Same restore as the speakers, using defaultMic and microphonename.
				for (int i = 0; i < (commic.Items.Count - 1); i++)
				{
					if (Camobject.defaultMic)
					{
						commic.SelectedIndex = commic.Items.Count - 2;
						break;
					}
					string itemval = commic.GetItemText(commic.Items[i]);

					if (this.Camobject.microphonename == itemval)
					{
						commic.SelectedIndex = i;
					}
				}
			}
			else
			{
				comScreen.SelectedIndex = 0;
			}

			// Nothing matched, or nothing was restored: fall back to the first item.
			if (this.comScreen.SelectedIndex == -1)
			{
				this.comScreen.SelectedIndex = 0;
			}

			if (this.commic.SelectedIndex == -1)
			{
				this.commic.SelectedIndex = 0;
			}

			if (this.comspeaker.SelectedIndex == -1)
			{
				this.comspeaker.SelectedIndex = 0;
			}
			this.commic.Enabled = true;
		}

		/// <summary>
		/// Picks the webcam to show: none found selects "No Webcam"; a new camera takes the first
		/// device no other camera uses (ExistCamera on the moniker); editing takes the saved
		/// moniker; otherwise the last item, "No Webcam". Each pick runs
		/// comwebcam_SelectedIndexChanged.
		/// </summary>
		private void addWebcamDevice()
		{
			try
			{
				comwebcam.Items.Clear();

				_videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
				foreach (FilterInfo videoDevice in _videoDevices)
				{
					comwebcam.Items.Add(videoDevice.Name);
				}

				comwebcam.Items.Add("No Webcam");
				if (comwebcam.Items.Count == 1)
				{
					comwebcam.SelectedIndex = 0;
				}
				else if (isAddNewCamera)
				{
					for (int i = 0; i < _videoDevices.Count; i++)
					{
						if (!MainForm.CurrentMainForm.ExistCamera(_videoDevices[i].MonikerString))
						{
							comwebcam.SelectedIndex = i;
							return;
						}
					}
				}
				else
				{
					for (int i = 0; i < _videoDevices.Count; i++)
					{
						if (Camobject.settings.webcamvideosource == _videoDevices[i].MonikerString)
						{//from setting load video source
							comwebcam.SelectedIndex = i;
							return;
						}
					}
				}
				if (comwebcam.SelectedIndex == -1)
				{
					comwebcam.SelectedIndex = comwebcam.Items.Count - 1;
				}
			}
			catch (Exception err)
			{
				LogUtil.LogError(err);
			}
		}

		/// <summary>
		/// During load webcam.isload is still false, so the shape is applied later by
		/// FormSecureScreen_Load_1 instead of here.
		/// </summary>
		private void comwebcam_SelectedIndexChanged(object sender, EventArgs e)
		{
			changeWebVideoSource();
			if (webcam.isload)
			{
				if (webcam.Visible)
				{
					if (comsharp.SelectedIndex == 2)
					{
						// Circle (shape index 2) squares the overlay to its shorter side: 160 x
						// 120 becomes 120 x 120.
						webcam.Width = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
						webcam.Height = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
					}
					webcam.SetWindowRegion(comsharp.SelectedIndex);
				}
			}
		}

		/// <summary>
		/// Handles only the "Access is denied" description: on the UI thread it names the selected
		/// device and offers to open the Windows camera privacy page through its ms-settings URI.
		/// Other errors are ignored.
		/// </summary>
		private void SourceVideoSourceError(object sender, AForge.Video.VideoSourceErrorEventArgs eventArgs)
		{
			try
			{
				if (eventArgs.Description == "Access is denied")
				{
					mUISync.Execute(async delegate
					{
						string message = string.Format(SecCamSystem.Resources.AppResource.AccessDenied, _videoDevices[comwebcam.SelectedIndex].Name);

						if (AppCode.MessageBoxGalriTra.Show(this, message + " Are you sure to open sysytem settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							try
							{
								await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:privacy-webcam"));
							}
							catch (Exception ex)
							{
								LogUtil.LogError(ex);
							}
						}
					});
				}
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
		}

		/// <summary>
		/// Adapts Camera.NewFrame, which passes only a SafeBitmap, to the event-style handler
		/// below.
		/// </summary>
		private void NewImgFrameProcessed(SafeBitmap safeBitmap)
		{
			this.NewImgFrame(null, new NewSafeFrameEventArgs(safeBitmap));
		}

		private void NewImgFrame(object sender, NewSafeFrameEventArgs eventArgs)
		{
			// Throttles overlay updates as set up by lastShowTime.
			if (!DateTimeUtil.TotalMillSceondsMoreThan(100d, lastShowTime))
			{
				return;
			}

			SafeBitmap safeBitmap = eventArgs.Frame;
			System.Drawing.Bitmap bitMap = null;

			// The clone is taken inside the bitmap's lock so the source cannot change the frame
			// while it is copied.
			safeBitmap.LockandExecute(() =>
			{
				bitMap = safeBitmap.Bitmap.MemoryClone();
			});

			if (bitMap == null)
			{
				return;
			}

			// Visibility changes go through mUISync, while the image itself is assigned on the
			// frame's thread.
			mUISync.Execute(() =>
			{
				lbwebcam.Visible = false;
				webcam.Visible = true;
			});

			isusewebcam = true;
			webcam.webcamimage = bitMap;
		}

		private void comScreen_SelectedIndexChanged(object sender, EventArgs e)
		{
			changeVideoSource();
		}

		/// <summary>
		/// Refits the preview to the chosen screen's aspect ratio and restarts the desktop capture.
		/// A screen used by another camera, other than this camera's saved one, stops the preview
		/// and shows CameraAdded; btnFinish refuses while that label is visible.
		/// </summary>
		private void changeVideoSource()
		{
			try
			{
				if ((normalwidth == 0) && (normalheight == 0))
				{
					normalwidth = this.picimage.Width;
					normalheight = this.picimage.Height;
					normallocation = this.picimage.Location;
				}
				else
				{
					picimage.Width = normalwidth;
					picimage.Height = normalheight;
					picimage.Location = this.normallocation;
				}

				if (MainForm.CurrentMainForm.ExistScreen(comScreen.SelectedIndex.ToString()))
				{
					if (VideoSourceString != comScreen.SelectedIndex.ToString())
					{
						if (this.screenCam != null)
						{
							this.screenCam.Stop();
						}
						this.lblConected.Visible = true;
						this.lblConected.Text = Resources.AppResource.CameraAdded;
						return;
					}
				}

				#region Close current device
				if (this.screenCam != null)
				{
					this.screenCam.Stop();
				}
				#endregion

				Screen ch = (Screen)Screen.AllScreens[comScreen.SelectedIndex];
				Rectangle bounds = ch.Bounds;

				this.nativewidth = TALRORO.Common.Util.Screeninfo.getscreenwidth(ch.DeviceName);
				this.nativeheight = TALRORO.Common.Util.Screeninfo.getscreenheight(ch.DeviceName);

				// Both branches fit the same way: 1920 x 1080 into 378 x 232 gives height
				// 378*1080/1920 = 212; 1080 x 1920 gives 672, too tall, so width becomes
				// 1080*232/1920 = 130.
				if (nativewidth >= nativeheight)
				{
					int ht = picimage.Width * nativeheight / nativewidth;
					if (ht <= picimage.Height)
					{
						picimage.Height = ht;
					}
					else
					{
						picimage.Width = nativewidth * picimage.Height / nativeheight;
					}
				}
				else
				{
					int ht = picimage.Width * nativeheight / nativewidth;
					if (ht <= picimage.Height)
					{
						picimage.Height = ht;
					}
					else
					{
						picimage.Width = nativewidth * picimage.Height / nativeheight;
					}
				}
				// Centers the shrunk preview in the original box: for the 212 high case, Y moves
				// down (232-212)/2 = 10.
				picimage.Location = new System.Drawing.Point(picimage.Location.X + (normalwidth - picimage.Width) / 2, picimage.Location.Y + (normalheight - picimage.Height) / 2);
				// Puts the overlay centered horizontally and flush with the bottom of the resized
				// preview.
				webcam.Location = new System.Drawing.Point((picimage.Width - webcam.Width) / 2, picimage.Height - webcam.Height);

				Rectangle rect = Rectangle.Empty;

				// Empty rectangle with the native size of the selected screen index.
				DesktopStream videmsource = new DesktopStream(Convert.ToInt32(comScreen.SelectedIndex.ToString()), rect, this.nativewidth, this.nativeheight, false);
				videmsource.FrameInterval = 5;

				Camobject.screen = true;
				screenCam = new Controls.Camera(videmsource, null);
				screenCam.CameraControl = new Controls.CameraWindow(Camobject, false);
				screenCam.NewFrame += new Action<SafeBitmap>(NewScreenFrameProcessed);
				screenCam.Start();
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
		}

		/// <summary>
		/// Swaps in a cloned screen frame on the UI thread and disposes the previous image only
		/// after the picture box holds the new one.
		/// </summary>
		private void NewScreenFrameProcessed(SafeBitmap safeBitmap)
		{
			System.Drawing.Bitmap bitMap = null;

			safeBitmap.LockandExecute(() =>
			{
				bitMap = safeBitmap.Bitmap.MemoryClone();
			});

			if (bitMap == null)
			{
				return;
			}

			mUISync.Execute(() =>
			{
				if (bitMap != null)
				{
					this.lblConected.Visible = false;
					Image oldImage = picimage.Image;
					picimage.Image = (Image)bitMap;
					if (oldImage != null)
					{
						oldImage.Dispose();
					}
				}
			});
		}
		#endregion

		#region  Button event.
		/// <summary>
		/// Stops screen and webcam sources however the form closes.
		/// </summary>
		private void FormSecureScreen_FormClosing(object sender, FormClosingEventArgs e)
		{
			stopvideosource();
		}

		/// <summary>
		/// Settings are read before the sources stop, since SetupVideoSource uses
		/// videoSource.Source; DialogResult OK is set before Close so the caller sees it.
		/// </summary>
		private void btnFinish_Click(object sender, EventArgs e)
		{
			if (this.lblConected.Visible)
			{
				AppCode.MessageBoxGalriTra.Show(this, "This screen is already used.", Resources.AppResource.Note);
				return;
			}
			this.SetupVideoSource();
			this.Camobject.settings.LocalCameraName = comScreen.Text;
			this.Camobject.settings.ManufactureName = "";
			this.Camobject.settings.ManufactureVersion = "";
			this.Camobject.settings.IP = "";
			this.Camobject.settings.IPPort = 0;
			this.Camobject.screen = true;
			this.DialogResult = DialogResult.OK;
			stopvideosource();

			this.Close();
		}

		/// <summary>
		/// cam is set to null here, videoSource and screenCam are only stopped.
		/// </summary>
		private void stopvideosource()
		{
			#region Close current device
			if (this.screenCam != null)
			{
				this.screenCam.Stop();
			}
			if (this.cam != null)
			{
				this.cam.Stop();
				this.cam = null;
			}
			if (videoSource != null)
			{
				videoSource.Stop();
			}
			#endregion
		}

		/// <summary>
		/// Leaves DialogResult unset; settings already written by the audio handlers stay in
		/// Camobject.
		/// </summary>
		private void btnBack_Click(object sender, EventArgs e)
		{
			stopvideosource();
			Close();
		}
		#endregion

		/// <summary>
		/// The overlay must exist before the device lists are filled, because their selection
		/// handlers use it.
		/// </summary>
		private void FormSecureScreen_Load_1(object sender, EventArgs e)
		{
			initialViewButton();

			addVideoDevice();

			addWebcamDevice();

			// Runs after the webcam list so its change handler can start or stop the opened
			// videoSource.
			cbEnablewebcam.Checked = this.Camobject.settings.isrecordwebcam;

			// webcapture is seconds: 1800 / 60 = 30 matches index 4; a value with no match falls
			// back to index 0.
			for (int i = 0; i < capture.Length; i++)
			{
				if (capture[i] == (((int)this.Camobject.webcapture / 60)))
				{
					comcapture.SelectedIndex = i;
					break;
				}
			}

			comsharp.SelectedIndex = this.Camobject.sharp;
			cbremoteview.Checked = this.Camobject.settings.isopenwebcam;

			if (comcapture.SelectedIndex == -1)
			{
				comcapture.SelectedIndex = 0;
			}

			// From here on the shape handlers act; the region is applied once now for the restored
			// shape.
			webcam.isload = true;
			if (webcam.Visible)
			{
				webcam.SetWindowRegion(comsharp.SelectedIndex);
			}
		}

		/// <summary>
		/// Applies the chosen shape once load has finished, squaring the overlay first for Circle
		/// as in comwebcam_SelectedIndexChanged.
		/// </summary>
		private void comsharp_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (webcam.isload)
			{
				if (webcam.Visible)
				{
					if (comsharp.SelectedIndex == 2)
					{
						webcam.Width = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
						webcam.Height = webcam.Width <= webcam.Height ? webcam.Width : webcam.Height;
					}
					webcam.SetWindowRegion(comsharp.SelectedIndex);
				}
			}
		}

		/// <summary>
		/// audionum is the list index, so "Default Microphone" stores Count-2; the opt-out stores
		/// -1.
		/// </summary>
		private void commic_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (commic.SelectedItem.ToString() == "Do not record microphone")
			{
				this.Camobject.settings.audionum = -1;
				this.Camobject.settings.Recordmicphone = false;
			}
			else
			{
				this.Camobject.settings.audionum = commic.SelectedIndex;
				this.Camobject.settings.Recordmicphone = true;
			}
		}

		private void comspeaker_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comspeaker.SelectedItem.ToString() == "Do not record speaker")
			{
				this.Camobject.settings.Recordspeaker = false;
			}
			else
			{
				this.Camobject.settings.Recordspeaker = true;
			}
		}

		#region Adjust ComboBox Drop downlist width
		/// <summary>
		/// Widens the drop-down to the widest measured item text, plus a scroll bar width when
		/// items exceed MaxDropDownItems, never narrower than the box. Example: box 130, widest
		/// item 180, 10 items over 8 gives 180 plus the scroll bar. Errors are ignored and the
		/// Graphics is always disposed.
		/// </summary>
		private void AdjustComboBoxDropDownListWidth(ComboBox comboBox)
		{
			Graphics graphics = null;
			Font font = null;
			try
			{
				int width = comboBox.Width;
				graphics = comboBox.CreateGraphics();
				font = comboBox.Font;

				int vertScrollBarWidth =
					(comboBox.Items.Count > comboBox.MaxDropDownItems)
					? SystemInformation.VerticalScrollBarWidth : 0;
				int newWidth;
				foreach (object value in comboBox.Items)
				{
					if (value != null)
					{
						newWidth = (int)graphics.MeasureString((value.ToString().Trim()), font).Width
						+ vertScrollBarWidth;
						if (width < newWidth)
						{
							width = newWidth;
						}
					}
				}
				comboBox.DropDownWidth = width;
			}
			catch { }
			finally
			{
				if (graphics != null)
				{
					graphics.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Wired to cbEnablewebcam: it enables or disables every webcam control and starts or stops
		/// videoSource; turning it off also hides the overlay and clears isusewebcam.
		/// </summary>
		private void cbremoteview_CheckedChanged(object sender, EventArgs e)
		{
			if (this.cbEnablewebcam.Checked)
			{
				comwebcam.Enabled = true;
				comcapabilities.Enabled = true;
				comsharp.Enabled = true;
				comcapture.Enabled = true;
				cbremoteview.Enabled = true;
				if (videoSource != null)
				{
					videoSource.Start();
				}
			}
			else
			{
				comwebcam.Enabled = false;
				comcapabilities.Enabled = false;
				comsharp.Enabled = false;
				comcapture.Enabled = false;
				cbremoteview.Enabled = false;
				if (videoSource != null)
				{
					videoSource.Stop();
				}
				mUISync.Execute(() =>
				{
					webcam.Visible = false;
				});
				isusewebcam = false;
			}
		}

		private void commic_DropDown(object sender, EventArgs e)
		{
			this.AdjustComboBoxDropDownListWidth(this.commic);
		}

		private void comspeaker_DropDown(object sender, EventArgs e)
		{
			this.AdjustComboBoxDropDownListWidth(this.comspeaker);
		}

		private void comwebcam_DropDown(object sender, EventArgs e)
		{
			this.AdjustComboBoxDropDownListWidth(this.comwebcam);
		}

		/// <summary>
		/// Copies the dialog into Camobject. Webcam placement is saved with the preview size and
		/// only when a webcam frame was shown; otherwise the webcam source is cleared. An exception
		/// is logged and leaves Camobject partly written.
		/// </summary>
		private void SetupVideoSource()
		{
			try
			{
				if (isusewebcam)
				{
					Camobject.settings.webcamvideosource = videoSource.Source;
					Camobject.webcampointx = Convert.ToDouble(webcam.Location.X);
					Camobject.webcampointy = Convert.ToDouble(webcam.Location.Y);
					Camobject.webcamwidth = Convert.ToDouble(webcam.Width);
					Camobject.webcamheight = Convert.ToDouble(webcam.Height);
					Camobject.swidth = Convert.ToDouble(picimage.Width);
					Camobject.sheight = Convert.ToDouble(picimage.Height);
					// Minutes times 60, as read back by FormSecureScreen_Load_1.
					Camobject.webcapture = capture[comcapture.SelectedIndex] * 60;
					Camobject.sharp = comsharp.SelectedIndex;
					Camobject.settings.isopenwebcam = cbremoteview.Checked;
				}
				else
				{
					Camobject.settings.isopenwebcam = false;
					Camobject.settings.webcamvideosource = "";
				}
				Camobject.settings.isrecordwebcam = this.cbEnablewebcam.Checked;
				Camobject.settings.width = nativewidth;
				Camobject.settings.height = nativeheight;

				Camobject.settings.videosourcestring = comScreen.SelectedIndex.ToString();
				Camobject.settings.sourceindex = 4;
				Camobject.settings.login = "";
				Camobject.settings.password = "";
				Camobject.settings.useragent = Application.ProductName + Program.GetVersion();
				// Index into the capability list sorted by changeWebVideoSource.
				Camobject.settings.webframeratenum = comcapabilities.SelectedIndex;
				Camobject.speakername = comspeaker.SelectedItem.ToString();
				Camobject.microphonename = commic.SelectedItem.ToString();

				// Default choices save the current default device's friendly name plus a flag, so
				// addVideoDevice can reselect the "Default" item rather than the device item.
				if (commic.SelectedItem.ToString() == "Default Microphone")
				{
					MMDeviceEnumerator devEnum = new MMDeviceEnumerator();
					MMDevice defaultMicphone = devEnum.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
					Camobject.microphonename = defaultMicphone.FriendlyName;
					Camobject.defaultMic = true;
				}
				else
				{
					Camobject.microphonename = commic.SelectedItem.ToString();
					Camobject.defaultMic = false;
				}

				if (comspeaker.SelectedItem.ToString() == "Default Speaker")
				{
					MMDeviceEnumerator devEnum = new MMDeviceEnumerator();
					MMDevice defaultspeaker = devEnum.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
					Camobject.speakername = defaultspeaker.FriendlyName;
					Camobject.defaultSpeaker = true;
				}
				else
				{
					Camobject.speakername = comspeaker.SelectedItem.ToString();
					Camobject.defaultSpeaker = false;
				}
				Camobject.issecurescreen = true;
				Camobject.settings.VSSFingerPrint = true;
			}
			catch (Exception ex)
			{
				TALRORO.Common.Util.LogUtil.LogError(ex.Message);
			}
		}

		/// <summary>
		/// Opens the webcam chosen in comwebcam for the picture in picture, through a Camera like
		/// the screen itself. "No Webcam" (the last item) closes it. When the device changed its
		/// capabilities are listed in comcapabilities (smallest first, the order webframeratenum
		/// indexes). A webcam that another camera uses is not opened.
		/// </summary>
		private void changeWebVideoSource()
		{
			try
			{
				// Any previous webcam is closed before another is opened or "No Webcam" is chosen.
				stopWebcam();
				int index = comwebcam.SelectedIndex;
				// "No Webcam" has index _videoDevices.Count and lands here; storing the index
				// makes the next real pick refill the capabilities.
				if (_videoDevices == null || index < 0 || index >= _videoDevices.Count)
				{
					isusewebcam = false;
					selectednum = index;
					comcapabilities.Items.Clear();
					lbwebcam.Visible = false;
					webcam.Visible = false;
					return;
				}
				string moniker = _videoDevices[index].MonikerString;
				// A webcam another camera already uses is refused unless it is this camera's saved
				// one.
				if (moniker != Camobject.settings.webcamvideosource && MainForm.CurrentMainForm != null && MainForm.CurrentMainForm.ExistCamera(moniker))
				{
					isusewebcam = false;
					selectednum = index;
					comcapabilities.Items.Clear();
					webcam.Visible = false;
					lbwebcam.Text = Resources.AppResource.SelectADifferentCamera;
					lbwebcam.Visible = true;
					return;
				}
				videoSource = new AForge.Video.DirectShow.VideoCaptureDevice(moniker);
				// OrderBy is stable, so the list ends ordered by height with ties by width:
				// 1280x720, 640x480, 800x600 becomes 640x480, 800x600, 1280x720.
				var capabilities = videoSource.VideoCapabilities.OrderBy(x => x.FrameSize.Width).OrderBy(x => x.FrameSize.Height).ToList();
				// Refills only when the device changed or its capability count differs, so
				// reopening at a new resolution keeps the list.
				if (index != selectednum || comcapabilities.Items.Count != capabilities.Count)
				{
					selectednum = index;
					fillingCapabilities = true;
					comcapabilities.Items.Clear();
					foreach (var c in capabilities)
					{
						comcapabilities.Items.Add(c.FrameSize.Width + " x " + c.FrameSize.Height + ", " + c.FrameRate + " fps");
					}
					// The saved choice when editing with this webcam, otherwise the smallest size.
					int choice = 0;
					if (moniker == Camobject.settings.webcamvideosource && Camobject.settings.webframeratenum >= 0 && Camobject.settings.webframeratenum < capabilities.Count)
					{
						choice = Camobject.settings.webframeratenum;
					}
					cbCapabilitiesselect = choice;
					if (capabilities.Count > 0)
					{
						comcapabilities.SelectedIndex = choice;
					}
					fillingCapabilities = false;
				}
				// Without a valid index the device keeps its own default resolution.
				if (cbCapabilitiesselect >= 0 && cbCapabilitiesselect < capabilities.Count)
				{
					videoSource.VideoResolution = capabilities[cbCapabilitiesselect];
				}
				// stopWebcam detaches this handler again before the source is dropped.
				videoSource.VideoSourceError += SourceVideoSourceError;
				cam = new Controls.Camera(videoSource, null);
				cam.CameraControl = new Controls.CameraWindow(Camobject, false);
				cam.NewFrame += new Action<SafeBitmap>(NewImgFrameProcessed);
				lbwebcam.Text = Resources.AppResource.Connecting;
				lbwebcam.Visible = true;
				// Runs only while the webcam is enabled; cbremoteview_CheckedChanged starts and
				// stops it with the check box.
				if (cbEnablewebcam.Checked)
				{
					cam.Start();
				}
			}
			catch (Exception ex)
			{
				fillingCapabilities = false;
				LogUtil.LogError(ex);
			}
		}

		/// <summary>
		/// Handlers are detached before stopping, so a late frame or error from the old device
		/// reaches no handler of this form.
		/// </summary>
		private void stopWebcam()
		{
			if (cam != null)
			{
				cam.NewFrame -= NewImgFrameProcessed;
				cam.Stop();
				cam = null;
			}
			if (videoSource != null)
			{
				videoSource.VideoSourceError -= SourceVideoSourceError;
				videoSource.Stop();
				videoSource = null;
			}
		}

		/// <summary>Reopens the webcam at the chosen frame size and rate.</summary>
		private void comcapabilities_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips the refill, an empty selection and a reselect of the active index, so only a
			// real user change reopens the webcam.
			if (fillingCapabilities || comcapabilities.SelectedIndex < 0 || comcapabilities.SelectedIndex == cbCapabilitiesselect)
			{
				return;
			}
			cbCapabilitiesselect = comcapabilities.SelectedIndex;
			changeWebVideoSource();
		}
	}
}
