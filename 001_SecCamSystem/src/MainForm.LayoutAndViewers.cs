/*
 * Arranges the camera windows inside the camera panel and connects those windows to a
 * SignalR-based WebRTC server for remote viewers. LayoutObjects flows the windows into wrapping
 * rows and rebuilds the page selector; LayoutOptimised picks a 4:3 size first and then calls it.
 * The integer fullclick decides whether window positions are recorded into the name, X and Y
 * lists, restored from them, or recomputed, and camList keeps the page slots between calls. The
 * WebRTC handlers find cameras by casting each panel control to CameraWindow and comparing
 * Camobject.id with the requested ID, so they expect the panel to hold only camera windows.
 * startWebRTCServer has to create webRTCServer before the handlers that read it without a null
 * check can run.
 */
using SecCamSystem.Forms;
using SecCamSystem.Controls;

using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.Util;
using System.Drawing.Imaging;
using TALRORO.APILibrary;
using System.IO;
using TALRORO.Common.WebRTC;
using Microsoft.VisualBasic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SecCamSystem.AppCode;
using TALRORO.Common;
using AForge.Imaging;

namespace SecCamSystem
{
    public partial class MainForm : SecCamSystem.Forms.FormBase
    {
        #region Initialization
        /// <summary>
        /// Lays the windows out from left to right. When the next window would pass the panel
        /// width, it wraps to the bottom of the tallest window in the current row. A w above 0
        /// forces every window to w by h. A w of -1 sizes each window to its video plus 4 px of
        /// width and 26 px of height. Any other w keeps the current size. For example, with a 700
        /// px panel and 320x240 windows, the first two go to (0,0) and (320,0); the third wraps
        /// because 640+320 &gt; 700, so it lands at (0,240).
        /// </summary>
        public void LayoutObjects(int w, int h)
        {
            try
            {
                // Scrolling back to the origin first makes the locations assigned below count from
                // the panel's top-left corner, not from a scrolled offset.
                _pnlCameras.HorizontalScroll.Value = 0;
                _pnlCameras.VerticalScroll.Value = 0;
                int totalcams = _pnlCameras.Controls.Count;
                // rc is the number of windows per page in the panel's own grid and is used for the
                // page count below. num is the configured layout-mode slot count and is used to
                // place windows that overflow the first page.
                int rc = _pnlCameras.RowNum * _pnlCameras.ColumnNum;
                int num = Conf.LayoutMode_rows * Conf.LayoutMode_cols;
                List<Rectangle> slots = new List<Rectangle>();

                int x = 0;
                int y = 0;
                int yy = 0;
                int barrier = _pnlCameras.Width;

                // The comparer sets the order in which windows are placed. A SortedSet silently
                // drops any window that the comparer treats as equal to one already added.
                var sorted = new SortedSet<CameraWindow>(new CamWindowCompare());
                // Mode 2 walks camList instead of the panel. It puts each listed window back at
                // the position saved under its control name in the parallel name, X and Y lists.
                if (fullclick == 2)
                {
                    foreach (var item in camList)
                    {
                        for (var i = 0; i < name.Count; i++)
                        {
                            if (item.Name == name[i])
                            {
                                item.Location = new Point(X[i], Y[i]);
                            }
                        }
                        item.Show();
                        sorted.Add(item);
                    }
                }
                else
                {
                    // Every other mode starts with empty saved positions. Modes 1 and 3 then
                    // record each window's current position before anything moves it, so a later
                    // mode-2 call can put them back.
                    name.Clear();
                    X.Clear();
                    Y.Clear();
                    foreach (Control item in _pnlCameras.Controls)
                    {
                        if (item is SecCamSystem.Controls.CameraWindow)
                        {
                            if (fullclick == 1 || fullclick == 3)
                            {
                                name.Add(item.Name);
                                X.Add(item.Location.X);
                                Y.Add(item.Location.Y);
                            }
                            // In mode 3 the selected window moves to the top-left corner and is
                            // raised above the others.
                            if (item == CurrentMainForm.SelectedCameraWindow && fullclick == 3)
                            {
                                item.Location = new Point(0, 0);
                                item.BringToFront();
                            }
                            // Windows past the first num entries of camnumber are placed under a
                            // first-page slot. For example, with a 2x2 layout (num 4, 2 columns),
                            // entry 5 takes slot 5 % 4 = 1 and drops 5 / 4 = 1 times the slot
                            // height times 2 below that slot. The num == 0 check stops a division
                            // by zero.
                            if (camList.Count > 0 && camnumber.Count > 0)
                            {
                                for (var number = num; number < camnumber.Count; number++)
                                {
                                    if (num == 0) { break; }
                                    if (item.Name == camnumber[number])
                                    {
                                        item.Location = new Point(camList[number % num].Location.X, camList[number % num].Location.Y + (number / num) * camList[number % num].Height * Conf.LayoutMode_cols);
                                    }
                                }
                            }
                            item.Show();
                            SecCamSystem.Controls.CameraWindow cam = (SecCamSystem.Controls.CameraWindow)item;
                            sorted.Add(cam);
                        }
                    }
                }

                // Only mode 0 rebuilds the page list and camList from scratch; the other modes
                // reuse the ones already built.
                if (fullclick == 0)
                {
                    Pagebox.Items.Clear();
                    camList.Clear();
                }
                // The flow pass below runs in every mode. It overwrites any location set above,
                // including restored ones.
                foreach (var item in sorted)
                {
                    CameraWindow p = (CameraWindow)item;
                    if (w > 0)
                    {
                        p.Width = w;
                        p.Height = h;
                    }
                    else if (w == -1)
                    {
                        p.Width = p.VideoWidth + 4;
                        p.Height = p.VideoHeight + 26;
                    }

                    int pWidth = p.Width;
                    int pHeight = p.Height;

                    // x tracks the right edge of the current row. Wrapping moves y down to yy, the
                    // lowest bottom edge seen in the row.
                    if (x + pWidth > barrier)
                    {
                        y = yy;
                        x = 0;
                    }
                    // yy grows to the bottom of the tallest window in the row, so the next row
                    // starts below all of them.
                    if (y + pHeight > yy)
                    {
                        yy = y + pHeight;
                    }

                    p.Location = new Point(x, y);
                    x += pWidth;
                    // Copying the final size and position into the camera object keeps the saved
                    // camera settings in step with the screen.
                    p.Camobject.width = p.Width;
                    p.Camobject.height = p.Height;
                    p.Camobject.x = p.Location.X;
                    p.Camobject.y = p.Location.Y;
                    if (fullclick == 0)
                    {
                        camList.Add(p);
                    }
                }

                // With no cameras, or a grid with no rows, the paging controls are hidden.
                // Returning here also stops the page count below from dividing by a zero row
                // count.
                if (totalcams == 0 || _pnlCameras.RowNum == 0)
                {
                    label3.Hide();
                    Nextcamera.Visible = false;
                    Precamera.Visible = false;
                    Pagebox.Hide();
                    label2.Hide();
                    return;
                }
                else
                {
                    Nextcamera.Visible = true;
                    Precamera.Visible = true;
                    Pagebox.Show();
                    label2.Show();
                    label3.Show();
                }

                if(fullclick == 0)
                {
                    // The page count is rounded up. For example, 10 windows with 4 per page gives
                    // Ceiling(2.5) = 3, so the entries "1/3", "2/3" and "3/3" are added.
                    int n = (int)Math.Ceiling(totalcams / (double)rc);
                    for (int i = 1; i <= n; i++)
                    {
                        Pagebox.Items.Add(i.ToString() + "/" + n.ToString());
                    }
                    // A rebuilt list always opens on the first page, so the previous-page button
                    // starts disabled.
                    Precamera.Enabled = false;
                    Precamera.Image = Properties.Resources.Pre;
                    Pagebox.SelectedIndex = 0;
                }
                else if (fullclick == 1 || fullclick == 3)
                {
                    Pagebox.SelectedIndex = pagenumber;
                }
                else
                {
                    // Setting index 0 first makes the final assignment raise SelectedIndexChanged
                    // whenever pagenumber is not 0, even if the list was already on that page.
                    Pagebox.SelectedIndex = 0;
                    Pagebox.SelectedIndex = pagenumber;           
                }
            }
            catch (Exception ex) { LogUtil.LogError(ex); }
        }

        /// <summary>
        /// Moves a camera window into a topmost full-screen dialog and puts it back in the panel
        /// after the dialog closes. The argument is only type-checked: the window actually moved is
        /// the form's SelectedCameraWindow. ShowDialog blocks until the dialog closes. While it is
        /// open, the window is out of the panel and its event handlers are removed; afterwards it
        /// is re-added, raised and re-wired.
        /// </summary>
        public void Maximise(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is SecCamSystem.Controls.CameraWindow)
            {
                SecCamSystem.Controls.CameraWindow cameraWindow = (SecCamSystem.Controls.CameraWindow)obj;
                cameraWindow = CurrentMainForm.SelectedCameraWindow;

                _pnlCameras.Controls.Remove(cameraWindow);

                RemoveCameraEvents(cameraWindow);

                FormCameraFullscreen formMax = new FormCameraFullscreen();
                formMax.TopMost = true;
                formMax.SetCameraWindow(cameraWindow);
                formMax.ShowDialog();

                _pnlCameras.Controls.Add(cameraWindow);
                cameraWindow.BringToFront();
                SetCameraEvents(cameraWindow);
            }
        }

        /// <summary>
        /// Restores a window to its saved RestoreRect when one is set. Otherwise it sizes the
        /// window to its video plus a 4 px by 26 px frame when the camera has delivered a frame,
        /// and falls back to 324x266 when it has not.
        /// </summary>
        private void Minimize(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is SecCamSystem.Controls.CameraWindow)
            {
                SecCamSystem.Controls.CameraWindow cameraWindow = (SecCamSystem.Controls.CameraWindow)obj;
                Rectangle rect = cameraWindow.RestoreRect;
                if (rect != Rectangle.Empty)
                {
                    cameraWindow.Location = rect.Location;
                    cameraWindow.Height = rect.Height;
                    cameraWindow.Width = rect.Width;
                    
                }
                else
                {
                    if (cameraWindow.Camera != null && !cameraWindow.Camera.LastFrameNull)
                    {
                        cameraWindow.Width = cameraWindow.VideoWidth + 4;
                        cameraWindow.Height = cameraWindow.VideoHeight + 26;
                    }
                    else
                    {
                        cameraWindow.Width = 324;
                        cameraWindow.Height = 266;                        
                    }                    

                }
                cameraWindow.Invalidate();
            }
        }

        /// <summary>
        /// Tries every column count from 1 up to the camera count and builds two 4:3 candidates for
        /// each: one fitted to the panel width and one fitted to the panel height. It keeps the
        /// candidate that leaves the smallest positive unused area while its rows or columns still
        /// fit. If no candidate fits, it keeps the 320x200 default. For example, a 1282x962 panel
        /// with 4 cameras at 2 columns gives 640x480 tiles: 4 * 307200 = 1228800 of 1233284 px is
        /// used, and 2 * 480 &lt; 962, so that size wins.
        /// </summary>
        public void LayoutOptimised()
        {
            double camsCount = Cameras.Count;
            int width = 320;
            int height = 200;
            //calculate the size of the screen panel (width and height)
            int panelarea = _pnlCameras.Width * _pnlCameras.Height;
            float videoAspect = (float)4 / 3;

            // maxfit starts as the whole panel area, so the first candidate that fits is always
            // accepted.
            int maxfit = panelarea;

            for (var n = 1; n <= camsCount; n++)
            {
                int tryCamsHeight = n;
                // Adding just under 0.5 before rounding acts as a ceiling for the row count. For
                // example, 5 cameras over 2 columns gives 2.5 + 0.4999 → 3 rows, while 4 over 2
                // gives 2.4999 → 2 rows.
                int rowCount = (int)Math.Round(camsCount / n + .499999999, 0);

                //then divide the width by the number of cams column
                int newWidth = (_pnlCameras.Width - 2) / tryCamsHeight;
                
                //then calculate the video height for 4:3 aspect
                int newHeight = StringUtil.StrToInt(Math.Round((newWidth * (1 / videoAspect)), 0), 0);

                //then check if the result would fit in the current camera screen size
                int sumarea = (int)camsCount * (newWidth * newHeight);

                // The leftover area has to be positive, so a candidate that exactly fills or
                // overflows the panel is rejected. The row check uses strict less-than against the
                // panel height.
                if (((panelarea - sumarea) <= maxfit) && ((panelarea - sumarea) > 0)
                    && ((rowCount * newHeight) < _pnlCameras.Height))
                {
                    width = newWidth;
                    height = newHeight;
                    maxfit = panelarea - sumarea;
                }

                //calculate the single cam area based on the max height (4:3 aspect ratio assumed)
                //the divide the video height by the number of rows
                newHeight = (_pnlCameras.Height - rowCount) / rowCount;

                //then calculate the video width using 4:3 aspect
                newWidth = StringUtil.StrToInt(Math.Round((newHeight * videoAspect), 0), 0);

                // This is the same acceptance test for the height-driven candidate, except that
                // the columns must fit inside the panel width.
                sumarea = (int)camsCount * (newWidth * newHeight);
                if (((panelarea - sumarea) <= maxfit) && ((panelarea - sumarea) > 0)
                    && ((tryCamsHeight * newWidth) < _pnlCameras.Width))
                {
                    width = newWidth;
                    height = newHeight;
                    maxfit = panelarea - sumarea;
                }
            }
            LayoutObjects(width, height);
        }
        #endregion Initialization

        #region WebRTC
        /// <summary>
        /// Reads the viewer frame-rate and per-camera session limits from settings, with "5" and
        /// "3" as defaults and 0 when a value does not parse. It disposes any earlier server, fills
        /// CamList with one source per camera, creates the server and subscribes every remote
        /// request to the handlers below. Any exception is logged, and the server may then be left
        /// null.
        /// </summary>
        private void startWebRTCServer()
        {
            try
            {
                maxRTCFps = StringUtil.StrToInt(DictUtil.GetValueWithDefault("maxRTCFps", "5"), 0);
                limitcount = StringUtil.StrToInt(DictUtil.GetValueWithDefault("webRTClimit", "3"), 0);

                // Disposing and clearing the old instance first stops two servers from running
                // when this method is called again.
                if (webRTCServer != null)
                {
                    webRTCServer.Dispose();
                    webRTCServer = null;
                }

                string[] cameraids = new string[MainForm.Cameras.Count];
                foreach(objectsCamera obj in MainForm.Cameras)
                {
                    // Each source takes its width and height from the detector's image size. The
                    // recorder frame rate is truncated to an int.
                    WebRTCServerSignalR.CameraSource cam = new WebRTCServerSignalR.CameraSource
                    {
                        name = obj.name,
                        ID = obj.id.ToString(),
                        width = obj.detector.imagewidthField,
                        height = obj.detector.imageheightField,
                        captureFps = (int)obj.recorder.framerate,
                        enableaudio = obj.recorder.isrecordaudio
                    };
                    CamList.Add(cam);
                }
                WellaNoSystem.Instance.EnableLiveViewing = Program.Conf.EnableLive;
                // The server is created only after CamList is filled, so it starts with every
                // camera source.
                webRTCServer = new WebRTCServerSignalR("camera", cameraids, CamList, Program.Conf.EnableLive, TALRORO.Common.APIUtil.APIConfigBase.UserAgent);
                webRTCServer.OnCreateSession += new Action<WebRTCServerSignalR.CameraSource, string ,string>(OnCreateSession);
                webRTCServer.RegisterCameraIDs += new Action<bool>(RegisterCameraIDs);
                webRTCServer.Registed += new Action<bool, string[]>(Registed);
                webRTCServer.UpdateRemotePlayTime += new Action<string, string, bool>(UpdateRemotePlayTime);
                webRTCServer.OnGetLocalFile += new Action<string, string, string>(OnGetLocalFile);
                webRTCServer.GetWebRTCTimeLine += new Action<string, string, string>(GetWebRTCTimeLine);
                webRTCServer.GetWebRTCThumbnail += new Action<string, string, string>(GetWebRTCThumbnail);
                webRTCServer.UpdateCamList += new Action<string>(UpdateCamList);
                webRTCServer.OnChangeRecordState += new Action<string, string, string>(OnChangeRecordState);
                webRTCServer.OnChangeCamState += new Action<string, string, string>(OnChangeCamState);
                webRTCServer.GetCamProperty += new Action<string, string>(GetCamProperty);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// Keeps at most one play-time entry per session. It removes the first entry with the same
        /// session ID, then adds a fresh one with the play time parsed and converted to local time.
        /// Breaking right after Remove stops the loop from enumerating a list it has just changed.
        /// OnCreateSession later compares this time with the current time to choose between live
        /// view and playback.
        /// </summary>
        public void UpdateRemotePlayTime(string sessionID, string playTime, bool isEndSearchFile)
        {
            foreach (var temp in webRTCServer.RemoteViewList)
            {
                if(temp.sessionID == sessionID)
                {
                    webRTCServer.RemoteViewList.Remove(temp);
                    break;
                }
            }
            WebRTCServerSignalR.RemoteViewTime remoteView = new WebRTCServerSignalR.RemoteViewTime();
            remoteView.sessionID = sessionID;
            remoteView.isEndSearchFile = isEndSearchFile;
            remoteView.playtime= StringUtil.StrToDate(playTime).ToLocalTime();
            LogUtil.LogInfo("Update remote viewer set play time="+remoteView.playtime.ToString()+"; playtime.tostring()="+ playTime);
            webRTCServer.RemoteViewList.Add(remoteView);
        }

        /// <summary>
        /// Parses the requested time and starts a history search in the video and image cache
        /// folders of each window whose camera ID matches. The loop does not stop at the first
        /// match.
        /// </summary>
        public void OnGetLocalFile(string dstCameraID, string srcViewerID, string fileTime)
        {
            DateTime fileDate = StringUtil.StrToDate(fileTime).ToLocalTime();
            foreach (Control c in _pnlCameras.Controls)
            {
                SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                if (wd.Camobject.id.ToString() == dstCameraID)
                {
                    SearchLocalFile.SearchHistoryFile(wd.VideoCacheFolder, wd.ImageCacheFolder, dstCameraID, srcViewerID, fileTime, wd.cameraStatus);
                }
            }
        }

        /// <summary>
        /// Reads unit, startTime, endTime and clientToken from the payload. It searches the
        /// matching window's video and image caches, merges the two timelines, and sends the result
        /// back to the requesting viewer as a GetTimeLine message. A missing key throws, and the
        /// exception is logged without a reply.
        /// </summary>
        public void GetWebRTCTimeLine(string payload, string dstCameraID, string srcViewerID)
        {
            try
            {
                var jsonResult = JObject.Parse(payload);
                string unit = jsonResult["unit"].ToString();
                string startTime = jsonResult["startTime"].ToString();
                string endTime = jsonResult["endTime"].ToString();
                string clientToken = jsonResult["clientToken"].ToString();
                foreach (Control c in _pnlCameras.Controls)
                {
                    SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                    if (wd.Camobject.id.ToString() == dstCameraID)
                    {
                        // timeLineList is a field, so when no window matches, the reply below is
                        // built from whatever the field already holds.
                        timeLineList = new List<TimeLine>();
                        List<TimeLine> mTimeline = SearchLocalFile.SearchFile(wd.VideoCacheFolder, startTime, endTime, unit, clientToken);
                        List<TimeLine> iTimeline = SearchLocalFile.SearchFile(wd.ImageCacheFolder, startTime, endTime, unit, clientToken);
                        timeLineList = SearchLocalFile.GetTotalTimeLine(mTimeline, iTimeline, unit);
                        break;
                    }
                }

                JArray jsonlist = new JArray();
                foreach (TimeLine data in timeLineList)
                {
                    // Each range is written as month/day/year with seven fractional-second digits.
                    // clientToken and unit are echoed back so the viewer can match the reply to
                    // its request.
                    jsonlist.Add(new JObject
                    {
                        { "startTime", data.startTime.ToString("MM/dd/yyyy HH:mm:ss.fffffff")},
                        { "endTime", data.endTime.ToString("MM/dd/yyyy HH:mm:ss.fffffff") }
                    });
                }
                var jsonListResult = new JObject();
                jsonListResult["type"] = "GetTimeLine";
                jsonListResult["unit"] = unit;
                jsonListResult["clientToken"] = clientToken;
                jsonListResult["time"] = jsonlist;
                LogUtil.LogInfo("Send message: "+ jsonListResult.ToString());
                webRTCServer.OnSendMessage(JsonConvert.SerializeObject(jsonListResult), dstCameraID, srcViewerID);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Unless ReturnSets is the string "0", it asks for thumbnails from each cache folder of
        /// the matching window that exists on disk. This can mean two separate searches per window.
        /// There is no try block here, so a payload that fails to parse throws to the caller.
        /// </summary>
        public void GetWebRTCThumbnail(string payload, string dstCameraID, string srcViewerID)
        {
            var jsonResult = JObject.Parse(payload);
            string ReturnSets = jsonResult["ReturnSets"].ToString();
            if (ReturnSets != "0")
            {
                foreach (Control c in _pnlCameras.Controls)
                {
                    SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                    if (wd.Camobject.id.ToString() == dstCameraID)
                    {
                        if(Directory.Exists(wd.VideoCacheFolder))
                        {
                            SearchLocalFile.GetThumbnail(payload, dstCameraID, srcViewerID, wd.VideoCacheFolder);
                        }                        
                        if(Directory.Exists(wd.ImageCacheFolder))
                        {
                            SearchLocalFile.GetThumbnail(payload, dstCameraID, srcViewerID, wd.ImageCacheFolder);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Sets the registered flag to the given value on every window whose camera ID is in the
        /// list. Windows not in the list keep their current flag.
        /// </summary>
        private void Registed(bool isregiste,string[] cameraID)
        {
            foreach (Control c in _pnlCameras.Controls)
            {
                SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                foreach (var temp in cameraID)
                {
                    if (temp == wd.Camobject.id.ToString())
                    {
                        wd.Camobject.registe = isregiste;
                    }
                }
            }
        }
        /// <summary>
        /// After a successful registration, it rebuilds the ID and status arrays from the panel in
        /// the same control order, so index i in both arrays refers to the same window. It then
        /// pushes both arrays to the server, but only if both were built.
        /// </summary>
        public void RegisterCameraIDs(bool isregister)
        {
            if (isregister && webRTCServer != null)
            {
                updatecameraID();
                UpdateCameraStatus();
                
                if (webRTCServer.conncamIDs != null && webRTCServer.CameraStatus != null)
                {
                    webRTCServer.UpdateCameraStatus(webRTCServer.conncamIDs, webRTCServer.CameraStatus);
                }
            }
        }

        /// <summary>
        /// Each array slot takes the window's status. When the program runs as a service, windows
        /// whose camera object has the screen flag set are reported as Disabled.
        /// </summary>
        public void UpdateCameraStatus()
        {
            int i = 0;
            if (MainForm.Cameras != null && webRTCServer !=null)
            {
                webRTCServer.CameraStatus = new SignalRConnHub.CameraStatus[_pnlCameras.Controls.Count];
                foreach (Control c in _pnlCameras.Controls)
                {
                    SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                    webRTCServer.CameraStatus[i] = wd.cameraStatus;
                    if(Program.RunningInService && wd.Camobject.screen)
                    {
                        webRTCServer.CameraStatus[i] = SignalRConnHub.CameraStatus.Disabled;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// The array is sized to the panel's control count and filled in control order, matching
        /// the status array built by UpdateCameraStatus.
        /// </summary>
        public void updatecameraID()
        {
            int i = 0;
            if (MainForm.Cameras != null && webRTCServer != null)
            {
                webRTCServer.conncamIDs = new string[_pnlCameras.Controls.Count];
                foreach (Control c in _pnlCameras.Controls)
                {
                    SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                    webRTCServer.conncamIDs[i] = wd.Camobject.id.ToString();
                    i++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the server's source list from the windows now in the panel, using the same
        /// fields as startWebRTCServer. The camID argument is not read.
        /// </summary>
        public void UpdateCamList(string camID = "0")
        {
            if (webRTCServer == null)
                return;
            webRTCServer.CamList.Clear();
            foreach (Control c in _pnlCameras.Controls)
            {
                SecCamSystem.Controls.CameraWindow wd = (SecCamSystem.Controls.CameraWindow)c;
                WebRTCServerSignalR.CameraSource cam = new WebRTCServerSignalR.CameraSource
                {
                    name = wd.Camobject.name,
                    ID = wd.Camobject.id.ToString(),
                    width = wd.Camobject.detector.imagewidthField,
                    height = wd.Camobject.detector.imageheightField,
                    captureFps = (int)wd.Camobject.recorder.framerate,
                    enableaudio = wd.Camobject.recorder.isrecordaudio
                };
                webRTCServer.CamList.Add(cam);
            }
            
        }
            /// <summary>
            /// Creates an overlay viewer for a remote peer on one camera. The session key is
            /// remoteID followed by the camera ID. An existing session with a live WebRtc object
            /// returns at once, and a camera already at its session limit gets a limit reply.
            /// Otherwise a saved play time in the future, or no saved time, gives a live viewer; a
            /// past play time gives a playback viewer that starts at that time. With live viewing
            /// turned off and no playback time, only a progress sync is sent and no viewer is made.
            /// </summary>
            public void OnCreateSession(WebRTCServerSignalR.CameraSource cam, string remoteID,string s)
        {
            LogUtil.LogInfo("Start to create session.");
            
            if (webRTCServer.UserList.ContainsKey(remoteID + cam.ID.ToString()) && webRTCServer.UserList[remoteID + cam.ID.ToString()].WebRtc != null)
            {
                return;
            }

            int totalcams = 0;
            foreach(objectsCamera c in Cameras)
            {
                if(c.detector.isconnected && !c.settings.IsStopCamera)
                {
                    totalcams++;
                }
            }
           

            // At the limit, the server is told the camera is full, with limitcount passed as both
            // the current and the maximum count. The error text records the same numbers.
            if (CheckLimitSession(cam.ID))
            {
                webRTCServer.SendLimitCommond(cam.ID, remoteID,limitcount,limitcount);
                CreateSessionError = string.Format("Camera {0} refused the new remote viewer connection, reached restriction ({1}/{1}).", cam.name, limitcount);
                return;
            }
            // The offer text is kept in a field before the viewer is created.
            offermessgae = s;
            try
            {
                foreach (Control c in _pnlCameras.Controls)
                {
                    SecCamSystem.Controls.CameraWindow cw = (SecCamSystem.Controls.CameraWindow)c;
                    if (cw.Camobject.id.ToString() == cam.ID)
                    {
                        SecCamSystem.Controls.ViewerWindow cameraRTCControl = null;
                        double speed = getViewSpeed(remoteID + cam.ID.ToString());
                        try
                        {
                            foreach (var temp in webRTCServer.RemoteViewList)
                            {
                                if (temp.sessionID == remoteID + cam.ID.ToString())
                                {
                                    LogUtil.LogInfo("remoteview.playtime="+temp.playtime.ToString());
                                    // A play time at or after the current time means live view,
                                    // and the viewer is created only when live viewing is enabled.
                                    // For example, an entry set to a time ten minutes ahead gives
                                    // a live viewer at the detector's image size and speed 1.
                                    if (temp.playtime >= DateTime.Now)
                                    {
                                        if (WellaNoSystem.Instance.EnableLiveViewing)
                                        {
                                            cameraRTCControl = new SecCamSystem.Controls.ViewerWindow(remoteID, cam, false, cw.Camobject.detector.imagewidthField, cw.Camobject.detector.imageheightField, 1);
                                        }
                                    }
                                    else
                                    {
                                        // For playback, the frame size comes from the detector
                                        // when the source index is 2 and local recording of the
                                        // RTSP stream is enabled. Otherwise it comes from the
                                        // recorder's record size. The speed comes from
                                        // getViewSpeed.
                                        if(cw.Camobject.settings.sourceindex == 2 && cw.Camobject.settings.IsEnableRTSPLocalRecord)
                                        {
                                            cameraRTCControl = new SecCamSystem.Controls.ViewerWindow(remoteID, cam, true, cw.Camobject.detector.imagewidthField, cw.Camobject.detector.imageheightField, speed);
                                        }
                                        else
                                        {
                                            cameraRTCControl = new SecCamSystem.Controls.ViewerWindow(remoteID, cam, true, cw.Camobject.recorder.recordWidth, cw.Camobject.recorder.recordHeight, speed);
                                        }                                        
                                        cameraRTCControl.playlocaltime = temp.playtime;
                                        cameraRTCControl.IsEndSearchFile = temp.isEndSearchFile;
                                        LogUtil.LogInfo("local file view time=" + temp.playtime.ToString());
                                    }                                    
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogUtil.LogError(e);
                        }
                            
                        // This branch runs when no play-time entry matched, or when an entry asked
                        // for live view while live viewing was off. A camera that is connected and
                        // not stopped gets a live viewer; any other camera gets a viewer created
                        // with the playback flag set.
                        if (cameraRTCControl == null)
                        {
                            LogUtil.LogInfo("RemoteViewList has no datetime.");
                                
                            bool iscamon = false;
                            if (cw.Camobject.detector.isconnected && !cw.Camobject.settings.IsStopCamera)
                            {
                                iscamon = true;
                            }

                            if (WellaNoSystem.Instance.EnableLiveViewing)
                            {
                                if (iscamon)
                                {
                                    cameraRTCControl = new SecCamSystem.Controls.ViewerWindow(remoteID, cam, false, cw.Camobject.detector.imagewidthField, cw.Camobject.detector.imageheightField, 1);
                                }
                                else
                                {
                                    cameraRTCControl = new SecCamSystem.Controls.ViewerWindow(remoteID, cam, true, cw.Camobject.detector.imagewidthField, cw.Camobject.detector.imageheightField, 1);
                                }
                            }
                            else
                            {
                                webRTCServer.SendSyncVideoProgressByRemote(DateTime.Now, "3", cam.ID, remoteID, "2", "1", cw.cameraStatus);
                                return;
                            }
                            
                        }
                        // For a webcam source, the camera is told that a remote view is now
                        // active.
                        if(cw.Camobject.settings.isopenwebcam && cw.Camera!=null)
                        {
                            cw.Camera.changeViewStatus(true);
                        }
                        // Sizing and adding the control run through mUISync because this handler
                        // is invoked by the server, not by the form's own events.
                        mUISync.Execute(() =>
                        {
                            // When the camera already has viewers, the new one is sized to a
                            // quarter of the window width divided by count + 1 and placed after
                            // the existing ones. For example, a 640 px window with one viewer
                            // gives 640/4/2 = 80 by 60 at x + 5 + 80. setViewerSize runs before
                            // this viewer is added, so it re-lays out only the viewers already in
                            // borderPanel1.
                            if (Viewerlist.ContainsKey(cam.ID.ToString()) && Viewerlist[cam.ID.ToString()] > 0)
                            {
                                int count = Viewerlist[cam.ID.ToString()];
                                int miniWidth = cw.Width / 4 / (count + 1);
                                int miniHeight = miniWidth * 3 / 4;
                                cameraRTCControl.Size = new Size(miniWidth, miniHeight);
                                cameraRTCControl.Location = new Point(cw.Location.X + 5 + miniWidth * count, cw.Location.Y + cw.Height - miniHeight - 20);
                                setViewerSize(cw);
                            }
                            else
                            {
                                // The first viewer is a quarter of the window width, kept at 4:3,
                                // and sits 5 px in from the left and 20 px above the bottom edge.
                                // For example, a 640x480 window gives a 160x120 viewer at y + 340.
                                int miniWidth = cw.Width / 4;
                                int miniHeight = miniWidth * 3 / 4;
                                cameraRTCControl.Size = new Size(miniWidth, miniHeight);
                                cameraRTCControl.Location = new Point(cw.Location.X + 5, cw.Location.Y + cw.Height - miniHeight - 20);
                            }
                            cameraRTCControl.BackColor = Color.Black;
                            borderPanel1.Controls.Add(cameraRTCControl);
                            
                            SetViewEvent(cameraRTCControl);
                            cameraRTCControl.BringToFront();
                        }
                        );
                        break;
                    }
                }                
            }
            catch (Exception e)
            {
                LogUtil.LogError(e);
            }
        }

        /// <summary>
        /// Returns the speed of the first entry for the session, or 1 when the session has none.
        /// </summary>
        private double getViewSpeed(string session)
        {
            double speed = 1;
            foreach(var temp in webRTCServer.RemoteViewSpeedList)
            {
                if(temp.sessionID == session)
                {
                    speed = temp.speed;
                    break;
                }
            }
            return speed;
        }

        /// <summary>
        /// Counts the camera's sessions that are currently connected, and returns true once the
        /// count reaches limitcount. For example, with a limit of 3, a third connected session
        /// makes the next request refused. A limit of 0 refuses every request.
        /// </summary>
        public bool CheckLimitSession(string camID)
        {
            int count = 0;
            foreach (KeyValuePair<string, WebRtcSession> data in webRTCServer.UserList)
            {
                if (camID == data.Value.srcCameraID && data.Value.isConnected)
                {
                    count++;
                }
            }
            if (count >= limitcount)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike CheckLimitSession, this counts every session for the camera, connected or not. It
        /// returns false from 5 sessions upward.
        /// </summary>
        public bool CheckAllowWebRTC(string CameraID)
        {
            int count = 0;
            foreach (KeyValuePair<string, WebRtcSession> data in webRTCServer.UserList)
            {
                if (data.Value.srcCameraID.ToString() == CameraID)
                {
                    count++;
                }
            }
            if (count >= 5)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each call adds a new pair of handlers, so calling it twice for the same viewer would run
        /// both handlers twice.
        /// </summary>
        private void SetViewEvent(SecCamSystem.Controls.ViewerWindow viewer)
        {
            viewer.MouseDown += viewerMouseDown;
            viewer.Click += viewerClick;
        }

        /// <summary>
        /// Makes two passes under objLock. The first counts the visible viewers for this camera;
        /// the second places them side by side along the window's bottom edge. Width is a quarter
        /// of the window width divided by that count, clamped to 80–240 px. Height is three
        /// quarters of the width, cut down so the viewer stays 20 px above the bottom. For example,
        /// a 1280 px window with 2 viewers gives 160x120 tiles at x + 5 and x + 165.
        /// </summary>
        public void setViewerSize(CameraWindow cameraWindow)
        {
            lock (objLock)
            {
                try
                {
                    int totalcount = 0;
                    for (int j = 0; j < borderPanel1.Controls.Count; j++)
                    {
                        Control c = borderPanel1.Controls[j];
                        if (c.GetType() != typeof(SecCamSystem.Controls.ViewerWindow))
                        {
                            continue;
                        }
                        SecCamSystem.Controls.ViewerWindow cameraRTCControl = (SecCamSystem.Controls.ViewerWindow)c;
                        if (cameraRTCControl.ID == cameraWindow.Camobject.id.ToString() && cameraRTCControl.Visible)
                        {
                            totalcount++;
                        }
                    }
                    int count = 0;
                    for (int j = 0; j < borderPanel1.Controls.Count; j++)
                    {
                        Control c = borderPanel1.Controls[j];
                        if (c.GetType() != typeof(SecCamSystem.Controls.ViewerWindow))
                        {
                            continue;
                        }
                        SecCamSystem.Controls.ViewerWindow cameraRTCControl = (SecCamSystem.Controls.ViewerWindow)c;
                        if (cameraRTCControl.ID == cameraWindow.Camobject.id.ToString() && cameraRTCControl.Visible)
                        {
                            if (totalcount > 0)
                            {
                                int width = cameraWindow.Width / 4 / totalcount;
                                if (width > 240)
                                {
                                    width = 240;
                                }
                                else if (width < 80)
                                {
                                    width = 80;
                                }
                                int height = width * 3 / 4;
                                // This only shrinks the height when the window is shorter than the
                                // viewer plus its 20 px margin, which keeps the viewer's top
                                // inside the window.
                                if (cameraWindow.Height - height - 20 < 0)
                                {
                                    height = cameraWindow.Height - 20;
                                }
                                Point point = new Point(cameraWindow.Location.X + 5 + width * count, cameraWindow.Location.Y + cameraWindow.Height - height - 20);

                                cameraRTCControl.ResetViewer(width, height, point);
                            }
                            count++;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.LogError(e);
                }
            }
        }

        /// <summary>
        /// Toggles whether the clicked viewer is shown in full. Clearing the full-view flag on
        /// every viewer first means at most one viewer is full at a time. The isclick flag drops
        /// clicks while a toggle is running, and a locked configuration ignores clicks entirely.
        /// </summary>
        private void viewerClick(object sender, EventArgs e)
        {
            if (Conf.Locked)
            {
                return;
            }

            if (isclick)
            {
                return;
            }

            this.isclick = true;

            SecCamSystem.Controls.ViewerWindow cameraRTCControl = (SecCamSystem.Controls.ViewerWindow)sender;
            if (!cameraRTCControl.isShowFullRemote)
            {
                setViewerToNormal(cameraRTCControl);
                cameraRTCControl.isShowFullRemote = true;
            }
            else
            {
                cameraRTCControl.isShowFullRemote = false;
            }
            // The owning camera window's small-show flag mirrors the viewer's state: it is true
            // while the viewer is shown in full.
            setcamerawindowToNormal(cameraRTCControl, cameraRTCControl.isShowFullRemote);
            LogUtil.LogInfo("Set viewer to main window. istrue= " + cameraRTCControl.isShowFullRemote.ToString());
            this.isclick = false;
        }

        /// <summary>
        /// Only the first window with a matching camera ID is updated.
        /// </summary>
        public void setcamerawindowToNormal(SecCamSystem.Controls.ViewerWindow viewer, bool smallshow)
        {
            foreach (Control c in _pnlCameras.Controls)
            {
                SecCamSystem.Controls.CameraWindow cameraWindow = (SecCamSystem.Controls.CameraWindow)c;
                if (cameraWindow.Camobject.id.ToString() == viewer.ID)
                {
                    cameraWindow.isSmallShow = smallshow;
                    break;
                }
            }
        }

        public void setViewerToNormal(SecCamSystem.Controls.ViewerWindow viewer)
        {
            for (int j = 0; j < borderPanel1.Controls.Count; j++)
            {
                Control c = borderPanel1.Controls[j];
                if (c.GetType() != typeof(SecCamSystem.Controls.ViewerWindow))
                {
                    continue;
                }
                SecCamSystem.Controls.ViewerWindow cameraRTCControl = (SecCamSystem.Controls.ViewerWindow)c;
                cameraRTCControl.isShowFullRemote = false;
            }
        }

        /// <summary>
        /// Unless the configuration is locked, pressing the mouse on a viewer makes it the selected
        /// viewer.
        /// </summary>
        private void viewerMouseDown(object sender, MouseEventArgs e)
        {
            if (Conf.Locked)
            {
                return;
            }
            SecCamSystem.Controls.ViewerWindow viewer = (SecCamSystem.Controls.ViewerWindow)sender;
            SelectViewerUpdate(viewer);            
        }

        /// <summary>
        /// For each viewer of this camera that still has a session on the server, it drops the
        /// stored play time, cancels the session, and stops local playback when the session is a
        /// local view. The viewer controls stay in borderPanel1.
        /// </summary>
        public void RemovecameraAllViewer(CameraWindow cameraWindow)
        {
            for (int j = 0; j < borderPanel1.Controls.Count; j++)
            {
                Control c = borderPanel1.Controls[j];
                if (c.GetType() != typeof(SecCamSystem.Controls.ViewerWindow))
                    continue;
                SecCamSystem.Controls.ViewerWindow remoteView = (SecCamSystem.Controls.ViewerWindow)c;

                if (remoteView.ID == cameraWindow.Camobject.id.ToString() && webRTCServer.UserList.ContainsKey(remoteView.sessionID))
                {
                    RemoveViewerPlayTime(remoteView.sessionID);
                    webRTCServer.UserList[remoteView.sessionID].Cancel.Cancel();
                    if (webRTCServer.UserList[remoteView.sessionID].islocalview)
                    {
                        remoteView.stopLocalView();
                    }
                }
            }
        }
        #endregion WebRTC
    }
}
