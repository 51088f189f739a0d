/*
 * Edits one camera's settings by copying values from the camera object into the tab controls and
 * back again. The constructor fills the fixed choice lists. Load then calls LoadData and opens the
 * requested tab. Motion zones and schedule entries are edited as private copies in the zones and
 * entries lists, so they only reach the camera when Finish writes them. OK runs CheckName and then
 * CheckRecordSize before Finish; Cancel only closes. The source dialogs of btnChangeSource_Click
 * are given the camera itself, and the source text and flip boxes are then read again from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// The settings of one camera, written into the CameraWindow's Camobject. Pages: 0 general
    /// (name, source, picture, time stamp, PTZ model), 1 recording, 2 motion detection and zones, 3 schedule,
    /// 4 upload. LoadData fills the pages from the camera and Finish writes them back; OK checks
    /// the name and the record size the account allows first. A new camera (IsNewCamera) is only
    /// added by MainForm when the dialog ends with OK.
    /// </summary>
    public partial class CameraSettings : FormBase
    {
        /// <summary>
        /// Tab indexes that the failing checks switch to; they must match the order of tcSettings'
        /// pages.
        /// </summary>
        public const int PageGeneral = 0;
        public const int PageRecording = 1;

        /// <summary>Set while the camera is being added (Cancel then discards it).</summary>
        public bool IsNewCamera;

        /// <summary>Set by Formupgrade when the user asks to refresh the account's licences.</summary>
        public bool upgrade;

        /// <summary>
        /// The window whose Camobject is edited; Finish also sets its NeedMotionZones and
        /// IsNeedRestart flags and refreshes its toolbar.
        /// </summary>
        private readonly CameraWindow cw;
        /// <summary>
        /// Tab to open on Load; a value outside tcSettings' page range leaves the tab the designer
        /// selected.
        /// </summary>
        private readonly int startPage;
        /// <summary>
        /// Set only after a source dialog returns OK; Finish turns it into cw.IsNeedRestart.
        /// </summary>
        private bool sourceChanged;

        /// <summary>Time stamp formats by dateformatindex; 0 is the computer's format and 7 none.</summary>
        private static readonly string[] DateFormats =
        {
            "", "yyyy-MM-dd HH:mm:ss", "MM/dd/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss", "MM/dd/yyyy hh:mm:ss tt",
            "dd.MM.yyyy HH:mm:ss", "yyyy/MM/dd HH:mm:ss", ""
        };

        /// <summary>Seconds between uploads (detector.uploadfrequency); above 60 the clips are merged.</summary>
        private readonly List<int> uploadFrequencies = new List<int> { 0, 300, 600, 1800, 3600 };

        /// <summary>The PTZ models of XML\PTZ2.xml, after "None" in cbPTZ.</summary>
        private PTZSettings2Camera[] ptzModels = new PTZSettings2Camera[0];
        /// <summary>
        /// Working copies made by LoadData and written back as arrays by Finish, so zone and
        /// schedule edits are dropped when the dialog is cancelled.
        /// </summary>
        private List<objectsCameraDetectorZone> zones = new List<objectsCameraDetectorZone>();
        private List<objectsCameraScheduleEntry> entries = new List<objectsCameraScheduleEntry>();
        /// <summary>
        /// The last frame scaled to picZones' size at the time it was taken; owned by this form and
        /// disposed in OnFormClosed.
        /// </summary>
        private Bitmap zoneBackground;
        /// <summary>
        /// Drag state of picZones: dragStart is where the left button went down, and dragRect is
        /// the clamped rectangle drawn in yellow; it is Empty when no drag shows.
        /// </summary>
        private bool dragging;
        private Point dragStart;
        private Rectangle dragRect = Rectangle.Empty;

        /// <summary>
        /// page is the tab index to open with. The combo lists are filled here, before Load, so the
        /// SelectedIndex values set in LoadData have items to point at.
        /// </summary>
        public CameraSettings(CameraWindow camerawindow, int page)
        {
            InitializeComponent();
            cw = camerawindow;
            startPage = page;
            // Combo items line up with DateFormats: item 0 is the computer's format, items 1-6 are
            // the patterns (Skip(1).Take(6)) and item 7 is no stamp, so SelectedIndex can be
            // stored as dateformatindex directly.
            cbDateFormat.Items.AddRange(new object[] { "Computer's regional format" });
            cbDateFormat.Items.AddRange(DateFormats.Skip(1).Take(6).Cast<object>().ToArray());
            cbDateFormat.Items.Add("No time stamp");
            // Items 0-3 are the record profiles in order, so cbRecordSize.SelectedIndex is the
            // profile number that ProfileOf, Finish and CheckRecordSize use.
            for (int profile = 0; profile < 4; profile++)
            {
                int w, h;
                VMData.GetVideoSize(profile, out w, out h);
                cbRecordSize.Items.Add(w + " x " + h);
            }
            cbEvent.Items.AddRange(new object[] { AppResource.ScheduleEvent_RecordEnable, AppResource.ScheduleEvent_FtpEnable });
            cbEvent.SelectedIndex = 0;
            // Array index equals the day number, 0 Sunday to 6 Saturday, matching DayNames and the
            // daysofweek strings.
            ckbDays = new[] { ckbSun, ckbMon, ckbTue, ckbWed, ckbThu, ckbFri, ckbSat };
            this.Text = "Camera settings - " + cw.Camobject.name;
        }

        private objectsCamera Camobject
        {
            get { return cw.Camobject; }
        }

        private void CameraSettings_Load(object sender, EventArgs e)
        {
            LoadData();
            if (IsNewCamera)
            {
                btnCancel.Text = AppResource.Discardcamera;
            }
            if (startPage >= 0 && startPage < tcSettings.TabPages.Count)
            {
                tcSettings.SelectedIndex = startPage;
            }
        }

        #region Load and save

        /// <summary>Fills every page from the camera.</summary>
        public void LoadData()
        {
            objectsCamera oc = Camobject;
            // General
            tbName.Text = oc.name;
            lblSourceValue.Text = SourceDescription(oc);
            ckbRotate.Checked = oc.rotate90;
            ckbFlipX.Checked = oc.flipx;
            ckbFlipY.Checked = oc.flipy;
            // A stored index outside the combo falls back to 0, the computer's format.
            cbDateFormat.SelectedIndex = oc.dateformatindex >= 0 && oc.dateformatindex < cbDateFormat.Items.Count ? oc.dateformatindex : 0;
            tbWatermark.Text = oc.watermark ?? "";
            ckbTCP.Checked = oc.supportTCP;
            ckbHWDecode.Checked = oc.HWAccelDecode;
            ptzModels = PTZControllerForm.Models();
            cbPTZ.Items.Clear();
            cbPTZ.Items.Add("None");
            cbPTZ.Items.AddRange(ptzModels.Select(m => (object)m.name).ToArray());
            // FindIndex returns -1 when no model has the camera's ptz id, so +1 selects None;
            // model i is item i + 1.
            cbPTZ.SelectedIndex = Array.FindIndex(ptzModels, m => m.id == oc.ptz) + 1;
            tbPTZChannel.Text = oc.settings.ptzchannel ?? "0";
            ShowLicences();

            // Recording
            ckbRecord.Checked = oc.settings.IsOpenRecord;
            rbImages.Checked = oc.detector.recordmode;
            rbVideo.Checked = !oc.detector.recordmode;
            // Clamp keeps stored values inside each control's range, because assigning an
            // out-of-range NumericUpDown.Value throws ArgumentOutOfRangeException.
            numClipSeconds.Value = Clamp(oc.recorder.MaxRecordtime, numClipSeconds);
            numFramerate.Value = Clamp(oc.recorder.framerate, numFramerate);
            cbRecordSize.SelectedIndex = ProfileOf(oc.recorder);
            numQuality.Value = Clamp(oc.detector.bitrate, numQuality);
            ckbRecordAudio.Checked = oc.recorder.isrecordaudio;
            // frequency is kept in milliseconds; integer division turns 2500 into 2 seconds.
            numImageSeconds.Value = Clamp(oc.recorder.frequency / 1000, numImageSeconds);
            ckbLocalRecord.Enabled = IsRtsp(oc);
            ckbLocalRecord.Checked = oc.settings.IsEnableRTSPLocalRecord;

            // Motion
            rbRecordAlways.Checked = oc.detector.recordwithoutmotion || !oc.detector.recordondetect;
            rbRecordMotion.Checked = !rbRecordAlways.Checked;
            ckbMotion.Checked = oc.detector.Motion;
            trkSensitivity.Value = Clamp(oc.detector.minsensitivity, trkSensitivity);
            ckbAudio.Checked = oc.detector.Audio;
            trkAudioSensitivity.Value = Clamp(oc.detector.audiominsensitivity, trkAudioSensitivity);
            // Only the four coordinates of each zone are copied, so drawing or clearing does not
            // touch the camera's array before Finish; a null array becomes an empty list.
            zones = (oc.detector.motionzones ?? new objectsCameraDetectorZone[0])
                .Select(z => new objectsCameraDetectorZone { left = z.left, top = z.top, width = z.width, height = z.height }).ToList();
            TakeZoneBackground();

            // Schedule
            ckbScheduleActive.Checked = oc.schedule.active;
            // Null entries are dropped, and each kept entry is copied so toggling in the list does
            // not change the camera until Finish.
            entries = (oc.schedule.entries ?? new objectsCameraScheduleEntry[0]).Where(x => x != null)
                .Select(x => new objectsCameraScheduleEntry { active = x.active, daysofweek = x.daysofweek, start = x.start, stop = x.stop, EventContent = x.EventContent })
                .ToList();
            ShowEntries();

            // Upload
            ckbUpload.Checked = oc.detector.uploadfile;
            ckbPauseUpload.Checked = oc.detector.stopupload;
            // A stored frequency that is not in the list is appended so it can be shown and kept;
            // 120 adds "Every 2 minutes". The Contains check stops a second LoadData from adding
            // it twice.
            if (!uploadFrequencies.Contains(oc.detector.uploadfrequency))
            {
                uploadFrequencies.Add(oc.detector.uploadfrequency);
            }
            cbUploadFrequency.Items.Clear();
            foreach (int seconds in uploadFrequencies)
            {
                // 60 seconds or less, 0 included, reads as one upload per recording.
                cbUploadFrequency.Items.Add(seconds <= 60 ? "Each recording when it is made" : "Every " + (seconds / 60) + " minutes (recordings merged)");
            }
            cbUploadFrequency.SelectedIndex = uploadFrequencies.IndexOf(oc.detector.uploadfrequency);
            ckbYoutube.Checked = oc.settings.youtube.autoupload;
            ckbYoutubePublic.Checked = oc.settings.youtube.@public;
            tbYoutubeTags.Text = oc.settings.youtube.tags ?? "";
        }

        /// <summary>Writes every page into the camera and saves the camera list.</summary>
        public void Finish()
        {
            objectsCamera oc = Camobject;
            string name = tbName.Text.Trim();
            // An empty name keeps the old one; OK has already refused it in CheckName.
            if (name.Length > 0)
            {
                oc.name = name;
            }
            oc.rotate90 = ckbRotate.Checked;
            oc.flipx = ckbFlipX.Checked;
            oc.flipy = ckbFlipY.Checked;
            oc.dateformatindex = Math.Max(cbDateFormat.SelectedIndex, 0);
            // format is only written for indexes 1-6; for 0 and 7 the previous format string stays
            // in the camera.
            if (oc.dateformatindex > 0 && oc.dateformatindex < DateFormats.Length - 1)
            {
                oc.format = DateFormats[oc.dateformatindex];
            }
            oc.watermark = tbWatermark.Text;
            oc.supportTCP = ckbTCP.Checked;
            oc.HWAccelDecode = ckbHWDecode.Checked;
            // Item 0 (None) stores -1; otherwise item i maps back to ptzModels[i - 1].
            oc.ptz = cbPTZ.SelectedIndex > 0 ? ptzModels[cbPTZ.SelectedIndex - 1].id : -1;
            oc.settings.ptzchannel = tbPTZChannel.Text.Trim();

            oc.settings.IsOpenRecord = ckbRecord.Checked;
            oc.detector.recordmode = rbImages.Checked;
            oc.recorder.MaxRecordtime = (int)numClipSeconds.Value;
            oc.recorder.framerate = (int)numFramerate.Value;
            int profile = Math.Max(cbRecordSize.SelectedIndex, 0);
            // The size is only rewritten when the chosen profile differs from the one ProfileOf
            // derives, so a stored size that is merely nearest to a profile is kept as it is.
            if (profile != ProfileOf(oc.recorder))
            {
                int w, h;
                VMData.GetVideoSize(profile, out w, out h);
                oc.recorder.profile = profile;
                oc.recorder.recordWidth = w;
                oc.recorder.recordHeight = h;
            }
            oc.detector.bitrate = (int)numQuality.Value;
            oc.recorder.isrecordaudio = ckbRecordAudio.Checked;
            // Seconds back to milliseconds; the detector gets the same interval.
            oc.recorder.frequency = (int)numImageSeconds.Value * 1000;
            oc.detector.frequency = oc.recorder.frequency;
            // Local recording support is worked out again from the current source on every save,
            // so a source that is no longer rtsp also clears IsEnableRTSPLocalRecord.
            oc.settings.IsSupportLocalRecording = IsRtsp(oc);
            oc.settings.IsEnableRTSPLocalRecord = ckbLocalRecord.Checked && IsRtsp(oc);

            oc.detector.recordwithoutmotion = rbRecordAlways.Checked;
            oc.detector.recordondetect = true;
            oc.detector.Motion = ckbMotion.Checked;
            oc.detector.minsensitivity = trkSensitivity.Value;
            oc.detector.Audio = ckbAudio.Checked;
            oc.detector.audiominsensitivity = trkAudioSensitivity.Value;
            oc.detector.motionzones = zones.ToArray();

            oc.schedule.active = ckbScheduleActive.Checked;
            oc.schedule.entries = entries.ToArray();

            oc.detector.uploadfile = ckbUpload.Checked;
            oc.detector.stopupload = ckbPauseUpload.Checked;
            if (cbUploadFrequency.SelectedIndex >= 0)
            {
                oc.detector.uploadfrequency = uploadFrequencies[cbUploadFrequency.SelectedIndex];
            }
            oc.settings.youtube.autoupload = ckbYoutube.Checked;
            oc.settings.youtube.@public = ckbYoutubePublic.Checked;
            oc.settings.youtube.tags = tbYoutubeTags.Text.Trim();

            // Makes the window take up the zone list written above.
            cw.NeedMotionZones = true;
            if (sourceChanged)
            {
                cw.IsNeedRestart = true;
            }
            if (cw.customToolbar != null)
            {
                cw.customToolbar.ShowRecordState(oc.settings.IsOpenRecord, cw.IsRecording);
            }
            // For an existing camera the camera list is saved at once; for a new camera the save
            // is left to whoever adds it.
            if (!IsNewCamera && MainForm.CurrentMainForm != null)
            {
                MainForm.CurrentMainForm.SaveObjects(false);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The || short-circuits: when the name fails, the record size is not checked and no
            // upgrade prompt appears.
            if (!CheckName(tbName.Text.Trim()) || !CheckRecordSize())
            {
                return;
            }
            Finish();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A camera name is also the name of its folders here and in the cloud: it must be given,
        /// be a valid folder name and not be another camera's. A new camera may take over the
        /// folder of a cloud camera of that name when the user agrees.
        /// </summary>
        private bool CheckName(string name)
        {
            if (name.Length == 0)
            {
                MessageBoxGalriTra.Show(this, AppResource.Validate_Camera_EnterName);
                tcSettings.SelectedIndex = PageGeneral;
                return false;
            }
            // The invalid characters reported by GetInvalidFileNameChars depend on the system, so
            // the Windows-forbidden characters are also listed explicitly; a name ending in a dot
            // is refused as well.
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0
                || name.EndsWith("."))
            {
                MessageBoxGalriTra.Show(this, AppResource.InvalidNewName);
                tcSettings.SelectedIndex = PageGeneral;
                return false;
            }
            // The camera is not compared with itself, by reference or by id. The comparison
            // ignores case, so "Door" clashes with "door".
            if (MainForm.Cameras != null && MainForm.Cameras.Any(c => c != Camobject && c.id != Camobject.id
                && string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBoxGalriTra.Show(this, AppResource.Validate_Camera_NameInUse);
                tcSettings.SelectedIndex = PageGeneral;
                return false;
            }
            if (IsNewCamera && MainForm.CurrentMainForm != null && MainForm.CurrentMainForm.cloudCameras != null
                && MainForm.CurrentMainForm.cloudCameras.Any(c => string.Equals((c.ObjName ?? "").Trim(), name, StringComparison.OrdinalIgnoreCase)))
            {
                // The user's answer decides the result: No keeps the dialog open.
                return MessageBoxGalriTra.Show(this, AppResource.Validate_Camera_Overwrite, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            return true;
        }

        /// <summary>
        /// The record size must be within the account's resolution (e.g. "640x480"). Otherwise the
        /// user may upgrade the account: Formupgrade sets upgrade, and the account is read again.
        /// </summary>
        private bool CheckRecordSize()
        {
            int w, h;
            // Checks the size of the selected profile, not the size stored in the camera.
            VMData.GetVideoSize(Math.Max(cbRecordSize.SelectedIndex, 0), out w, out h);
            if (ResolutionAllowed(w, h))
            {
                return true;
            }
            var account = StaticViewModels.VMCameraAccount.CameraAccount;
            string message = AppResource.CheckSubscriptionLevel + Environment.NewLine + "Your account records up to " + account.Resolution
                + ". " + AppResource.UpgradeYourAccount;
            if (MessageBoxGalriTra.Show(this, message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Upgrade();
                // Checked again because Upgrade may have reloaded an account that now allows more.
                if (ResolutionAllowed(w, h))
                {
                    return true;
                }
            }
            // Shows the recording page, where the size is chosen.
            tcSettings.SelectedIndex = PageRecording;
            return false;
        }

        /// <summary>False only when the account names a resolution and the size is larger.</summary>
        private static bool ResolutionAllowed(int width, int height)
        {
            var account = StaticViewModels.VMCameraAccount.CameraAccount;
            if (account == null || string.IsNullOrEmpty(account.Resolution))
            {
                return true;
            }
            // Splits on x, * or space and uses the first and last parts. "1280x720" gives 1280 and
            // 720, and "1280 x 720" gives "1280", "", "", "720", which still yields 1280 by 720.
            string[] parts = account.Resolution.ToLowerInvariant().Split('x', '*', ' ');
            int maxW, maxH;
            if (parts.Length < 2 || !int.TryParse(parts[0].Trim(), out maxW) || !int.TryParse(parts[parts.Length - 1].Trim(), out maxH))
            {
                return true;
            }
            // Pixel counts are compared, not each side. Against a 1280x720 limit (921600 pixels),
            // 800x1000 (800000) passes even though its height is larger.
            return width * height <= maxW * maxH;
        }

        /// <summary>Opens the subscribe page and the upgrade dialog; a refresh reads the account again.</summary>
        private void Upgrade()
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());
            // Cleared first so that only the Formupgrade shown below can set it.
            upgrade = false;
            using (var form = new Formupgrade(this))
            {
                form.ShowDialog(this);
            }
            if (upgrade)
            {
                // LoadSync reloads the account before the licence text and the next
                // ResolutionAllowed read it.
                StaticViewModels.VMCameraAccount.LoadSync();
                ShowLicences();
            }
        }

        private void lkOrderLicenses_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Upgrade();
        }

        private void ShowLicences()
        {
            var account = StaticViewModels.VMCameraAccount.CameraAccount;
            lblLicenses.Text = account == null ? "The licenses of the account are not known (not signed in)."
                : AppResource.UsedLincense + ": " + account.LicenceUsed + "   " + AppResource.totalCameraLincense + ": " + account.LicenceSum
                  + (string.IsNullOrEmpty(account.Resolution) ? "" : "   (" + account.Resolution + ")");
        }

        #endregion

        #region General: the source

        private static string SourceDescription(objectsCamera oc)
        {
            // A screen source is recognised either by its flag or by its source type.
            if (oc.screen || oc.settings.sourceindex == (int)EnumVideoSourceType.Screen)
            {
                return "Screen " + oc.settings.LocalCameraName;
            }
            // Source type 3 without a "://" scheme is a local webcam; with one it falls through to
            // the URL description.
            if (oc.settings.sourceindex == 3 && !oc.settings.videosourcestring.Contains("://"))
            {
                return "Webcam " + oc.settings.LocalCameraName;
            }
            string url = oc.settings.videosourcestring ?? "";
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.UserInfo))
            {
                url = url.Replace(uri.UserInfo + "@", "");
            }
            return (oc.settings.sourceindex == (int)EnumVideoSourceType.ONVIF ? "ONVIF camera " : "IP camera ") + url;
        }

        private static bool IsRtsp(objectsCamera oc)
        {
            // The prefix test ignores case, and a null source string counts as not rtsp.
            return (oc.settings.videosourcestring ?? "").StartsWith("rtsp://", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Changes the source in the dialog it was added with.</summary>
        private void btnChangeSource_Click(object sender, EventArgs e)
        {
            objectsCamera oc = Camobject;
            Form form;
            // Chooses the dialog kind by the same tests, in the same order, as SourceDescription.
            if (oc.screen || oc.settings.sourceindex == (int)EnumVideoSourceType.Screen)
            {
                form = new FormSecureScreen(oc, false);
            }
            else if (oc.settings.sourceindex == 3 && !oc.settings.videosourcestring.Contains("://"))
            {
                form = new FormAddWebCamera(oc, oc.settings.videosourcestring);
            }
            else
            {
                form = new FormAddIPCamera(oc, (EnumVideoSourceType)oc.settings.sourceindex, oc.settings.videosourcestring);
            }
            using (form)
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    sourceChanged = true;
                    lblSourceValue.Text = SourceDescription(oc);
                    ckbRotate.Checked = oc.rotate90;
                    ckbFlipX.Checked = oc.flipx;
                    ckbFlipY.Checked = oc.flipy;
                    // The new source decides whether local recording can be chosen; Finish ignores
                    // the box for non-rtsp sources.
                    ckbLocalRecord.Enabled = IsRtsp(oc);
                }
            }
        }

        #endregion

        #region Recording

        /// <summary>The profile whose size is the record size, else the nearest by height.</summary>
        private static int ProfileOf(objectsCameraRecorder recorder)
        {
            // Without a stored size, a profile of 0-3 is used as it is, and anything else becomes
            // 0.
            if (recorder.recordWidth <= 0 || recorder.recordHeight <= 0)
            {
                return recorder.profile >= 0 && recorder.profile < 4 ? recorder.profile : 0;
            }
            int best = 0, bestDistance = int.MaxValue;
            for (int profile = 0; profile < 4; profile++)
            {
                int w, h;
                VMData.GetVideoSize(profile, out w, out h);
                // The nearest height wins. On a tie the lower profile stays, because only a
                // strictly smaller distance replaces best.
                int distance = Math.Abs(h - recorder.recordHeight);
                if (distance < bestDistance)
                {
                    best = profile;
                    bestDistance = distance;
                }
            }
            return best;
        }

        private void rbVideo_CheckedChanged(object sender, EventArgs e)
        {
            // Clip length applies in video mode and the image interval in image mode.
            numClipSeconds.Enabled = rbVideo.Checked;
            numImageSeconds.Enabled = !rbVideo.Checked;
        }

        private static decimal Clamp(int value, NumericUpDown box)
        {
            return Math.Min(Math.Max(value, box.Minimum), box.Maximum);
        }

        private static int Clamp(int value, TrackBar bar)
        {
            return Math.Min(Math.Max(value, bar.Minimum), bar.Maximum);
        }

        #endregion

        #region Motion zones

        /// <summary>The camera's last picture, under the zones.</summary>
        private void TakeZoneBackground()
        {
            SafeBitmap frame = cw.paintFrame;
            if (frame != null)
            {
                // The copy is made inside frame.LockandExecute, and new Bitmap(image, w, h) scales
                // it to the box, so painting never reads the live frame.
                frame.LockandExecute(() =>
                {
                    if (frame.Bitmap != null)
                    {
                        zoneBackground = new Bitmap(frame.Bitmap, picZones.Width, picZones.Height);
                    }
                });
            }
            picZones.Invalidate();
        }

        private void picZones_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                dragStart = e.Location;
                dragRect = Rectangle.Empty;
            }
        }

        private void picZones_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging)
            {
                // The pointer is clamped to the box so zones stay within 0-100 percent. FromLTRB
                // with min and max normalises drags in any direction.
                int x = Math.Max(0, Math.Min(e.X, picZones.Width)), y = Math.Max(0, Math.Min(e.Y, picZones.Height));
                dragRect = Rectangle.FromLTRB(Math.Min(dragStart.X, x), Math.Min(dragStart.Y, y), Math.Max(dragStart.X, x), Math.Max(dragStart.Y, y));
                picZones.Invalidate();
            }
        }

        /// <summary>A dragged rectangle becomes a zone, kept in percent of the picture.</summary>
        private void picZones_MouseUp(object sender, MouseEventArgs e)
        {
            if (!dragging)
            {
                return;
            }
            dragging = false;
            // Rectangles under 4 pixels wide or high are treated as clicks and not kept.
            if (dragRect.Width >= 4 && dragRect.Height >= 4)
            {
                // Pixels are turned into percent rounded to two places. In a 400x300 box, a drag
                // from (100,75) to (300,225) gives left 25, top 25, width 50 and height 50.
                zones.Add(new objectsCameraDetectorZone
                {
                    left = Math.Round(dragRect.Left * 100.0 / picZones.Width, 2),
                    top = Math.Round(dragRect.Top * 100.0 / picZones.Height, 2),
                    width = Math.Round(dragRect.Width * 100.0 / picZones.Width, 2),
                    height = Math.Round(dragRect.Height * 100.0 / picZones.Height, 2)
                });
            }
            dragRect = Rectangle.Empty;
            picZones.Invalidate();
        }

        private void picZones_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (zoneBackground != null)
            {
                g.DrawImage(zoneBackground, 0, 0, picZones.Width, picZones.Height);
            }
            using (Brush fill = new SolidBrush(Color.FromArgb(70, Color.Lime)))
            {
                foreach (var z in zones)
                {
                    // Percent is turned back into pixels of the box's current size, so zones scale
                    // with the box.
                    Rectangle r = new Rectangle((int)(z.left * picZones.Width / 100), (int)(z.top * picZones.Height / 100),
                        (int)(z.width * picZones.Width / 100), (int)(z.height * picZones.Height / 100));
                    g.FillRectangle(fill, r);
                    g.DrawRectangle(Pens.Lime, r);
                }
            }
            if (dragRect.Width > 0 && dragRect.Height > 0)
            {
                g.DrawRectangle(Pens.Yellow, dragRect);
            }
        }

        private void btnClearZones_Click(object sender, EventArgs e)
        {
            zones.Clear();
            picZones.Invalidate();
        }

        private void btnRefreshPicture_Click(object sender, EventArgs e)
        {
            TakeZoneBackground();
        }

        #endregion

        #region Schedule

        private CheckBox[] ckbDays;

        private static readonly string[] DayNames = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

        private void ShowEntries()
        {
            lvSchedule.Items.Clear();
            foreach (var entry in entries)
            {
                // daysofweek is a comma list of day numbers. Parts that StrToInt gives outside 0-6
                // are left out, and each name is looked up as a resource keyed by the short
                // English name, falling back to that name.
                string days = string.Join(",", (entry.daysofweek ?? "").Split(',')
                    .Select(d => StringUtil.StrToInt(d.Trim(), -1)).Where(d => d >= 0 && d <= 6)
                    .Select(d => AppResource.ResourceManager.GetString(DayNames[d]) ?? DayNames[d]));
                var item = new ListViewItem(new[]
                {
                    days, entry.start, entry.stop,
                    string.IsNullOrEmpty(entry.EventContent) ? AppResource.ScheduleEvent_RecordEnable : entry.EventContent,
                    entry.active ? AppResource.ScheduleBtnActive : AppResource.ScheduleBtnInActive
                });
                // The Tag keeps the entry object itself, so SelectedEntry and Remove find the list
                // item by reference.
                item.Tag = entry;
                lvSchedule.Items.Add(item);
            }
        }

        private void btnAddEntry_Click(object sender, EventArgs e)
        {
            // The day numbers of the checked boxes, Sunday being 0.
            var days = Enumerable.Range(0, 7).Where(d => ckbDays[d].Checked).ToList();
            if (days.Count == 0)
            {
                MessageBoxGalriTra.Show(this, AppResource.Validate_Camera_SelectOneDay);
                return;
            }
            // New entries start active. Times are stored as 24-hour HH:mm in the invariant
            // culture, for example 07:30.
            entries.Add(new objectsCameraScheduleEntry
            {
                active = true,
                daysofweek = string.Join(",", days),
                start = dtpStart.Value.ToString("HH:mm", CultureInfo.InvariantCulture),
                stop = dtpStop.Value.ToString("HH:mm", CultureInfo.InvariantCulture),
                EventContent = cbEvent.SelectedItem as string ?? AppResource.ScheduleEvent_RecordEnable
            });
            ShowEntries();
        }

        private objectsCameraScheduleEntry SelectedEntry()
        {
            if (lvSchedule.SelectedItems.Count == 0)
            {
                MessageBoxGalriTra.Show(this, AppResource.SelectaSchedule);
                return null;
            }
            // Only the first selected row is used.
            return lvSchedule.SelectedItems[0].Tag as objectsCameraScheduleEntry;
        }

        private void btnRemoveEntry_Click(object sender, EventArgs e)
        {
            var entry = SelectedEntry();
            if (entry != null && MessageBoxGalriTra.Show(this, AppResource.Areyousuredeleteschedule, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                entries.Remove(entry);
                ShowEntries();
            }
        }

        private void btnToggleEntry_Click(object sender, EventArgs e)
        {
            var entry = SelectedEntry();
            if (entry != null)
            {
                // Flips the entry's active state in the working copy; the list is redrawn to show
                // it.
                entry.active = !entry.active;
                ShowEntries();
            }
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (zoneBackground != null)
            {
                // The scaled background belongs to this form, so it is released when the form
                // closes.
                zoneBackground.Dispose();
                zoneBackground = null;
            }
            base.OnFormClosed(e);
        }
    }
}
