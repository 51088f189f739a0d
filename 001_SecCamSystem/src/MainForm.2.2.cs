/*
 * Arranges camera windows in the camera panel, sizes the small remote-viewer tiles drawn over
 * them, and connects the cameras to a WebRTC signalling server. LayoutObjects flows windows left
 * to right with wrapping and rebuilds the page selector, LayoutOptimised picks a tile size for it,
 * and fullclick selects whether positions are recorded, restored or rebuilt. The server's session
 * callback OnCreateSession checks the per-camera limit and places a ViewerWindow over its camera,
 * while setViewerSize and RemoveCameraRTC keep those tiles in a row sized by the Viewerlist count.
 * Camera ids are matched to cloud items by name, pushed into CamList and conncamIDs, and re-sent
 * to the server when it asks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using TALRORO.WindowsPhoneDataEntities.MOD;
using NAudio.Wave;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.Properties;
using static TALRORO.Common.WebRTC.WebRTCServerSignalR;
using Size = System.Drawing.Size;

namespace SecCamSystem
{

    public partial class MainForm:FormBase
    {

        /// <summary>
        /// Lays out every CameraWindow in the panel as a wrapping row flow. w and h above 0 force
        /// that size on each window, w of -1 sizes each window to its video plus its frame, and any
        /// other w keeps current sizes. fullclick picks the mode: 0 rebuilds camList and the page
        /// list, 1 and 3 record each window's name and location into name/X/Y, 3 also moves the
        /// selected window to the origin, and 2 restores the recorded locations onto camList. Any
        /// exception is logged and the layout stops where it failed.
        /// </summary>
        public void LayoutObjects(int w,int h)
        {
            try
            {
                // Scroll is reset first so that the locations assigned below are measured from the
                // panel's unscrolled origin.
                _pnlCameras.HorizontalScroll.Value = 0;
                _pnlCameras.VerticalScroll.Value = 0;

                // num counts every child control of the panel, not only CameraWindows, and later
                // drives the page count.
                int num = _pnlCameras.Controls.Count;
                int pageSize = _pnlCameras.RowNum * _pnlCameras.ColumnNum;
                // conCount is the configured grid cell count; when it is 0 the overflow placement
                // below is skipped.
                int conCount = Conf.LayoutMode_cols * Conf.LayoutMode_rows;

                int startX = 0;
                int startY = 0;
                // filledY is the bottom edge of the tallest window in the current row and becomes
                // the top of the next row.
                int filledY = 0;
                int paneWidth = _pnlCameras.Width;

                // The set orders windows with CamWindowCompare at insertion, and that order is the
                // flow order below; a window the comparer ranks equal to one already added is
                // dropped and is not repositioned.
                SortedSet<CameraWindow> sortedList = new SortedSet<CameraWindow>(new CamWindowCompare());

                
                //Full split screen
                if (fullclick == 2)
                {
                    // Restores the positions recorded by an earlier call in mode 1 or 3: each
                    // window in camList whose name is in name gets the X/Y at the same index, and
                    // a window with no recorded entry keeps its location.
                    for (int i = 0; i <camList.Count ; i++)
                    {
                        for (int j = 0; j < name.Count; j++)
                        {
                            if (camList[i].Name == name[j])
                            {
                                camList[i].Location =new Point(X[j], Y[j]);
                            }
                        }
                        camList[i].Show();
                        sortedList.Add(camList[i]);
                    }
                }
                //Not full split screen
                else
                {
                    // The recorded lists are cleared here so only the recording below fills them;
                    // in mode 0 they stay empty.
                    name.Clear();
                    X.Clear();
                    Y.Clear();
                    foreach (Control c in _pnlCameras.Controls)
                    {
                        if (c is CameraWindow)
                        {
                            // Location is captured before the moves below, so the recorded entry
                            // holds where the window stood before this call changed it.
                            if (fullclick == 1 || fullclick == 3)
                            {
                                name.Add(c.Name);
                                X.Add(c.Location.X);
                                Y.Add(c.Location.Y);
                            }

                            if (c == CurrentMainForm.SelectedCameraWindow && fullclick == 3)
                            {
                                c.Location = new Point(0, 0);
                                c.BringToFront();
                            }

                            // Windows whose index in camnumber is at or past the grid cell count
                            // are stacked below the grid window at index i % conCount. Example
                            // with conCount 4, LayoutMode_cols 2 and 200-high windows: index 5
                            // takes camList[1]'s X and its Y plus 5/4 * 200 * 2 = 400. The
                            // conCount check stops the loop before the modulo divides by zero.
                            if (camList.Count > 0 && camnumber.Count > 0)
                            {
                                for (int i = conCount; i < camnumber.Count; i++)
                                {
                                    if (conCount == 0)
                                    {
                                        break;
                                    }
                                    if (c.Name == camnumber[i])
                                    {
                                        c.Location = new Point(camList[i % conCount].Location.X, camList[i % conCount].Location.Y + i / conCount * camList[i % conCount].Height * Conf.LayoutMode_cols);
                                    }
                                }
                            }
                            c.Show();

                            CameraWindow cc = (CameraWindow)c;
                            sortedList.Add(cc);
                        }
                    }
                }

                // Mode 0 empties camList and the page list here; camList is refilled below in
                // sorted order and the page list is rebuilt after the loop.
                if (fullclick == 0)
                {
                    Pagebox.Items.Clear();
                    camList.Clear();
                }


                // Each window is put at startX, startY and startX advances by its width; when a
                // window would pass the panel's right edge it starts a new row at filledY. Example
                // with pane width 700 and 320x200 windows: (0,0), (320,0), then 960 > 700 so the
                // third goes to (0,200). These locations replace the ones set earlier in this
                // call.
                foreach (var c in sortedList)
                {
                    
                    CameraWindow cc = (CameraWindow)c;
                    
                    if (w > 0)
                    {
                        cc.Width = w;
                        cc.Height = h;
                    }
                    else if (w == -1)
                    {
                        // The same 4 and 26 pixel additions to the video size are used by Minimize
                        // when a frame exists.
                        cc.Width = cc.VideoWidth + 4;
                        cc.Height = cc.VideoHeight + 26;
                    }

                    int newWidth = cc.Width;
                    int newHeight = cc.Height;

                    //move down next
                    if (startX + newWidth > paneWidth)
                    {
                        startY = filledY;
                        startX = 0;
                    }

                    // grow filled
                    if (startY + newHeight > filledY)
                        filledY = startY + newHeight;


                    cc.Location = new Point(startX, startY);

                    //next
                    startX += newWidth;

                    // The computed size and location are copied into Camobject so the camera
                    // object carries them outside the control.
                    cc.Camobject.width = cc.Width;
                    cc.Camobject.height = cc.Height;
                    cc.Camobject.x = cc.Location.X;
                    cc.Camobject.y = cc.Location.Y;

                    // camList is rebuilt only in mode 0, so it keeps the flow order of the last
                    // mode 0 call, which mode 2 and the overflow placement index into.
                    if (fullclick == 0)
                    {
                        camList.Add(cc);
                    }
                }

                // With no controls or no rows the paging buttons, page list and both labels are
                // hidden.
                if (num == 0 || _pnlCameras.RowNum == 0)
                {
                    label3.Hide();
                    Nextcamera.Visible = false;
                    Precamera.Visible = false;
                    Pagebox.Hide();
                    label2.Hide();
                }
                else
                {
                    Nextcamera.Visible = true;
                    Precamera.Visible = true;
                    Pagebox.Show();
                    label2.Show();
                    label3.Show();
                    if (fullclick == 0)
                    {
                        // Page count is num / pageSize rounded up; for example 10 controls with
                        // pageSize 4 give 3 pages listed as "1/3", "2/3", "3/3", and the first
                        // page is selected with the previous button disabled.
                        int pagenum = (int)Math.Ceiling((double)num / (double)pageSize);
                        for (int i = 1; i <= pagenum; i++)
                        {
                            this.Pagebox.Items.Add(i.ToString() + "/" + pagenum.ToString());
                        }

                        Precamera.Enabled = false;
                        Precamera.Image = Resources.Pre;
                        this.Pagebox.SelectedIndex = 0;
                    }
                    else if (fullclick == 1 || fullclick == 3)
                    {
                        // Modes 1 and 3 reselect the saved page number in the items built by the
                        // last mode 0 call; an index beyond them throws and is logged.
                        this.Pagebox.SelectedIndex = pagenumber;
                    }
                    else
                    {
                        // Selecting index 0 first makes the next assignment a change of selection
                        // unless pagenumber is 0, so a selection-change event is raised for the
                        // restored page even if it was already selected.
                        this.Pagebox.SelectedIndex = 0;
                        this.Pagebox.SelectedIndex = pagenumber;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

        }

        /// <summary>
        /// Shows the selected camera window in a modal full-screen form and returns it to the panel
        /// afterwards. obj only has to be a CameraWindow; the window moved is
        /// CurrentMainForm.SelectedCameraWindow. Its events are removed while the other form hosts
        /// it and reattached after ShowDialog returns, which happens only when that form closes.
        /// </summary>
        public void Maximise(object obj)
        {
            if (obj ==null)
                return;
            if (obj is CameraWindow)
            {
                CameraWindow cw = (CameraWindow)obj;
                cw = CurrentMainForm.SelectedCameraWindow;
                _pnlCameras.Controls.Remove(cw);
                RemoveCameraEvents(cw);
                FormCameraFullscreen ffs = new FormCameraFullscreen { TopMost = true };
                ffs.SetCameraWindow(cw);
                ffs.ShowDialog();
                // restore window
                _pnlCameras.Controls.Add(cw);
                cw.BringToFront();
                SetCameraEvents(cw);
            }
        }

        /// <summary>
        /// Returns a window to its normal size. A stored RestoreRect wins; otherwise a camera with
        /// a last frame is sized to its video plus the frame margins, and anything else gets 324 by
        /// 266. Null objects and objects that are not CameraWindows are ignored.
        /// </summary>
        private void Minimize(object obj)
        {
            if (obj==null || !(obj is CameraWindow))
                return;

            var cw = (CameraWindow)obj;

            Rectangle rect = cw.RestoreRect;
            if (rect != Rectangle.Empty)
            {
                cw.Location = rect.Location;
                cw.Height = rect.Height;
                cw.Width = rect.Width;
            }
            else
            {
                if (cw.Camera != null && !cw.Camera.LastFrameNull)
                {
                    cw.Width = cw.VideoWidth + 4;
                    cw.Height = cw.VideoHeight + 26;
                }
                else
                {
                    cw.Width = 324;
                    cw.Height = 266;
                }
            }
            cw.Invalidate();
        }

        /// <summary>
        /// Chooses one tile size for all cameras and lays them out with it. For each column count
        /// from 1 to the camera count it tries two 4:3 sizes, one fitted to the panel width and one
        /// to its height, and keeps the one whose total area leaves the smallest positive remainder
        /// of the panel area while the grid still fits. If no candidate qualifies, the 320 by 200
        /// default is used. Despite their names, h1 holds a width and w1 a height.
        /// </summary>
        public void LayoutOptimised()
        {
            double num = Cameras.Count;
            int w = 320; //standard size that works for 1080 displays
            int h = 200;
            int currsize = _pnlCameras.Width * _pnlCameras.Height;
            float ratio = (float)4 / (float)3;
            int bestvariance = currsize;
            for (int i = 1; i <= num; i++)
            {
                int cols = i;
                // rows is the camera count divided by cols, rounded up by adding just under 0.5
                // before rounding: 5 cameras in 2 columns give 2.5 + 0.4999… → 3, while 4 in 2
                // give 2.4999… → 2.
                int rows = (int)Math.Round((num / i) + 0.499999999, 0);

                // Width-fitted candidate: each column gets (panel width - 2) / cols and the height
                // is three quarters of that.
                int h1 = ((_pnlCameras.Width - 2) / cols);
                int w1 = StringUtil.StrToInt(Math.Round(h1 * (1 / ratio), 0), 0);
                int tryarea = (int)num * (h1 * w1);
                // allow this as a valid option
                if (currsize - tryarea <= bestvariance && currsize - tryarea > 0 && rows * w1 < _pnlCameras.Height)
                {
                    w = h1;
                    h = w1;
                    bestvariance = currsize - tryarea;
                }

                // Height-fitted candidate: each row gets (panel height - rows) / rows and the
                // width is four thirds of that. Example panel 1000 by 600 with 4 cameras and cols
                // 2: rows 2, height 299, width 399, area 4 * 399 * 299 = 477204 leaves 122796 of
                // 600000 and 2 * 399 < 1000, so it qualifies; the width-fitted 499 by 374 needs
                // 746504 and is rejected.
                w1 = (_pnlCameras.Height - rows) / rows;
                h1 = StringUtil.StrToInt(Math.Round(w1 * ratio, 0), 0);
                tryarea = (int)num * (h1 * w1);
                // allow this as a valid option
                if (currsize - tryarea <= bestvariance && currsize - tryarea > 0 && cols * h1 < _pnlCameras.Width)
                {
                    w = h1;
                    h = w1;
                    bestvariance = currsize - tryarea;
                }
            }

            // final adjust

            LayoutObjects(w, h);

        }

        /// <summary>
        /// Rebuilds the WebRTC signalling server. It reads the frame-rate cap and the per-camera
        /// viewer limit from settings, disposes any existing server, describes every camera as a
        /// CameraSource in CamList, and creates the server with the session id, that list and the
        /// live-view flag. The three handlers are attached after construction. A failure after the
        /// old server is disposed leaves webRTCServer null; failures are logged.
        /// </summary>
        void startWebRTCServer()
        {
            try
            {
                maxRTCFps = StringUtil.StrToInt(DictUtil.GetValueWithDefault("maxRTCFps", "5"), 0);

               // limitcount caps connected viewers per camera in CheckLimitSession and is reported
               // to refused viewers in OnCreateSession.
               limitcount = StringUtil.StrToInt(DictUtil.GetValueWithDefault("webRTClimit", "3"), 0);
                if (webRTCServer!=null)
                {
                    webRTCServer.Dispose();
                    webRTCServer = null;
                }
                long[] conID = new long[Cameras.Count];
                foreach (var objectsCamera in Cameras)
                {
                    // Each CameraSource copies name, id, detector image size, recorder frame rate
                    // and audio flag as they are now; UpdateCamList replaces entries later when
                    // size or audio change.
                    CameraSource cam = new CameraSource
                    {
                        name = objectsCamera.name, ID = objectsCamera.id
                        , width = objectsCamera.detector.imagewidthField
                        , height = objectsCamera.detector.imageheightField
                        , captureFps = (int)objectsCamera.recorder.framerate
                        , enableaudio = objectsCamera.recorder.isrecordaudio
                    };
                    CamList.Add(cam);
                }

                webRTCServer = new WebRTCServerSignalR(DriveHQSystem.Instance.SessionID, conID, CamList, Program.Conf.EnableLive,APIConfig.UserAgent);
                webRTCServer.OnCreateSession += OnCreateSession;
                webRTCServer.RegisterCameraIDs += RegisterCameraIDs;
                webRTCServer.Registed += Registed;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Handler for the server's registration result: sets registe on every camera whose id
        /// appears in cameraID; duplicate ids are harmless and ids matching no camera are ignored.
        /// </summary>
        private void Registed(bool isregiste, long[] cameraID)
        {
            foreach (var objectsCamera in Cameras)
            {
                foreach (var i in cameraID)
                {
                    if (i == objectsCamera.id)
                    {
                        objectsCamera.registe = isregiste;
                    }
                }
            }
        }

        /// <summary>
        /// When the server asks for registration, recomputes the connected camera ids and sends
        /// them; nothing is sent when no camera is connected and running, because conncamIDs is
        /// then null.
        /// </summary>
        public void RegisterCameraIDs(bool isregister)
        {
            if (isregister &&webRTCServer!=null)
            {
                updatecameraID();
                if (this.webRTCServer.conncamIDs != null)
                {
                    webRTCServer.AddNewCameraID(webRTCServer.conncamIDs);
                }
            }
        }

        /// <summary>
        /// Rebuilds webRTCServer.conncamIDs in two passes: the first counts cameras that are
        /// connected and not stopped, the second fills an array of that length in Cameras order.
        /// For example with A connected, B stopped and C connected the result is [A.id, C.id]; with
        /// none it is null. Nothing changes when Cameras or the server is null. Both passes use the
        /// same test, which keeps the index within the array.
        /// </summary>
        public void updatecameraID()
        {
            int i = 0;
            if (Cameras != null && webRTCServer!=null)
            {
                int coon =0;
                foreach (var objectsCamera in Cameras)
                {
                    if (objectsCamera.detector.isconnected && !objectsCamera.settings.IsStopCamera )
                    {
                        coon++;
                    }
                }

                if (coon>0)
                {
                    webRTCServer.conncamIDs = new long[coon];
                    foreach (var objectsCamera in Cameras)
                    {
                        if (objectsCamera.detector.isconnected && !objectsCamera.settings.IsStopCamera)
                        {
                            webRTCServer.conncamIDs[i] = objectsCamera.id;
                            i += 1;
                        }
                    }
                }
                else
                {
                    webRTCServer.conncamIDs = null;
                }
            }
        }

        /// <summary>
        /// Server callback for a viewer's offer. It returns early when a session with a WebRTC
        /// connection already exists for this viewer and camera, when live view is off, when the
        /// camera has reached its viewer limit, or when the camera is stopped; otherwise it stores
        /// the offer and adds a ViewerWindow tile along the bottom edge of the camera's window.
        /// Control changes are made inside mUISync.Execute.
        /// </summary>
        public void OnCreateSession(CameraSource cam, string remoteID, string s)
        {
            // Sessions are keyed by remoteID followed by the camera id as text, for example "abc"
            // and 12 give "abc12".
            if (webRTCServer.UserList.ContainsKey(remoteID + cam.ID) && webRTCServer.UserList[remoteID + cam.ID].WebRtc != null)
            {
                return;
            }
            if (!Program.Conf.EnableLive)
            {
                return;
            }

            if (CheckLimitSession(cam.ID))
            {
                // The refused viewer gets limitcount as both values, and CreateSessionError
                // records the refusal with the camera name.
                webRTCServer.SendLimitCommond(cam.ID, remoteID, limitcount,limitcount);

                CreateSessionError = string.Format("Camera {0} refused the new remote viewer connection, reached restriction ({1}/{1}).", cam.name, limitcount);

                return;
            }

            offermessgae = s;

            #region WebRTC to Viewer Control
            try
            {
                // Every control in the camera panel is cast to CameraWindow; any other control
                // type throws here and the exception is logged.
                foreach (Control control in _pnlCameras.Controls)
                {
                    CameraWindow cw = (CameraWindow)control;
                    if (cw.Camobject.id == cam.ID)
                    {
                        if (cw.Camobject.settings.IsStopCamera)
                        {
                            return;
                        }
                        ViewerWindow cameraRTCControl = new ViewerWindow(remoteID, cam);

                        // changeViewStatus(true) is called for cameras flagged isopenwebcam;
                        // RemoveCameraRTC calls it with false when the tile is removed.
                        if (cw.Camobject.settings.isopenwebcam)
                        {
                            if (cw.Camera != null) cw.Camera.changeViewStatus(true);
                        }

                        mUISync.Execute(delegate
                        {
                            // With existing viewers the new tile takes width cw.Width / 3 / (count
                            // + 1) and sits after the existing ones, then setViewerSize re-spaces
                            // all tiles of this camera. Example: a 960-wide window with 2 viewers
                            // gives 960 / 3 / 3 = 106 by 79, placed at X + 5 + 212.
                            if (Viewerlist.ContainsKey(cam.ID.ToString()) && Viewerlist[cam.ID.ToString()] > 0)
                            {
                                var count = Viewerlist[cameraRTCControl.ID.ToString()];
                                var width = cw.Width / 3 / (count + 1);
                                var height = (width * 3) / 4;
                                cameraRTCControl.Size = new Size(width, height);
                                cameraRTCControl.Location = new Point(cw.Location.X + 5 + (width * count), cw.Location.Y + cw.Height - height - 20);
                                this.setViewerSize(cw);
                            }
                            else
                            {
                                // The first tile is a third of the window wide with 4:3 height,
                                // e.g. 320 by 240 for a 960-wide window, placed 5 pixels in from
                                // the left and 20 above the bottom edge.
                                var width = cw.Width / 3;
                                var height = (width * 3) / 4;
                                cameraRTCControl.Size = new Size(width, height);

                                cameraRTCControl.Location = new Point(cw.Location.X + 5, cw.Location.Y + cw.Height - height - 20);
                            }
                            cameraRTCControl.BackColor = Color.Black;
                            // Tiles live in borderPanel1, not _pnlCameras, which is where
                            // setViewerSize, setViewerToNormal and RemovecameraAllViewer look for
                            // them.
                            this.borderPanel1.Controls.Add(cameraRTCControl);
                            this.SetViewEvent(cameraRTCControl);
                            cameraRTCControl.BringToFront();
                        });
                        break;
                    }



                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            #endregion
        }


        /// <summary>
        /// Returns true when the camera already has limitcount or more connected sessions in
        /// UserList, meaning a new viewer is refused; sessions not yet connected are not counted.
        /// With limitcount 3 and 3 connected sessions it returns true; with limitcount 0 every
        /// request is refused.
        /// </summary>
        public bool CheckLimitSession(long camID)
        {
            int countLimit = 0;
            //计算已连接数量
            foreach (var u in this.webRTCServer.UserList)
            {
                if (camID == u.Value.srcCameraID && u.Value.isConnected)
                {
                    countLimit++;
                }
            }

            if (countLimit >= limitcount)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// A separate fixed cap: counts every session for the camera, connected or not, comparing
        /// ids as text, and allows a new one only below 5. It does not use limitcount.
        /// </summary>
        public bool CheckAllowWebRTC(string CameraID)
        {
            int countLimit = 0;
            foreach (var u in this.webRTCServer.UserList)
            {
                if (u.Value.srcCameraID.ToString() == CameraID)
                {
                    countLimit++;
                }
            }

            if (countLimit >= 5)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mouse-down on a tile selects it and a click toggles its enlarged state.
        /// </summary>
        private void SetViewEvent(ViewerWindow viewer)
        {
            viewer.MouseDown += new MouseEventHandler(this.viewerMouseDown);
            viewer.Click += new EventHandler(this.viewerClick);
        }

        /// <summary>
        /// Re-spaces all visible tiles of one camera along its bottom edge. Each gets
        /// cameraWindow.Width / 3 / count, where count is the camera's Viewerlist entry, and the
        /// n-th matching tile is shifted right by n widths. Example: a 900-wide window with count 3
        /// gives 100 by 75 tiles at X + 5, X + 105 and X + 205. Callers are serialised on objLock;
        /// a missing Viewerlist key throws and is logged.
        /// </summary>
        public void setViewerSize(CameraWindow cameraWindow)
        {
            lock (objLock)
            {
                try
                {
                    int n = 0;
                    for (int i = 0; i < borderPanel1.Controls.Count; i++)
                    {
                        Control control = borderPanel1.Controls[i];
                        // GetType() equality matches ViewerWindow exactly, not subclasses.
                        if (control.GetType() == typeof(ViewerWindow))
                        {
                            ViewerWindow viewerWindow = (ViewerWindow)control;
                            if (viewerWindow.ID == cameraWindow.Camobject.id && viewerWindow.Visible)
                            {
                                int count = Viewerlist[viewerWindow.ID.ToString()];
                                if (count > 0)
                                {
                                    var width = cameraWindow.Width / 3 / (count);
                                    var height = (width * 3) / 4;
                                    var posiio = new Point(cameraWindow.Location.X + 5 + (width * n), cameraWindow.Location.Y + cameraWindow.Height - height - 20);
                                    n++;
                                    viewerWindow.ResetViewer(width, height, posiio);
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Toggles a tile's enlarged state. Turning one on first clears the flag on every tile, so
        /// at most one tile is enlarged, and the tile's camera window is told through isSmallShow.
        /// isclick drops a click that arrives while one is still being handled; nothing happens
        /// while Conf.Locked is set.
        /// </summary>
        private void viewerClick(object sender, EventArgs e)
        {
            if (Conf.Locked)
                return;

            if (isclick)
            {
                return;
            }

            isclick = true;

            ViewerWindow viewer = (ViewerWindow)sender;

            if (!viewer.isShowFullRemote)
            {
                setViewerToNormal(viewer);
                viewer.isShowFullRemote = true;
            }
            else
            {
                viewer.isShowFullRemote = false;
            }

            setcamerawindowToNormal(viewer, viewer.isShowFullRemote);

            LogUtil.LogInfo("Set viewer to main window. istrue= " + viewer.isShowFullRemote);
            isclick = false;
        }

        /// <summary>
        /// Sets isSmallShow on the first camera window whose id matches the tile's camera id and
        /// stops there.
        /// </summary>
        public void setcamerawindowToNormal(ViewerWindow viewer, bool smallshow)
        {
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow cameraWindow = (CameraWindow)c;
                if (cameraWindow.Camobject.id == viewer.ID )
                {
                    cameraWindow.isSmallShow = smallshow;
                    return;
                }
            }
        }

        public void setViewerToNormal(ViewerWindow viewer)
        {
            for (int y = 0; y < borderPanel1.Controls.Count; y++)
            {
                Control c = borderPanel1.Controls[y];
                if (c.GetType() == typeof(ViewerWindow))
                {
                    ((ViewerWindow)c).isShowFullRemote = false;
                }
            }
        }

        /// <summary>
        /// Ignored while Conf.Locked is set; otherwise hands the tile to SelectViewerUpdate.
        /// </summary>
        private void viewerMouseDown(object sender, MouseEventArgs e)
        {

            if (Conf.Locked)
                return;

            ViewerWindow viewer = (ViewerWindow)sender;
            SelectViewerUpdate(viewer);
        }

        /// <summary>
        /// Plays remote audio handed over as a raw pointer. The output device and buffer are
        /// rebuilt whenever none exists or sample rate, bit depth or channel count differ from the
        /// last format, and each call then copies its samples into the buffer. On any exception
        /// waveOut is cleared so the next call rebuilds everything.
        /// </summary>
        private unsafe void OnAudioRenderRemote(byte* audio_data, int bits_per_sample, int sample_rate, uint number_of_channels, uint number_of_frames)
        {
            try
            {
                // initialize new stream if configuration is changed from last error
                if (waveOut == null || waveFormat == null ||
                    waveFormat.SampleRate != sample_rate ||
                    waveFormat.BitsPerSample != bits_per_sample ||
                    waveFormat.Channels != number_of_channels)
                {
                    if (waveOut != null)
                    {
                        // stop and deallocate current device
                        waveOut.Stop();
                        waveOut.Dispose();
                    }

                    waveOut = new WaveOutEvent();

                    waveFormat = new WaveFormat(sample_rate, bits_per_sample, (int)number_of_channels);

                    // Up to one second is buffered; when full, new samples are dropped instead of
                    // throwing, and ReadFully false lets reads return only what is buffered rather
                    // than padding with silence.
                    waveProvider = new BufferedWaveProvider(waveFormat);
                    waveProvider.BufferDuration = TimeSpan.FromMilliseconds(1000);
                    waveProvider.DiscardOnBufferOverflow = true;
                    waveProvider.ReadFully = false;

                    waveOut.Init(waveProvider);
                    waveOut.Play();
                }

                // Bytes = channels * frames * bits per sample / 8; for example 2 channels and 480
                // frames at 16 bits give 1920 bytes.
                int byteCount = (int)(number_of_channels * number_of_frames) * bits_per_sample / 8;
                {
                    // Samples are copied into a managed array because AddSamples takes a byte
                    // array; audio_data has to point to at least byteCount readable bytes.
                    byte[] rent_buffer = new byte[byteCount];

                    // copy audio sample to managed buffer
                    Marshal.Copy(new IntPtr(audio_data), rent_buffer, 0, byteCount);

                    // append samples to output buffer
                    waveProvider.AddSamples(rent_buffer, 0, rent_buffer.Length);
                }
            }
            catch (Exception ex)
            {
                waveOut = null;
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Requests cancellation of the session behind every tile of this camera. Tiles and
        /// Viewerlist counts are not changed here.
        /// </summary>
        public void RemovecameraAllViewer(CameraWindow cameraWindow)
        {
            for (int y = 0; y < borderPanel1.Controls.Count; y++)
            {
                Control c = borderPanel1.Controls[y];
                if (c.GetType() == typeof(ViewerWindow))
                {
                    if (((ViewerWindow) c).ID == cameraWindow.Camobject.id )
                    {
                        if (webRTCServer.UserList.ContainsKey(((ViewerWindow) c).sessionID))
                        {
                            webRTCServer.UserList[((ViewerWindow) c).sessionID].Cancel.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tears down one viewer: removes its session from UserList and cancels it if not already
        /// cancelled, lowers the camera's Viewerlist count for a visible tile, then inside
        /// mUISync.Execute removes the tile, resets the webcam view status, clears isSmallShow if
        /// this tile was enlarged, re-spaces the remaining tiles and calls GetMemory.
        /// </summary>
        public void RemoveCameraRTC(ViewerWindow viewer)
        {
            try
            {
                WebRtcSession outWebRtcSession;
                webRTCServer.UserList.TryRemove(viewer.sessionID, out outWebRtcSession);
                if (!outWebRtcSession.Cancel.IsCancellationRequested)
                    outWebRtcSession.Cancel.Cancel();
                // The count is lowered only for a visible tile whose count is above 0, so it does
                // not go negative.
                if (Viewerlist.ContainsKey(viewer.ID.ToString()) && Viewerlist[viewer.ID.ToString()] > 0&&viewer.Visible)
                {
                    Viewerlist[viewer.ID.ToString()]--;
                }

                var camid = viewer.ID;
                mUISync.Execute(delegate
                {
                    RemoveViewerEvents(viewer);
                    this.borderPanel1.Controls.Remove(viewer);
                    foreach (Control control in _pnlCameras.Controls)
                    {
                        CameraWindow cw = (CameraWindow)control;
                        if (cw.Camobject.id == camid)
                        {
                            if (cw.Camobject.settings.isopenwebcam)
                            {
                                if (cw.Camera != null) cw.Camera.changeViewStatus(false);
                            }

                            if (viewer.isShowFullRemote)
                            {
                                cw.isSmallShow = false;
                            }
                            setViewerSize(cw);
                            break;
                        }
                    }
                    GetMemory();
                });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Refreshes camera ids from the cloud list and registers one camera with the server. The
        /// callback runs when APIGetCameraList completes; on success it copies the cloud ObjID of
        /// each item whose name equals a camera's name, or that name with one trailing space, onto
        /// both the panel windows and Cameras. The camera named like oc then gets a CameraSource in
        /// CamList, conncamIDs is rebuilt, and its id is sent to the server when live view is on.
        /// SaveObjects(false) runs after a successful list.
        /// </summary>
        public void AddNewCameraID(objectsCamera oc)
        {
            APIUtil.Instance.APIGetCameraList("/", delegate (FuncResult<List<ObjItem>> _retCloudCameras)
            {
                try
                {
                    // cloudCameras is assigned before Result is checked, so a failed call still
                    // replaces it.
                    cloudCameras = _retCloudCameras.ObjValue;
                if (_retCloudCameras.Result)
                {
                    foreach (Control control in _pnlCameras.Controls)
                    {
                        CameraWindow cw = (CameraWindow)control;
                        for (int n1 = 0; n1 < cloudCameras.Count; n1++)
                        {
                            if (cw.Camobject.name == cloudCameras[n1].ObjName || cw.Camobject.name + " " == cloudCameras[n1].ObjName)
                            {
                                // When several cloud items match one name, the last matching
                                // item's id is kept.
                                cw.Camobject.id = (int)cloudCameras[n1].ObjID;
                            }
                        }
                    }

                    foreach (var objectsCamera in Cameras)
                    {
                        for (int n1 = 0; n1 < cloudCameras.Count; n1++)
                        {
                            if (objectsCamera.name == cloudCameras[n1].ObjName || objectsCamera.name + " " == cloudCameras[n1].ObjName)
                            {
                                objectsCamera.id = (int)cloudCameras[n1].ObjID;
                            }
                        }

                        if (objectsCamera.name == oc.name)
                        {
                            CameraSource cam = new CameraSource
                            {
                                name = objectsCamera.name
                                ,
                                ID = objectsCamera.id
                                ,
                                width = objectsCamera.detector.imagewidthField
                                ,
                                height = objectsCamera.detector.imageheightField
                                ,
                                captureFps = (int)objectsCamera.recorder.framerate
                                ,
                                enableaudio = objectsCamera.recorder.isrecordaudio
                            };
                            CamList.Add(cam);
                            updatecameraID();
                            long[] conID = { objectsCamera.id };
                            if (Program.Conf.EnableLive)
                            {
                                if (webRTCServer != null)
                                {
                                    webRTCServer.AddNewCameraID(conID);
                                }
                            }
                        }
                    }
                    SaveObjects(false);
                }
                }catch(Exception ex)
            {
                    LogUtil.LogError(ex);
                }
            });
        }

        /// <summary>
        /// Detaches viewerClick from the tile.
        /// </summary>
        private void RemoveViewerEvents(ViewerWindow viewer)
        {
            viewer.Click -= new EventHandler(viewerClick);
            viewer = null;
        }

        /// <summary>
        /// Refreshes CamList for cameras whose detector image size or audio flag changed. Names
        /// match exactly or with one trailing space on the CamList side. A changed entry is
        /// replaced by a new CameraSource that also carries the current id and frame rate; a
        /// frame-rate change alone does not trigger a replacement.
        /// </summary>
        public void UpdateCamList()
        {
            foreach (var objectsCamera in Cameras)
            {
                for (int i = 0; i < CamList.Count; i++)
                {
                    if (objectsCamera.name == CamList[i].name || objectsCamera.name + " " == CamList[i].name)
                    {
                        if (objectsCamera.detector.imagewidthField != CamList[i].width || objectsCamera.detector.imageheightField != CamList[i].height || objectsCamera.recorder.isrecordaudio!=CamList[i].enableaudio)
                        {
                            CameraSource cam = new CameraSource
                            {
                                name = objectsCamera.name
                                , ID = objectsCamera.id
                                , width = objectsCamera.detector.imagewidthField
                                , height = objectsCamera.detector.imageheightField
                                , captureFps = (int)objectsCamera.recorder.framerate
                                , enableaudio = objectsCamera.recorder.isrecordaudio
                            };
                            CamList[i] = cam;
                        }
                    }
                }
            }
        }
    }

}
