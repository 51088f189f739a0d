  /*
   * Handles user interaction on the main camera window: logging off, the right-click layout menu,
   * keyboard and button paging through camera windows, entering and leaving full screen, the
   * screen-capture helper process, the storage warning, and the upgrade and renew links. The
   * paging keys and the Next/Pre buttons only move Pagebox.SelectedIndex.
   * PageboxSelectedIndexChanged then sets the buttons and shows, moves or hides entries of
   * camList. Full-screen changes share the fields fullclick, pagenumber and isscreenfull: each
   * caller sets fullclick, calls Fullscreen_Click, resets fullclick to 0 and usually re-applies
   * setViewerSize to every camera window. Screen-capture windows are kept in step with a separate
   * Screencontrol process through text messages of the form source/state.
   */
  using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.APILibrary;
using System.IO;
using TALRORO.Common.Util;
using SecCamSystem.Controls;
using ONVIFCameraControl;
using TALRORO.Common.Exceptions;
using TALRORO.Common.Data;
using TALRORO.WindowsPhoneDataEntities.MOD;

using SecCamSystem.Forms;
using SecCamSystem.AppCode;

using SecCamSystem.Config;

using SecCamSystem.AppCode.YouTube;
using SecCamSystem.Resources;
using System.Threading;
using System.ServiceProcess;
using TALRORO.VSS.WebRTC;
using SecCamSystem.ViewModels.StaticViewModels;

namespace SecCamSystem
{
    public partial class MainForm : FormBase
    {
        /// <summary>
        /// Sets the logoff flag, stops the two helper processes by name, shows a message, exits and
        /// restarts the application. Any exception is only logged, so a failure part-way through
        /// skips the steps after it.
        /// </summary>
        public void Logoff()
        {
            try
            {
                LogUtil.LogInfo("Logging off the app.");
                // The flag is set first, so it is already true while the processes are killed,
                // Exit runs and the restart begins.
                Program.Conf.islogoff = true;
                ProcessUtil.KillProcess("VSSMonitor");
                ProcessUtil.KillProcess("Screencontrol");
                ShowMessage(AppResource.LoggingOff);
                Exit();
                Program.ReStartApplication(false);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void headerInfo1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Prepares the layout context menu. Layout tags and Click handlers are attached only once,
        /// guarded by a marker string in the menu's Tag. The selected-layout image, the enabled
        /// states and the Lock and Full Screen texts are refreshed on every call.
        /// </summary>
        private void InitContextMenu()
        {
            // Without this marker, each call would add another handler to every item, and one
            // click would run its action several times. A null Tag is treated as an empty string.
            if ((contextLayOut.Tag ?? "").ToString() != "initialized")
            {
                // These items carry an EnumLayout in Tag. The loop below reads it to mark the
                // current layout, and toolStripMenuItem1_Click reads it to choose a layout.
                mi160x120.Tag = EnumLayout.V_160x120;
                mi320x240.Tag = EnumLayout.V_320x240;
                mi640x480.Tag = EnumLayout.V_640x480;
                miNative.Tag = EnumLayout.V_NativeResolution;
                miOptimised.Tag = EnumLayout.QualityOptimised;

                // The grid items share toolStripMenuItem1_Click. That handler acts only if an
                // item's Tag is an EnumLayout or a comma-separated string.
                mi1_1.Click += new EventHandler(toolStripMenuItem1_Click);
                mi2_2.Click += new EventHandler(toolStripMenuItem1_Click);
                mi3_3.Click += new EventHandler(toolStripMenuItem1_Click);
                mi4_4.Click += new EventHandler(toolStripMenuItem1_Click);

                miLock.Click += new EventHandler((obj, argc) =>
                {
                    // Passes the opposite of the current lock state, so the item toggles the lock.
                    // No cancel arguments are supplied.
                    header1_LockStateChanged(!isLockedScreen, null);
                });

                miAddCamera.Click += new EventHandler((obj, argc) =>
                {
                    CheckAndAddCamera();
                });

                miViewer.Click += new EventHandler((obj, argc) =>
                {
                    header1_ViewClick(null, null);

                });

                miSettings.Click += new EventHandler((obj, argc) =>
                {
                    showControllerSettings(0);
                });

                miLogOff.Click += new EventHandler((obj, argc) =>
                {
                    header1_LogoffClick(null, null);
                });

                // Toggles full screen. From the normal state it enters full screen with fullclick
                // 1 and restores the saved page index afterwards. In a one-by-one layout showing a
                // screen-capture window, it also sets isscreenfull and records the time.
                miScreen.Click += new EventHandler((obj, argc) =>
                {
                    if (isNormalState)
                    {
                        fullclick = 1;
                        pagenumber = Pagebox.SelectedIndex;
                        Fullscreen_Click(null, null);
                        if (Conf.LayoutMode_rows == 1)
                        {
                            if (CurrentMainForm.SelectedCameraWindow.winstype == EnumVideoSourceType.ScreenCapture)
                            {
                                isscreenfull = true;
                                screenfulltime = DateTime.Now;
                            }
                        }
                        Pagebox.SelectedIndex = pagenumber;
                        fullclick = 0;
                    }
                    else
                    {
                        // Outside the normal state, a window at least as tall as the primary
                        // screen counts as true full screen. That case leaves with fullclick 2
                        // after rebuilding the grid. Any other height goes through the fullclick 1
                        // path used for entering and restores the page.
                        if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
                        {
                            fullclick = 2;
                            pagenumber = Pagebox.SelectedIndex;
                            // Both counts come from LayoutMode_rows, so the grid is always square;
                            // for example, 3 gives a 3 by 3 grid.
                            UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
                            Fullscreen_Click(null, null);
                            fullclick = 0;
                        }
                        else
                        {
                            fullclick = 1;
                            pagenumber = Pagebox.SelectedIndex;
                            Fullscreen_Click(null, null);
                            Pagebox.SelectedIndex = pagenumber;
                            fullclick = 0;

                        }
                        isscreenfull = false;
                    }
                    // After either path every panel control is resized through setViewerSize.
                    // Controls that are not a CameraWindow reach it as null.
                    foreach (Control cam in _pnlCameras.Controls)
                    {

                        CameraWindow camera = cam as CameraWindow;
                        setViewerSize(camera);
                    }

                });

                // Set only after every handler above has been attached.
                contextLayOut.Tag = "initialized";
            }

            // LayoutMode is stored as an int and cast back to EnumLayout. Items whose Tag equals
            // it get the selected image. Other tagged items get no image, and items without a Tag
            // keep theirs.
            EnumLayout currentLayout = (EnumLayout)Conf.LayoutMode;
            // Set the selected layout icon
            foreach (ToolStripItem layoutItem in contextLayOut.Items)
            {
                if (layoutItem.Tag != null)
                {
                    if (layoutItem.Tag is EnumLayout && ((EnumLayout)layoutItem.Tag) == currentLayout)
                        layoutItem.Image = Properties.Resources.layoutselected;
                    else
                        layoutItem.Image = null;
                }
            }

            // While locked, Add Camera, Viewer, Settings, Log Off and the screen item are
            // disabled, and the Lock item offers Unlock.
            if (isLockedScreen)
            {
                miAddCamera.Enabled = false;
                miViewer.Enabled = false;
                miSettings.Enabled = false;
                miLogOff.Enabled = false;
                miLock.Text = "Unlock";
                miScreen.Text = "Quit Full Screen";
                miScreen.Enabled = false;

            }
            else
            {
                miAddCamera.Enabled = true;
                miViewer.Enabled = true;
                miSettings.Enabled = true;
                miLogOff.Enabled = true;
                miScreen.Enabled = true;
                miLock.Text = "Lock";
                // The screen item's text matches the branch the miScreen handler will take. Normal
                // state, or a non-normal window shorter than the primary screen, offers Full
                // Screen. A full-height window offers Quit Full Screen.
                if (isNormalState)
                {
                    miScreen.Text = "Full Screen";
                }
                else
                {

                    if (this.Height < Screen.PrimaryScreen.Bounds.Height)
                    {
                        miScreen.Text = "Full Screen";
                    }
                    else
                    {
                        miScreen.Text = "Quit Full Screen";
                    }
                }
            }
        }

        /// <summary>
        /// Gives the camera panel focus. If the configuration says the screen is locked, it
        /// requests an unlock through header1_LockStateChanged with a new CancelEventArgs.
        /// </summary>
        private void _pnlCameras_Click(object sender, EventArgs e)
        {
            _pnlCameras.Focus();
            if (Conf.Locked)
            {
                MainForm form = this;
                CancelEventArgs ex = new CancelEventArgs();
                form.header1_LockStateChanged(false, ex);
            }
            
        }

        /// <summary>
        /// Applies a layout from a menu item's Tag. QualityOptimised becomes a custom 0 by 0
        /// layout, and other EnumLayout values do nothing here. A string is split on commas into
        /// rows and columns. After a change, the viewer radio buttons are synced.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item.Tag != null)
            {
                if (item.Tag is EnumLayout)
                {
                    EnumLayout layout = (EnumLayout)item.Tag;
                    if (layout == EnumLayout.QualityOptimised)
                    {
                        UpdateCustCameraLayout(0, 0);
                        SyncRadioBtnViewer();
                    }
                }
                else if (item.Tag is string)
                {
                    // For a Tag of "2,3", StrToIntArray returns {2, 3}, which leads to
                    // UpdateCustCameraLayout(2, 3).
                    int[] m_rows = StringUtil.StrToIntArray(item.Tag?.ToString() ?? "", ',');
                    if (m_rows != null && m_rows.Length != 0)
                    {
                        UpdateCustCameraLayout(m_rows[0], m_rows[1]);
                        SyncRadioBtnViewer();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the restore position only while the window is narrower than the primary screen
        /// and shorter than the work area, and at least its minimum size. Positions taken while
        /// full screen or below the minimum size never overwrite normLocation.
        /// </summary>
        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            if (this.Width < Screen.PrimaryScreen.Bounds.Width && this.Height < SystemInformation.WorkingArea.Height)
            {
                if (this.Width >= this.MinimumSize.Width && this.Height >= this.MinimumSize.Height)
                {
                    normLocation = base.Location;
                }
            }
        }

        private void _pnlCameras_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Brings a minimized window back to normal and shows it before exiting through
        /// BaseExitAPP.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Show();
            BaseExitAPP();
        }
        private void MainForm_Activated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rescales camera windows after the panel resizes. It acts only in the V_Smart layout and
        /// does nothing while ismin is set. Each window gets one grid cell and its position is
        /// scaled by the ratios. The new bounds are copied into Camobject, each window is adjusted,
        /// and the layout is saved.
        /// </summary>
        private void _pnlCameras_CustSizeChanged(float wRatio, float hRatio)
        {
            if (ismin)
            {
                return;
            }
            else
            {
                if (Conf.LayoutMode == (int)EnumLayout.V_Smart)
                {
                    // Width is divided by RowNum and height by ColumnNum. For example, a 1200 by
                    // 900 panel with both counts at 3 gives 400 by 300 cells. Each window then
                    // becomes 399 by 299, leaving a one-pixel gap.
                    int cw = _pnlCameras.Width / _pnlCameras.RowNum;
                    int ch = _pnlCameras.Height / _pnlCameras.ColumnNum;
                    foreach (object ap in _pnlCameras.Controls)
                    {
                        CameraWindow cam = ap as CameraWindow;
                        cam.Width = cw - 1;
                        cam.Height = ch - 1;

                        // The new position is the old one plus the old one times the ratio. For
                        // example, Top 100 with hRatio 0.5 becomes 150. StrToInt converts the
                        // float and falls back to 0.
                        cam.Top = StringUtil.StrToInt(cam.Top + cam.Top * hRatio, 0);
                        cam.Left = StringUtil.StrToInt(cam.Left + cam.Left * wRatio, 0);
                        // The bounds are copied to Camobject before adjustPosition runs.
                        cam.Camobject.width = cam.Width;
                        cam.Camobject.height = cam.Height;
                        cam.Camobject.x = cam.Left;
                        cam.Camobject.y = cam.Top;


                        adjustPosition(cam);
                    }
                    // Saved once, after every window has been moved.
                    SaveCamObjs();
                }
            }
        }

        private void borderPanel1_SizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keys are ignored while the screen is locked. Escape leaves true full screen with the
        /// same fullclick 2 sequence as outfullscreen_Click. Down, PageDown and Right go one page
        /// forward; Up, PageUp and Left go one page back. Each paging key repeats the same guards
        /// and then changes only Pagebox.SelectedIndex.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (isLockedScreen)
            {
                return;
            }
            // Escape acts only outside the normal state and when the window covers the primary
            // screen height. It hides the floating quit button first, rebuilds the square grid and
            // restores every viewer size.
            if ((e.KeyCode == Keys.Escape) && (isNormalState == false))
            {

                if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                {
                    outfullscreen.Visible = false;
                    outfullscreen.Enabled = false;
                    fullclick = 2;
                    UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
                    Fullscreen_Click(null, null);
                    isscreenfull = false;
                    fullclick = 0;

                    foreach (Control cam in _pnlCameras.Controls)
                    {

                        CameraWindow camera = cam as CameraWindow;
                        setViewerSize(camera);
                    }
                }


            }


            // Paging is blocked at full screen height, on an empty panel, with no grid size, or
            // when every camera fits on one page. For example, with LayoutMode_rows 2 a page holds
            // 4 cameras, so 4 or fewer cameras never page.
            if ((e.KeyCode == Keys.Down))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }

                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                // PageboxSelectedIndexChanged disables Nextcamera on the last page, so this check
                // keeps the index from moving past the end.
                if (Nextcamera.Enabled == false)
                {
                    return;
                }
                // Moving forward always leaves a page behind, so Pre is enabled before the index
                // change runs PageboxSelectedIndexChanged.
                Precamera.Enabled = true;
                Precamera.Image = Properties.Resources.PreOver;

                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;


            }
            // Mirrors the forward case. Precamera is disabled on page 0, so this path never sets
            // the index below zero.
            if ((e.KeyCode == Keys.Up))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }
                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                if (Precamera.Enabled == false)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = Properties.Resources.NextOver;

                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }

            // PageUp uses the same guards and step as Up.
            if ((e.KeyCode == Keys.PageUp))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }
                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                if (Precamera.Enabled == false)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = Properties.Resources.NextOver;

                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }
            // PageDown uses the same guards and step as Down.
            if ((e.KeyCode == Keys.PageDown))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }
                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                if (Nextcamera.Enabled == false)
                {
                    return;
                }
                Precamera.Enabled = true;
                Precamera.Image = Properties.Resources.PreOver;

                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
            }
            // Right uses the same guards and step as Down.
            if ((e.KeyCode == Keys.Right))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }
                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                if (Nextcamera.Enabled == false)
                {
                    return;
                }
                Precamera.Enabled = true;
                Precamera.Image = Properties.Resources.PreOver;

                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
            }
            // Left uses the same guards and step as Up.
            if ((e.KeyCode == Keys.Left))
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (isNormalState == false)
                {
                    if (this.Height >= System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                }
                if (_pnlCameras.Controls.Count == 0)
                {
                    return;
                }
                if (Conf.LayoutMode_rows == 0)
                {
                    return;
                }
                if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
                {
                    return;
                }

                if (Precamera.Enabled == false)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = Properties.Resources.NextOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }
        }



        /// <summary>
        /// Step 0 shows the panels and tableLayoutPanel1 again and takes every camera out of
        /// full-screen mode. Any other step hides them, sizes the window over the screen and then
        /// switches the cameras into full-screen mode.
        /// </summary>
        protected override void OnFullscreen(int step)
        {
            if (step == 0)
            {
                hidePanels(false);
                tableLayoutPanel1.Visible = true;
                CameraEnterFullscreenMode(false);

            }
            else
            {
                hidePanels(true);
                tableLayoutPanel1.Visible = false;
                this.fullScreenWindow();
                CameraEnterFullscreenMode(true);
            }
        }


        /// <summary>
        /// Enlarges the form so that the camera panel alone covers the screen it is on. The size is
        /// the screen size plus the space the form uses outside the panel. The location is the
        /// panel's offset negated. For example, a panel at Left 10, Top 40 in a form 40 wider and
        /// 60 taller than it, on a 1920 by 1080 screen, gives a 1960 by 1140 window at (-10, -40).
        /// </summary>
        protected override void fullScreenWindow()
        {
            Screen mainScreen = Screen.FromControl(_pnlCameras);
            int SpaceWidth = this.Width - _pnlCameras.Width;
            int SpaceHeight = this.Height - _pnlCameras.Height;
            WindowNativeAPI.SetWinFullScreen(this.Handle, _pnlCameras.Top * -1, _pnlCameras.Left * -1, mainScreen.Bounds.Width + SpaceWidth, mainScreen.Bounds.Height + SpaceHeight);
            this.Location = new Point(_pnlCameras.Left * -1, _pnlCameras.Top * -1);
        }


        /// <summary>
        /// Uses the same guards as the forward keys, without the full-height check. The button
        /// itself is disabled on the last page by PageboxSelectedIndexChanged.
        /// </summary>
        private void Nextcamera_Click(object sender, EventArgs e)
        {
            if (isLockedScreen)
            {
                return;
            }
            if (_pnlCameras.Controls.Count == 0)
            {
                return;
            }
            if (Conf.LayoutMode_rows == 0)
            {
                return;
            }
            if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
            {
                return;
            }

            Precamera.Enabled = true;
            Precamera.Image = Properties.Resources.PreOver;
            Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;

        }

        /// <summary>
        /// The page buttons show a hand cursor while hovered, and MouseLeave restores the default.
        /// </summary>
        private void Nextcamera_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void Nextcamera_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void Precamera_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void Precamera_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Steps back one page after the same guards as Nextcamera_Click.
        /// </summary>
        private void Precamera_Click(object sender, EventArgs e)
        {
            if (isLockedScreen)
            {
                return;
            }
            if (_pnlCameras.Controls.Count == 0)
            {
                return;
            }
            if (Conf.LayoutMode_rows == 0)
            {
                return;
            }
            if (camList.Count <= (Conf.LayoutMode_rows * Conf.LayoutMode_rows))
            {
                return;
            }

            Nextcamera.Enabled = true;
            Nextcamera.Image = Properties.Resources.NextOver;
            Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;

        }


        /// <summary>
        /// Shows the page selected in Pagebox. It sets the Next and Pre buttons for the first, a
        /// middle or the last page. Page 0 is laid out as a grid. Then each index of the selected
        /// page is walked, and each window is moved to the matching slot on page 0 and shown.
        /// </summary>
        private void PageboxSelectedIndexChanged(object sender, EventArgs e)
        {

            // This local pagenumber hides the field of the same name used by the full-screen
            // handlers. Page size comes from the configured rows, while pagenumber2 uses the
            // panel's RowNum.
            int pagenumber = Conf.LayoutMode_rows * Conf.LayoutMode_rows;
            int pagenumber2 = _pnlCameras.RowNum * _pnlCameras.RowNum;
            int pageindex = Pagebox.SelectedIndex;
            // Pages are the control count divided by page size, rounded up. For example, 10
            // controls with RowNum 3 give 10/9, which rounds up to 2 pages.
            Double pages = Math.Ceiling(Convert.ToDouble(_pnlCameras.Controls.Count) / Convert.ToDouble(pagenumber2));
            // On page 0 with at most one page, both buttons are disabled. With more pages only
            // Next is enabled.
            if (pageindex == 0)
            {
                if (pages <= 1)
                {
                    Nextcamera.Enabled = false;
                    Nextcamera.Image = Properties.Resources.Next;
                    Precamera.Enabled = false;
                    Precamera.Image = Properties.Resources.Pre;

                }
                else
                {
                    Nextcamera.Enabled = true;
                    Nextcamera.Image = Properties.Resources.NextOver;
                    Precamera.Enabled = false;
                    Precamera.Image = Properties.Resources.Pre;
                }
                // Page 0 is placed row by row. With RowNum 3, index 4 is row 1, column 1, so it
                // goes to one window width right and one height down. Windows past the first page
                // are hidden.
                for (int i = 0; i < _pnlCameras.Controls.Count; i++)
                {
                    if (i < pagenumber2)
                    {
                        camList[i].Show();
                        camList[i].BringToFront();
                        int row = i / _pnlCameras.RowNum;
                        int column = i % _pnlCameras.RowNum;
                        ((Control)camList[i]).Location = new Point(camList[i].Width * column, camList[i].Height * row);

                    }
                    else
                    {
                        camList[i].Hide();
                    }
                }

            }
            else if ((pageindex > 0) && (pageindex < (pages - 1)))
            {
                // A middle page has both directions. With 3 pages, index 1 is the middle page and
                // index 2 falls to the last-page branch.
                Nextcamera.Enabled = true;
                Nextcamera.Image = Properties.Resources.NextOver;
                Precamera.Enabled = true;
                Precamera.Image = Properties.Resources.PreOver;
            }
            else
            {
                // The last page, or any index from pages - 1 upward, keeps only Pre enabled.
                Nextcamera.Enabled = false;
                Nextcamera.Image = Properties.Resources.Next;
                Precamera.Enabled = true;
                Precamera.Image = Properties.Resources.PreOver;
            }
            // Walks the indexes of the selected page; for example, page size 4 and index 2 give
            // indexes 8 to 11. For each index, k runs over the slots of page 0.
            for (int i = (pagenumber * pageindex); i < pagenumber * (pageindex + 1); i++)
            {
                for (int k = 0; k < pagenumber; k++)
                {
                    // Once the index passes the last control, every window on earlier pages is
                    // hidden and the method returns. A short final page ends here.
                    if (i >= _pnlCameras.Controls.Count)
                    {
                        for (int p = 0; p < pagenumber * pageindex; p++)
                        {
                            camList[p].Hide();
                        }
                        return;
                    }
                    else if (pagenumber == 1 || i == pagenumber * pageindex)
                    {
                        ((Control)camList[i]).Location = new Point(camList[0].ClientRectangle.X, camList[0].ClientRectangle.Y);
                        // camList[0]'s ClientRectangle always has X and Y of 0, so this window has
                        // been moved to the panel origin. It is shown and becomes the selected
                        // camera.
                        camList[i].Show();
                        CurrentMainForm.SelectedCameraWindow = camList[i];
                        CurrentMainForm.SelectedCameraWindow.BringToFront();

                    }

                    else if ((i - k) % pagenumber == 0)
                    {
                        ((Control)camList[i]).Location = new Point(camList[k].Location.X, camList[k].Location.Y);
                        // (i - k) % pagenumber is 0 only for the slot k matching i. For example,
                        // with page size 4 and i 9, k is 1, so window 9 takes window 1's location
                        // and is shown on top.
                        camList[i].Show();
                        camList[i].BringToFront();
                        camList[i - k].Hide();
                    }
                }
            }
        }
        private void MainformMouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Unless the configuration says locked, a left click at full screen height toggles the
        /// floating quit button. The button is 30 pixels square, placed at half the primary screen
        /// width minus 15 so it is centred, at vertical offset FTPInterver.
        /// </summary>
        private void MainformMouseUp(object sender, MouseEventArgs e)
        {
            if ((Conf.Locked))
            {
                return;
            }
            if ((e.Button == MouseButtons.Left) && (this.isNormalState == false))
            {
                if (this.Height < System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height)
                {
                    return;
                }
                if (outfullscreen.Visible == false)
                {
                    outfullscreen.Visible = true;
                    outfullscreen.Enabled = true;
                    outfullscreen.Location = new Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - 15, FTPInterver);
                    outfullscreen.Size = new Size(30, 30);

                    outfullscreen.BringToFront();
                }
                else
                {
                    outfullscreen.Visible = false;
                    outfullscreen.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Leaves full screen. It hides the quit button, rebuilds the square grid, calls
        /// Fullscreen_Click with fullclick 2 and refreshes every viewer size. In a one-camera
        /// layout whose selected window is a screen capture, it also sets isscreenfull and records
        /// the time.
        /// </summary>
        private void outfullscreen_Click(object sender, EventArgs e)
        {
            if ((Conf.Locked))
            {
                return;
            }
            outfullscreen.Visible = false;
            fullclick = 2;
            UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
            Fullscreen_Click(null, null);
            if (Conf.LayoutMode_rows == 1)
            {
                if (CurrentMainForm.SelectedCameraWindow.winstype == EnumVideoSourceType.ScreenCapture)
                {
                    isscreenfull = true;
                    screenfulltime = DateTime.Now;
                }
            }
            fullclick = 0;

            foreach (Control cam in _pnlCameras.Controls)
            {
                CameraWindow camera = cam as CameraWindow;
                setViewerSize(camera);
            }

        }

        /// <summary>
        /// Shows the text as a one-second tooltip at the button's location and also registers it as
        /// the button's normal tooltip.
        /// </summary>
        private void outfullscreen_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            string message = "Quit Full Screen";
            toolTip1.Show(message, outfullscreen, outfullscreen.Location.X, outfullscreen.Location.Y, 1000);
            toolTip1.SetToolTip(outfullscreen, message);

        }

        /// <summary>
        /// Passes the mode to each CameraWindow in the panel; other controls are skipped.
        /// </summary>
        private void CameraEnterFullscreenMode(bool fullMode)
        {
            foreach (Control ctrl in _pnlCameras.Controls)
            {
                CameraWindow camera = ctrl as CameraWindow;
                if (camera != null)
                {
                    if (fullMode)
                    {
                        camera.FullScreenMode();
                    }
                    else
                    {
                        camera.ExitFullScreenMode();
                    }
                }
            }

        }




        /// <summary>
        /// Recomputes both flags from false. containscreen becomes true if any screen source is not
        /// stopped. containothers becomes true if any window is not a screen source, whatever its
        /// stop state.
        /// </summary>
        private void checkcontainscreen()
        {
            containscreen = false;
            containothers = false;
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow window = c as CameraWindow;
                if (window.Camobject.screen)
                {
                    if (window.Camobject.settings.IsStopCamera == false)
                    {
                        containscreen = true;

                    }
                }
                else
                {
                    containothers = true;
                }
            }
        }


        /// <summary>
        /// Starts the Screencontrol process only when unlocked and a running screen source exists.
        /// It then blocks the calling thread for one second.
        /// </summary>
        public void showscreentool()
        {

            if ((Conf.Locked))
            {

                return;
            }
            checkcontainscreen();
            if (containscreen == false)
            {
                return;
            }

            ProcessUtil.StartProcessFromStartupPath("Screencontrol");

            System.Threading.Thread.Sleep(1000);
        }
        /// <summary>
        /// Sends one message per screen-capture window to the target named "Screen control". The
        /// message is videosourcestring, a slash, and the running state, which is the opposite of
        /// IsStopCamera; a running source "A" sends "A/True".
        /// </summary>
        public void sendcamerastatus()
        {
            string sendto = "Screen control";
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow window = c as CameraWindow;
                if (window.Camobject.screen)
                {
                    string message = window.Camobject.settings.videosourcestring + "/" + (!window.Camobject.settings.IsStopCamera).ToString();
                    Win32APIUtil.SendMessage(sendto, message, 0);
                }
            }
        }
        /// <summary>
        /// Stops the helper process by name.
        /// </summary>
        public void quitscreentool()
        {
            ProcessUtil.KillProcess("Screencontrol");
        }
        /// <summary>
        /// Handles a message from the helper, using only the text before the first slash. For every
        /// window with that source string, it flips IsStopCamera: a stopped window has its timer
        /// started, and a running one is disabled. The reply carries the old stop flag, which
        /// equals the new running state. A stopped source "A" therefore replies "A/True", the same
        /// form sendcamerastatus uses.
        /// </summary>
        public void Changescreenstatus(string message)
        {
            string[] strs = message.Split('/');
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow window = c as CameraWindow;
                if (window.Camobject.settings.videosourcestring == strs[0])
                {
                    bool flag = window.Camobject.settings.IsStopCamera;
                    window.customToolbar.ConnectCamera(flag);
                    window.Camobject.settings.IsStopCamera = !flag;
                    if (flag)
                    {
                        window.timer.Start();
                        string sendto = "Screen control";
                        string message2 = window.Camobject.settings.videosourcestring + "/" + flag.ToString();
                        Win32APIUtil.SendMessage(sendto, message2, 0);
                    }
                    else
                    {
                        window.Disable(true, false);
                        string sendto = "Screen control";
                        string message2 = window.Camobject.settings.videosourcestring + "/" + flag.ToString();
                        Win32APIUtil.SendMessage(sendto, message2, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true if any camera that is not a screen source is not stopped. Screen-capture
        /// windows never count, and an empty panel gives false.
        /// </summary>
        public bool checkcamerarecording()
        {
            bool flag = false;
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow window = c as CameraWindow;
                if (window.Camobject.settings.IsStopCamera == false)
                {
                    if (window.Camobject.screen == false)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Shows the low-storage warning only while the status label is OrangeRed. localdays and
        /// localhours must parse as integers, or int.Parse throws.
        /// </summary>
        private void tsslCacheInfo_Click(object sender, EventArgs e)
        {
            if (tsslCacheInfo.ForeColor == System.Drawing.Color.OrangeRed)
            {

                DriveInfo drive = new DriveInfo(Conf.MediaDirectory);
                string days;
                // A value of 0 drops the unit, 1 uses the singular and anything else the plural.
                // For example, days "2", hours "1" and memory M give " It has recorded 2 days and
                // 1 hour (M) of footage. ".
                if (int.Parse(localdays) == 0)
                {
                    days = "";
                }
                else if (int.Parse(localdays) == 1)
                {
                    days = string.Format("{0} day", localdays);
                }
                else
                {

                    days = string.Format("{0} days", localdays);
                }

                string hours;
                if (int.Parse(localhours) == 0)
                {
                    hours = "";
                }
                else if (int.Parse(localhours) == 1)
                {
                    hours = string.Format("{0} hour", localhours);
                }
                else
                {
                    hours = string.Format("{0} hours", localhours);
                }

                string memory = string.Format("({0})", localmemory);
                string middle;
                if (days == "" && hours == "" && memory == "")
                {
                    middle = "";
                }
                else if (days == "")
                {
                    middle = string.Format(" It has recorded {0} {1} of footage. ", hours, memory);
                }
                else if (hours == "")
                {
                    middle = string.Format(" It has recorded {0} {1} of footage. ", days, memory);
                }
                else
                {
                    middle = string.Format(" It has recorded {0} and {1} {2} of footage. ", days, hours, memory);
                }
                // Unenoughmemory starts the message. The localized warning is filled with the
                // upper-cased name of the drive holding the media directory.
                string meg = Unenoughmemory + middle + "\r\n\r\n" + string.Format(AppResource.Localwarning, drive.Name.ToUpper());


                AppCode.MessageBoxGalriTra.Show(this, meg, AppResource.Sys_Warning);
            }
        }

        private void header1_Load(object sender, EventArgs e)
        {

        }
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Aboutus_Clicked(sender, e);
        }
        private void lkvideo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TutorialVideo_Click(sender, e);
        }
        /// <summary>
        /// Dispatches on the link's LinkData: "1" opens the tutorial video and "2" opens About.
        /// Other values do nothing, and exceptions such as a missing LinkData are logged.
        /// </summary>
        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {


                string strid = e.Link.LinkData.ToString();
                if (strid.Equals("1"))//video
                {
                    TutorialVideo_Click(sender, e);
                }
                if (strid.Equals("2"))//about us
                {
                    Aboutus_Clicked(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
        /// <summary>
        /// LinkData "-1" opens the renew page and then the renew dialog. "1" and any other value go
        /// to toUpgrade. Exceptions are logged.
        /// </summary>
        private void freetryInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            try
            {
                string strid = e.Link.LinkData.ToString();

                if (strid.Equals("1"))
                {
                    toUpgrade(null);
                }
                else if (strid.Equals("-1"))
                {
                    BrowserUtil.Navigate(WellaNoSystem.Instance.GetCameraRenewUrl());
                    reNew();
                }
                else
                {
                    toUpgrade(null);


                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }


        /// <summary>
        /// Opens the subscription page in the browser and then shows the upgrade dialog modally.
        /// Only if the dialog sets isrefrsh is the camera account balance fetched synchronously and
        /// the license and display refreshed.
        /// </summary>
        public void toUpgrade(CameraParm cameraParams)
        {
            try
            {

                BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());
                Formupgrade formUpgrade = new Forms.Formupgrade();
                formUpgrade.ShowDialog();

                if (formUpgrade.isrefrsh == true)
                {
                    // A null result or null ObjValue keeps the previous account, but
                    // RefreshLicense and Refreshing still run.
                    FuncResult<AccountBalance4Camera> result = APIUtil.Instance.SyncAPIGetAccountBalance4Camera(EnumCameraType.NonCloudCam);
                    if (result != null && result.ObjValue != null)
                    {
                        VMCameraAccount.CameraAccount = result.ObjValue;
                    }

                    RefreshLicense();
                    Refreshing();
                }

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }


        /// <summary>
        /// Shows the upgrade dialog with true passed to its constructor and refreshes only if the
        /// dialog sets isrefrsh. Unlike toUpgrade, it fetches no balance, skips RefreshLicense and
        /// lets exceptions reach the caller.
        /// </summary>
        public void reNew()
        {


            Formupgrade formUpgrade = new Forms.Formupgrade(true);
            formUpgrade.ShowDialog();

            if (formUpgrade.isrefrsh == true)
            {
                Refreshing();
            }
        }

        /// <summary>
        /// Restores a minimized window and shows it.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Show();
        }
        /// <summary>
        /// Restores and shows the window, then opens ControllerSettings with the argument 6 as a
        /// modal dialog owned by this form.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Show();
            ControllerSettings cs = new ControllerSettings(this, 6);
            cs.ShowDialog(this);
        }


        /// <summary>
        /// Opens the support video page under the service's UrlBase in the browser.
        /// </summary>
        private void tutorialVideoToolStripMenuItem_Click(object sender, EventArgs e)
        {

            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }
    }
}
