/*
 * Lists local capture devices and network cameras in a grid, probes each network camera for a
 * working stream URL with the typed credentials, and adds the rows the user ticks to the main form
 * as new cameras. A search starts in btnSearch_Click, which calls SearchWebcam and the inherited
 * ScanNetwork. Found devices arrive through addDevice, which adds a row and, for network cameras
 * not yet added, starts a background CameraScanner task whose results update that row. Each row's
 * Tag holds the ONVIF.Data.IPCamera that btnAdd_Click later passes to addCamera. The shared
 * cancellation source is replaced for each search, and the search button's text doubles as the
 * flag that addDevice checks to see whether a search is running.
 */
using AForge.Video.DirectShow;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using ONVIF;
using ONVIF.Data;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SecCamSystem.Forms
{
	public class FormAutoScanandAdd : FormAddIPCamera
	{
		/// <summary>
		/// Token source shared by every per-row scan of the current search and by Research retries;
		/// the failure handlers read this field when they run, not the source that was passed to
		/// Scan.
		/// </summary>
		private CancellationTokenSource cancellation;

		/// <summary>
		/// Capture frame rate plus one, set from each webcam as SearchWebcam opens it, so with
		/// several webcams the last one wins; addCamera applies this value to every camera added,
		/// network cameras included.
		/// </summary>
		public int framerate;

		private IContainer components;

		private DataGridView dgvCameraList;

		private Label label1;

		private Label label2;

		private TextBox tbUsername;

		private TextBox tbPassword;

		private Button btnSearch;

		private Button btnAdd;

		private Panel plContainer;

		private Panel plSearchingContainer;

		private Label lbMessage;

		private ControlLoadingCircle controlLoadingCircle1;

		private MyLabel myLabel1;

		private MyLabel myLabel2;

		private DataGridViewCheckBoxColumn Checkbox;

		private DataGridViewImageColumn Preview;

		private DataGridViewTextBoxColumn CameraName;

		private DataGridViewTextBoxColumn IPAddress;

		private DataGridViewTextBoxColumn Type;

		private DataGridViewTextBoxColumn Status;

		private DataGridViewTextBoxColumn URL;

		private DataGridViewTextBoxColumn Username;

		private DataGridViewTextBoxColumn Password;

		private DataGridViewTextBoxColumn Note;

		private DataGridViewButtonColumn Research;

		public FormAutoScanandAdd(objectsCamera oc, EnumVideoSourceType sourceindex = EnumVideoSourceType.UnKNown, string camerasourcestring = "")
			: base(oc, sourceindex, camerasourcestring)
		{
			InitializeComponent();
			base.ShowInTaskbar = false;
			base.Text = "Automatically discover cameras";
			// Raises the panel above the other controls on the form so the scan grid is what is
			// shown.
			plContainer.BringToFront();
			dgvCameraList.AllowUserToAddRows = false;
			dgvCameraList.AllowUserToDeleteRows = false;
			dgvCameraList.RowHeadersVisible = false;
			cancellation = new CancellationTokenSource();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		/// <summary>
		/// Rows whose Checkbox cell is read-only (already added, still loading or unusable) are
		/// counted apart from ticked rows that have a camera in their Tag. Example: three rows, two
		/// read-only and one unticked, give num 2 and num2 0, so the user is asked to select one;
		/// had all three been read-only, the message says none are available.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (dgvCameraList.Rows.Count == 0)
			{
				AppCode.MessageBoxGalriTra.Show(this, "No cameras found.");

			}
			else
			{
				List<ONVIF.Data.IPCamera> list = new List<ONVIF.Data.IPCamera>();
				string text = "";
				int num = 0;
				int num2 = 0;
				foreach (DataGridViewRow dataGridViewRow in (IEnumerable)dgvCameraList.Rows)
				{
					if (dataGridViewRow.Cells["Checkbox"].ReadOnly)
					{
						num++;
					}
					else if (dataGridViewRow.Cells["Checkbox"].Value != null && (bool)dataGridViewRow.Cells["Checkbox"].Value)
					{
						ONVIF.Data.IPCamera cameraObj = GetCameraObj(dataGridViewRow);
						if (cameraObj != null)
						{
							list.Add(cameraObj);
							num2++;
							text = text + cameraObj.ModelName + ",";
						}
					}
				}
				if (num2 <= 0)
				{
					if (num == dgvCameraList.Rows.Count)
					{
						AppCode.MessageBoxGalriTra.Show(this, "No available cameras.");

					}
					else
					{
						AppCode.MessageBoxGalriTra.Show(this, "Please select at latest one available camera.");

					}
				}
				else
				{
					string text2 = "Are you sure you want to add these cameras?";
					text2 += Environment.NewLine;
					text2 += Environment.NewLine;
					// Drops the trailing comma, so names A and B read "A,B" in the confirmation.
					if (text.EndsWith(","))
					{
						text = text.Substring(0, text.Length - 1);
					}
					text2 += text;
					if (AppCode.MessageBoxGalriTra.Show(this, text2, "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// Cameras are added one at a time within this handler, and the form closes
						// only after the last one.
						ShowMessage("Adding cameras... 0/" + list.Count);
						int num3 = 1;
						foreach (ONVIF.Data.IPCamera item in list)
						{
							UpdateMessage("Adding camera '" + item.ModelName + "'... " + num3 + "/" + list.Count);
							addCamera(item);
							num3++;
						}
						Close();
					}
				}
			}
		}

		/// <summary>
		/// Copies the found camera's address, credentials, model name and stream URL into a fresh
		/// main-form camera object, then hands it to the main form.
		/// </summary>
		private void addCamera(ONVIF.Data.IPCamera ipcam)
		{
			objectsCamera objectsCamera = MainForm.NewCameraObject();
			objectsCamera.settings.IP = ipcam.IPAddress;
			objectsCamera.settings.IPPort = ipcam.Port;
			objectsCamera.settings.IsNeedCreatFtpFolder = true;
			objectsCamera.settings.login = ipcam.Username;
			objectsCamera.settings.MacAddress = ARPUtil.GetMacAddress(ipcam.IPAddress);
			objectsCamera.settings.password = ipcam.Password;
			objectsCamera.settings.RecordAudio = true;
			objectsCamera.settings.ManufactureName = ipcam.ModelName;
			objectsCamera.settings.videosourcestring = ipcam.VedioSourceUrl;
			objectsCamera.settings.framerate = framerate;
			// ProtocalType is compared as text, ignoring case, with "3". Rows that skipped the URL
			// scan were given "3" in addDevice, while a successful scan stores the numeric
			// VideoSourceType; the same text is also parsed into sourceindex below.
			if (string.Compare(ipcam.ProtocalType, 3.ToString() + "", true) == 0)
			{
				objectsCamera.settings.VSSFingerPrint = true;
			}
			objectsCamera.settings.LocalCameraName = ipcam.ModelName;
			objectsCamera.settings.sourceindex = StringUtil.StrToInt(ipcam.ProtocalType);
			MainForm.CurrentMainForm.InitialNewCamera(objectsCamera);
		}

		/// <summary>
		/// Returns the IPCamera stored in the row's Tag, or null when the row has none.
		/// </summary>
		private ONVIF.Data.IPCamera GetCameraObj(DataGridViewRow dgvr)
		{
			ONVIF.Data.IPCamera result = null;
			if (dgvr.Tag != null)
			{
				result = (ONVIF.Data.IPCamera)dgvr.Tag;
			}
			return result;
		}

		/// <summary>
		/// Retries the URL scan for one network camera with the user name and password typed into
		/// that row's cells. Unlike the search, the scan runs inside this click handler, so the
		/// form waits until it returns.
		/// </summary>
		private void dgvCameraList_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (dgvCameraList.Columns[e.ColumnIndex].Name == "Research")
			{
				DataGridViewRow dataGridViewRow = dgvCameraList.Rows[dgvCameraList.CurrentCell.RowIndex];
				CameraScanner cameraScanner = new CameraScanner();
				ONVIF.Data.IPCamera iPCamera = new ONVIF.Data.IPCamera();
				// The Research cell holds text only for network rows that are neither added nor
				// already probed successfully; an empty button means there is nothing to retry.
				if (dataGridViewRow.Cells["Research"].Value == null)
				{
					return;
				}
				// addDevice never fills the Username cell, so the user must type a name into the
				// row first; an empty Password cell becomes an empty string below.
				if (dataGridViewRow.Cells["Username"].Value == null)
				{
					AppCode.MessageBoxGalriTra.Show(this, "Please enter username and password.");
					return;
				}
				ShowMessage("Research cameras... ");
				UpdateMessage("Research cameras... ");
				try
				{
					iPCamera.IPAddress = dataGridViewRow.Cells["IPAddress"].Value.ToString();
					// The port and device address found by the search (a camera need not answer on 80).
					iPCamera.Port = GetCameraObj(dataGridViewRow).Port;
					iPCamera.PresentantionUrl = GetCameraObj(dataGridViewRow).PresentantionUrl;
					iPCamera.ProtocalType = dataGridViewRow.Cells["Type"].Value.ToString();
					iPCamera.ModelName = dataGridViewRow.Cells["CameraName"].Value.ToString();
					iPCamera.Username = dataGridViewRow.Cells["Username"].Value.ToString();
					if (dataGridViewRow.Cells["Password"].Value == null)
					{
						iPCamera.Password = "";
					}
					else
					{
						iPCamera.Password = dataGridViewRow.Cells["Password"].Value.ToString();
					}
					// A stopped search has cancelled the shared token; the retry then gets a fresh one.
					if (cancellation.IsCancellationRequested)
						cancellation = new CancellationTokenSource();
					// On success the row locks its credential cells and loses its Research button,
					// and the new object, carrying the found stream URL and source type, replaces
					// the row's Tag.
					if (cameraScanner.Scan(iPCamera, cancellation))
					{
						dataGridViewRow.Cells["Username"].ReadOnly = true;
						dataGridViewRow.Cells["Password"].ReadOnly = true;
						dataGridViewRow.Cells["Research"].Value = null;
						iPCamera.VedioSourceUrl = cameraScanner.CameraURL;
						iPCamera.ProtocalType = (int)cameraScanner.VideoSourceType + "";
						mUISync.Execute(delegate
						{
							Bitmap image4 = ImageUtil.Resize(cameraScanner.Preview, 100, 100);
							setPreview(dataGridViewRow, new SafeBitmap(image4));
						});
					}
					else
					{
						mUISync.Execute(delegate
						{
							dataGridViewRow.Cells["Note"].Tag = "finished";
							if (cameraScanner.Unauthorized)
							{
								setUnauthorize(dataGridViewRow);
							}
							else if (cancellation.IsCancellationRequested)
							{
								setUsable(dataGridViewRow, "Cancelled", usable: false);
							}
							else
							{
								setPreview(dataGridViewRow, null);
							}
						});
						AppCode.MessageBoxGalriTra.Show(this, "The camera username or password is incorrect.");
					}
					// The Tag is replaced even after a failed retry, so the row keeps the
					// credentials last tried.
					dataGridViewRow.Tag = iPCamera;
				}
				catch (Exception ex)
				{
					LogUtil.LogError(ex);
				}
				HideMessage();
			}
		}

		/// <summary>
		/// While the button reads Stop Searching, a click stops the search instead of starting one.
		/// A new search clears the grid and takes a fresh token source, so its scans do not see an
		/// earlier cancellation.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			if (btnSearch.Text == "Stop Searching")
			{
				StopSearching();
				return;
			}
			cancellation = new CancellationTokenSource();
			dgvCameraList.Rows.Clear();
			// Set before the search starts: a row may come in at once (a webcam's first frame).
			btnSearch.Text = "Stop Searching";
			startSearchCameras();
			plSearchingContainer.Visible = true;
			controlLoadingCircle1.Start();
		}

		/// <summary>
		/// ScanFinsied passes false when the network scan ends on its own, so per-row URL scans
		/// still running are not cancelled; a click on Stop cancels them too.
		/// </summary>
		private void StopSearching(bool toCancelCurrent = true)
		{
			stopScanNetwork();
			if (toCancelCurrent)
			{
				cancellation.Cancel();
			}
			// Resetting the label also makes addDevice ignore any device reported after this
			// point.
			btnSearch.Text = "Search";
			plSearchingContainer.Visible = false;
			controlLoadingCircle1.Stop();
		}

		private void startSearchCameras()
		{
			lbMessage.Text = "Searching Cameras... 1%";
			SearchWebcam();
			ScanNetwork();
		}

		protected override void ScanFinsied()
		{
			StopSearching(toCancelCurrent: false);
		}

		/// <summary>
		/// Turns a fraction into a whole percent, e.g. 0.25 gives 25, and passes the label update
		/// to mUISync.Execute like the row updates.
		/// </summary>
		protected override void ScanningProcess(float precentage)
		{
			int v = Convert.ToInt32(precentage * 100f);
			mUISync.Execute(delegate
			{
				lbMessage.Text = "Searching Cameras... " + v + "%";
			});
		}

		/// <summary>
		/// Opens every DirectShow video input device and waits for its first frame. That frame
		/// stops the device and becomes the row's preview, with the device moniker as the URL.
		/// Several devices run at once and may report in any order.
		/// </summary>
		private void SearchWebcam()
		{
			FilterInfoCollection filterInfoCollection = new FilterInfoCollection(FilterCategory.VideoInputDevice);
			if (filterInfoCollection.Count > 0)
			{
				for (int i = 0; i < filterInfoCollection.Count; i++)
				{
					FilterInfo filterInfo = filterInfoCollection[i];
					string monikerString = filterInfo.MonikerString;
					string cameraname = filterInfo.Name;

					VideoCaptureDevice videoCaptureDevice = new VideoCaptureDevice(monikerString);
                    Camera cam = new Camera(videoCaptureDevice, null);
                    cam.CameraControl = new CameraWindow(Camobject, false);
                    framerate = (int)cam.CameraControl.CaptureFramerate + 1;
					cam.NewFrame += delegate(SafeBitmap safeBitmap)
					{
						cam.Stop();
						addDevice("", 0, cameraname, "", "", "Webcam", monikerString, safeBitmap);
					};
					cam.Start();
				}
			}
		}

		/// <summary>
		/// Base-class callback for found network devices. It forwards to the overload below, which
		/// C# picks over this override for these arguments, so cameraType is not passed on and the
		/// row starts with no preview.
		/// </summary>
		protected override void addDevice(string ipaddress, int iport, string hostname, string authUsername, string authPassword, string protocolType, string url = "", string cameraType = "")
		{
			addDevice(ipaddress, iport, hostname, authUsername, authPassword, protocolType, url);
		}

		/// <summary>
		/// Adds one row for a found device unless no search is running or the device is already
		/// listed. For a network camera not yet added, it then starts a task that probes stream
		/// URLs, shows progress in Note, and finally sets the row's preview or its failure state.
		/// </summary>
		protected void addDevice(string ipaddress, int iport, string hostname, string authUsername, string authPassword, string protocolType, string url = "", SafeBitmap preview = null)
		{
			if (btnSearch.Text == "Search")
			{
				return;
			}
			string macAddr = "";
			// Network devices are also checked by IP and MAC through IfCotainSameCamera; webcams,
			// which have no IP, skip both the MAC lookup and this check.
			if (!string.IsNullOrEmpty(ipaddress))
			{
				macAddr = ARPUtil.GetMacAddress(ipaddress, decimalSeparate: true);
                if (IfCotainSameCamera(ipaddress, macAddr))
				{
					return;
				}
			}
			if (!string.IsNullOrEmpty(hostname))
			{
				// Host names can arrive URL-encoded; only %20 is turned back into a space.
				hostname = hostname.Replace("%20", " ");
			}
			ONVIF.Data.IPCamera ipcam = new ONVIF.Data.IPCamera();
			ipcam.IPAddress = ipaddress;
			ipcam.Port = iport;
			ipcam.PresentantionUrl = url;
			ipcam.ProtocalType = protocolType;
			ipcam.ModelName = hostname;
			// For a webcam the url argument is the DirectShow moniker, which also serves as its
			// video source.
			if (protocolType == "Webcam")
			{
				ipcam.VedioSourceUrl = url;
			}
			// Webcams all have an empty IP, so they are told apart only by name here. A row that the
			// window is still filling in (another camera found at the same moment) has no values yet.
			foreach (DataGridViewRow item in (IEnumerable)dgvCameraList.Rows)
			{
				if (Convert.ToString(item.Cells["IPAddress"].Value) == ipaddress && Convert.ToString(item.Cells["CameraName"].Value) == hostname)
				{
					return;
				}
			}
			mUISync.Execute(delegate
			{
				try
				{
					// Credentials are taken from the form's text boxes when the row is created,
					// not from the row cells, which stay empty.
					ipcam.Username = tbUsername.Text;
					ipcam.Password = tbPassword.Text;
					int num = dgvCameraList.Rows.Add();
					if (num >= 0)
					{
						DataGridViewRow dataGridViewRow = dgvCameraList.Rows[num];
						if (preview != null)
						{
							setPreview(dataGridViewRow, preview);
						}
						else
						{
							setLoading(dataGridViewRow);
						}
						dataGridViewRow.Cells["CameraName"].Value = hostname;
						dataGridViewRow.Cells["IPAddress"].Value = ipaddress;
						dataGridViewRow.Cells["Type"].Value = protocolType;
						if (protocolType != "Webcam")
						{
							dataGridViewRow.Cells["Research"].Value = "Research";
						}
						else
						{
							dataGridViewRow.Cells["Username"].ReadOnly = true;
							dataGridViewRow.Cells["Password"].ReadOnly = true;
						}
                        // A camera counts as added when the main form knows its MAC; only when no
                        // MAC was found is the URL checked instead. Added rows are locked, get a
                        // red Status and are never probed.
                        if ((!string.IsNullOrEmpty(macAddr) && MainForm.CurrentMainForm.ExistCameraByMacAddress(macAddr)) || (string.IsNullOrEmpty(macAddr) && !string.IsNullOrEmpty(url) && MainForm.CurrentMainForm.ExistCamera(url)))
						{
							dataGridViewRow.Cells["Status"].Value = "Added";
							dataGridViewRow.Cells["Status"].Style.ForeColor = Color.Red;
							Font font = new Font("", 8f, FontStyle.Bold);
							dataGridViewRow.Cells["Status"].Style.Font = font;
							dataGridViewRow.Cells["Checkbox"].ReadOnly = true;
							dataGridViewRow.Cells["Username"].ReadOnly = true;
							dataGridViewRow.Cells["Password"].ReadOnly = true;
							dataGridViewRow.Cells["Research"].Value = null;
							dataGridViewRow.Cells["Note"].Value = "";
						}
						dataGridViewRow.Cells["URL"].Value = url;
						// Only network rows not marked Added get a probe task; webcams and added
						// rows are given ProtocalType "3" instead.
						if (string.Compare(protocolType, "webcam", true) != 0 && (dataGridViewRow.Cells["Status"].Value + "" ?? "") != "Added")
						{
							Task.Factory.StartNew(delegate
							{
								CameraScanner cameraScanner = new CameraScanner();
								cameraScanner.actProgress += delegate(int step, int total)
								{
									mUISync.Execute(delegate
									{
										try
										{
											// Progress is shown in Note until a failure handler
											// tags the cell finished, so a late progress report
											// cannot overwrite the failure text.
											if ((dataGridViewRow.Cells["Note"].Tag + "" ?? "") != "finished")
											{
												dataGridViewRow.Cells["Note"].Value = "Searching URL " + step + "/" + total;
											}
										}
										catch (Exception exc2)
										{
											LogUtil.LogError(exc2);
										}
									});
								};
								if (cameraScanner.Scan(ipcam, cancellation))
								{
									ipcam.VedioSourceUrl = cameraScanner.CameraURL;
									ipcam.ProtocalType = (int)cameraScanner.VideoSourceType + "";
									mUISync.Execute(delegate
									{
										Bitmap image3 = ImageUtil.Resize(cameraScanner.Preview, 100, 100);
										setPreview(dataGridViewRow, new SafeBitmap(image3));
									});
								}
								else
								{
									mUISync.Execute(delegate
									{
										dataGridViewRow.Cells["Note"].Tag = "finished";
										if (cameraScanner.Unauthorized)
										{
											setUnauthorize(dataGridViewRow);
										}
										else if (cancellation.IsCancellationRequested)
										{
											setUsable(dataGridViewRow, "Cancelled", usable: false);
										}
										else
										{
											setPreview(dataGridViewRow, null);
										}
									});
								}
							});
						}
						else
						{
							ipcam.ProtocalType = 3.ToString() + "";
						}
						// The Tag holds the same object that the probe task updates, so a later
						// Add reads the stream URL and type the task found, provided it has
						// finished by then.
						dataGridViewRow.Tag = ipcam;
					}
				}
				catch (Exception exc)
				{
					LogUtil.LogError(exc);
				}
			});
		}

		/// <summary>
		/// Enabled rows turn white, clear their tooltips and Note, allow ticking and are tagged
		/// finished. Disabled rows turn light grey, block ticking and show the reason in Note and
		/// in the tooltips.
		/// </summary>
		private void setUsable(DataGridViewRow dgvr, string tooltip, bool usable)
		{
			if (usable)
			{
				dgvr.DefaultCellStyle.BackColor = Color.White;
				dgvr.Cells["Preview"].ToolTipText = "";
				dgvr.Cells["Checkbox"].ToolTipText = "";
				dgvr.Cells["Checkbox"].ReadOnly = false;
				dgvr.Cells["Note"].Tag = "finished";
				dgvr.Cells["Note"].Value = "";
			}
			else
			{
				dgvr.DefaultCellStyle.BackColor = Color.LightGray;
				dgvr.Cells["Preview"].ToolTipText = tooltip;
				dgvr.Cells["Checkbox"].ToolTipText = tooltip;
				dgvr.Cells["Checkbox"].ReadOnly = true;
				dgvr.Cells["Note"].Value = tooltip;
				// A reason shows in red only once the row's probe has finished, so Loading stays
				// black while a failure such as Cancelled shows red.
				if ((dgvr.Cells["Note"].Tag + "" ?? "") == "finished")
				{
					dgvr.Cells["Note"].Style.ForeColor = Color.Red;
				}
				else
				{
					dgvr.Cells["Note"].Style.ForeColor = Color.Black;
				}
			}
		}

		/// <summary>
		/// Disables the row with the unauthorized reason, then shows the permission-denied image at
		/// a 40-pixel row height.
		/// </summary>
		private void setUnauthorize(DataGridViewRow dgvr)
		{
			setUsable(dgvr, "Unauthorized, the camera username or password is incorrect.", usable: false);
			Bitmap bitmap = new Bitmap(Properties.Resources.permission_denied);
			dgvr.Cells["Preview"].Value = bitmap;
			dgvr.Height = 40;
		}

		/// <summary>
		/// New network rows start disabled with a loading image until their probe reports.
		/// </summary>
		private void setLoading(DataGridViewRow dgvr)
		{
			setUsable(dgvr, "Loading", usable: false);
			Bitmap bitmap = new Bitmap(Properties.Resources.loadingCircle);
			dgvr.Cells["Preview"].Value = bitmap;
			dgvr.Height = 40;
		}

		/// <summary>
		/// A frame enables the row; null means no stream URL was found, and the row is disabled
		/// with a placeholder image.
		/// </summary>
		private void setPreview(DataGridViewRow dgvr, SafeBitmap preview)
		{
			if (preview != null)
			{
				// The cell shows the image resized to 100x100 at most, e.g. a 100-pixel-high result
				// gives a 110-pixel row.
				preview.LockandExecute(delegate
				{
					Bitmap image = preview.Bitmap;
					image = ImageUtil.Resize(image, 100, 100);
					dgvr.Cells["Preview"].Value = image;
					dgvr.Height = image.Height + 10;
				});
				setUsable(dgvr, "Loaded", usable: true);
			}
			else
			{
				Bitmap bitmap = new Bitmap(Properties.Resources.Not_available);
				dgvr.Cells["Preview"].Value = bitmap;
				dgvr.Height = 40;
				setUsable(dgvr, "Camera content streaming URL is not available", usable: false);
			}
		}

		private void dgvCameraList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The column Name values set here are the keys used by every Cells lookup in this form, so
		/// renaming a column breaks those lookups; the URL column is hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecCamSystem.Forms.FormAutoScanandAdd));
			this.dgvCameraList = new System.Windows.Forms.DataGridView();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbUsername = new System.Windows.Forms.TextBox();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.plContainer = new System.Windows.Forms.Panel();
			this.myLabel1 = new SecCamSystem.Controls.MyLabel(this.components);
			this.myLabel2 = new SecCamSystem.Controls.MyLabel(this.components);
			this.plSearchingContainer = new System.Windows.Forms.Panel();
			this.lbMessage = new System.Windows.Forms.Label();
			this.controlLoadingCircle1 = new SecCamSystem.Controls.ControlLoadingCircle();
			this.Checkbox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Preview = new System.Windows.Forms.DataGridViewImageColumn();
			this.CameraName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IPAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.URL = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Username = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Note = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Research = new System.Windows.Forms.DataGridViewButtonColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvCameraList)).BeginInit();
			this.plContainer.SuspendLayout();
			this.plSearchingContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvCameraList
			// 
			this.dgvCameraList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvCameraList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Checkbox,
            this.Preview,
            this.CameraName,
            this.IPAddress,
            this.Type,
            this.Status,
            this.URL,
            this.Username,
            this.Password,
            this.Research,
            this.Note});
			this.dgvCameraList.Location = new System.Drawing.Point(5, 100);
			this.dgvCameraList.Name = "dgvCameraList";
			this.dgvCameraList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvCameraList.Size = new System.Drawing.Size(851, 410);
			this.dgvCameraList.TabIndex = 4;
			this.dgvCameraList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCameraList_CellContentClick);
			this.dgvCameraList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCameraList_CellEndEdit);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 69);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 14);
			this.label1.TabIndex = 5;
			this.label1.Text = "Username:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(202, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 14);
			this.label2.TabIndex = 6;
			this.label2.Text = "Password:";
			// 
			// tbUsername
			// 
			this.tbUsername.Location = new System.Drawing.Point(71, 66);
			this.tbUsername.Name = "tbUsername";
			this.tbUsername.Size = new System.Drawing.Size(126, 22);
			this.tbUsername.TabIndex = 7;
			this.tbUsername.Text = "admin";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(266, 66);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.Size = new System.Drawing.Size(126, 22);
			this.tbPassword.TabIndex = 8;
			this.tbPassword.Text = "admin";
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(398, 66);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(126, 23);
			this.btnSearch.TabIndex = 9;
			this.btnSearch.Text = "Search";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(737, 521);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(120, 23);
			this.btnAdd.TabIndex = 10;
			this.btnAdd.Text = "Add the Camera(s)";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// plContainer
			// 
			this.plContainer.Controls.Add(this.myLabel1);
			this.plContainer.Controls.Add(this.myLabel2);
			this.plContainer.Controls.Add(this.plSearchingContainer);
			this.plContainer.Controls.Add(this.btnSearch);
			this.plContainer.Controls.Add(this.btnAdd);
			this.plContainer.Controls.Add(this.label1);
			this.plContainer.Controls.Add(this.dgvCameraList);
			this.plContainer.Controls.Add(this.label2);
			this.plContainer.Controls.Add(this.tbPassword);
			this.plContainer.Controls.Add(this.tbUsername);
			this.plContainer.Location = new System.Drawing.Point(3, 32);
			this.plContainer.Name = "plContainer";
			this.plContainer.Size = new System.Drawing.Size(866, 549);
			this.plContainer.TabIndex = 11;
			// 
			// myLabel1
			// 
			this.myLabel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel1.ForeColor = System.Drawing.Color.Red;
			this.myLabel1.LineDistance = 5;
			this.myLabel1.Location = new System.Drawing.Point(100, 47);
			this.myLabel1.Name = "myLabel1";
			this.myLabel1.Size = new System.Drawing.Size(667, 16);
			this.myLabel1.TabIndex = 35;
			this.myLabel1.Text = "Please note: it\'s not your SelneTor\'s account. Many IP cameras\' default username and password are admin / admin.";
			// 
			// myLabel2
			// 
			this.myLabel2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.myLabel2.LineDistance = 5;
			this.myLabel2.Location = new System.Drawing.Point(2, 5);
			this.myLabel2.Name = "myLabel2";
			this.myLabel2.Size = new System.Drawing.Size(800, 58);
			this.myLabel2.TabIndex = 36;
			this.myLabel2.Text = resources.GetString("myLabel2.Text");
			// 
			// plSearchingContainer
			// 
			this.plSearchingContainer.Controls.Add(this.lbMessage);
			this.plSearchingContainer.Controls.Add(this.controlLoadingCircle1);
			this.plSearchingContainer.Location = new System.Drawing.Point(527, 65);
			this.plSearchingContainer.Name = "plSearchingContainer";
			this.plSearchingContainer.Size = new System.Drawing.Size(270, 24);
			this.plSearchingContainer.TabIndex = 11;
			this.plSearchingContainer.Visible = false;
			// 
			// lbMessage
			// 
			this.lbMessage.AutoSize = true;
			this.lbMessage.Location = new System.Drawing.Point(22, 5);
			this.lbMessage.Name = "lbMessage";
			this.lbMessage.Size = new System.Drawing.Size(38, 14);
			this.lbMessage.TabIndex = 1;
			this.lbMessage.Text = "label3";
			// 
			// controlLoadingCircle1
			// 
			this.controlLoadingCircle1.Image = null;
			this.controlLoadingCircle1.IsLoading = false;
			this.controlLoadingCircle1.Location = new System.Drawing.Point(1, 4);
			this.controlLoadingCircle1.Name = "controlLoadingCircle1";
			this.controlLoadingCircle1.Size = new System.Drawing.Size(24, 17);
			this.controlLoadingCircle1.TabIndex = 0;
			this.controlLoadingCircle1.Visible = false;
			// 
			// Checkbox
			// 
			this.Checkbox.HeaderText = "";
			this.Checkbox.Name = "Checkbox";
			this.Checkbox.Width = 30;
			// 
			// Preview
			// 
			this.Preview.HeaderText = "Preview";
			this.Preview.Name = "Preview";
			this.Preview.Width = 120;
			// 
			// CameraName
			// 
			this.CameraName.HeaderText = "Camera Name";
			this.CameraName.Name = "CameraName";
			this.CameraName.Width = 110;
			// 
			// IPAddress
			// 
			this.IPAddress.HeaderText = "IP Address";
			this.IPAddress.Name = "IPAddress";
			// 
			// Type
			// 
			this.Type.HeaderText = "Type";
			this.Type.Name = "Type";
			this.Type.Width = 64;
			// 
			// Status
			// 
			this.Status.HeaderText = "Status";
			this.Status.Name = "Status";
			this.Status.Width = 50;
			// 
			// URL
			// 
			this.URL.HeaderText = "URL";
			this.URL.Name = "URL";
			this.URL.Visible = false;
			// 
			// Username
			// 
			this.Username.HeaderText = "Username";
			this.Username.Name = "Username";
			this.Username.Width = 80;
			// 
			// Password
			// 
			this.Password.HeaderText = "Password";
			this.Password.Name = "Password";
			this.Password.Width = 80;
			// 
			// Note
			// 
			this.Note.HeaderText = "Note";
			this.Note.Name = "Note";
			this.Note.Width = 300;
			// 
			// Research
			// 
			this.Research.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Research.HeaderText = "Research";
			this.Research.Name = "Research";
			this.Research.Width = 60;
			// 
			// FormAutoScanandAdd
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(872, 584);
			this.Controls.Add(this.plContainer);
			this.Name = "FormAutoScanandAdd";
			this.Text = "FormAutoScanandAdd";
			this.Controls.SetChildIndex(this.plContainer, 0);
			((System.ComponentModel.ISupportInitialize)(this.dgvCameraList)).EndInit();
			this.plContainer.ResumeLayout(false);
			this.plContainer.PerformLayout();
			this.plSearchingContainer.ResumeLayout(false);
			this.plSearchingContainer.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
