/*
 * Runs the main window's full-screen mode, keyboard and button paging through the camera grid, and
 * a set of menu, link, cleanup and device-check actions. Paging never moves cameras directly. It
 * only changes Pagebox.SelectedIndex, and the change handler then decides which CameraWindow
 * controls in _pnlCameras are shown, where they sit, and whether the Previous and Next buttons are
 * enabled. Entering full screen goes through OnFullscreen, which resizes the window so the camera
 * panel covers the screen and then switches every camera window into full-screen mode; the Escape
 * key and the floating exit button undo this through the same layout and toggle sequence.
 * Screen-capture sources are kept in step with a separate helper process by text messages of the
 * form source/running. Audio checks set IsNeedRestart on camera windows whose microphone or
 * speaker has changed or disappeared.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Management;
using System.ServiceProcess;

using Microsoft.Win32;
using System.Runtime.CompilerServices;

using Newtonsoft.Json;
using NAudio.CoreAudioApi;

using AForge.Video.FFMPEG;
using AForge.Vision.Motion;

using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.Data;
using TALRORO.Common.Util;

using TALRORO.APILibrary;
using Windows.UI.Popups;
using SecCamSystem.AppCode;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.ViewModels;
using static SecCamSystem.ViewModels.StaticViewModels;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.Resources;
using System.Linq;
using System.Threading.Tasks;
using System.Dynamic;
using System.Reflection.Emit;

namespace SecCamSystem
{
    public partial class MainForm : FormBase
    {
        /// <summary>
        /// BUFFERSECONDS and the colors, fonts and brush below are public statics, so every part of
        /// the program reads the same values and a change here applies everywhere.
        /// </summary>
        public static int BUFFERSECONDS = 5;
        public static Color BackgroundColor = Color.FromArgb(64, 64, 64);
        public static Color BorderDefaultColor = Color.Black;
        public static Color BorderHighlightColor = Color.FromArgb(0, 255, 0);
        public static Color VolumeLevelColor = Color.FromArgb(41, 176, 211);
        public static Color ActivityColor = Color.Red;
        private static string _ipv4Address = "";
        /// <summary>
        /// Shared lock object; because it is static, every MainForm instance locks on the same
        /// monitor.
        /// </summary>
        private static object xmlLock = new object();

        public static bool IsLockedScreenBySystem = false;

        public static string NL = Environment.NewLine;
        /// <summary>
        /// The fonts use GraphicsUnit.Pixel, so 10 and 25 are sizes in pixels rather than points.
        /// </summary>
        public static Font Drawfont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular, GraphicsUnit.Pixel);
        public static Font DrawfontBig = new Font(FontFamily.GenericSansSerif, 25, FontStyle.Regular, GraphicsUnit.Pixel);
        public static System.Drawing.Brush OverlayBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);

        /// <summary>
        /// Timestamps for periodic jobs. Fields set to DateTime.MinValue make any elapsed-time
        /// comparison succeed on first use. Fields set to DateTime.Now only start counting from the
        /// moment the type is initialized.
        /// </summary>
        static DateTime lastStartFTPServiceTime = DateTime.Now;
        static DateTime lastLogAccountErrorTime = DateTime.Now;
        static DateTime lastResetSleepTime = DateTime.MinValue;
        static DateTime lastClearCacheTime = DateTime.Now;
        static DateTime lastFreshAccountTime = DateTime.MinValue;
        static DateTime lastCheckListTime = DateTime.MinValue;
        static DateTime lastchecksleepTime = DateTime.MinValue;
        static DateTime lastFreshTime = DateTime.MinValue;
        static DateTime lastGCCollectTime = DateTime.MinValue;
        public static DateTime MonitorturnoffTime = DateTime.MinValue;

        static DateTime lastFreshlicenseTime = DateTime.MinValue;
        static DateTime lastcheckregistercameraID = DateTime.Now;

        /// <summary>
        /// One shared Random instance, so numbers drawn in quick succession come from one sequence
        /// rather than from separately seeded instances.
        /// </summary>
        private static readonly Random Random = new Random();
        private static DateTime lastcheckcomments = DateTime.MinValue;
        public static DateTime lastcheckmemory = DateTime.Now;

        private static string _browser = string.Empty;

        /// <summary>
        /// Escape leaves full screen. Down, PageDown and Right move one page forward, and Up,
        /// PageUp and Left move one page back.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // A locked screen ignores every key.
            if (isLockedScreen)
            {
                return;
            }
            // Escape only acts outside the normal state, and full screen is recognized by the form
            // being at least as tall as the primary screen.
            if (e.KeyCode == Keys.Escape && !isNormalState)
            {
                if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
                {
                    // The exit button is hidden first, then the grid is rebuilt with the
                    // configured row count used for both dimensions, and only then is full screen
                    // toggled off.
                    outfullscreen.Visible = false;
                    outfullscreen.Enabled = false;
                    // fullclick is set to 2 around the layout rebuild and the toggle and returned
                    // to 0 afterwards, so it holds 2 only while those two calls run.
                    fullclick = 2;
                    UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
                    Fullscreen_Click(null, null);
                    isscreenfull = false;
                    fullclick = 0;
                    // After the layout changes, each camera window recomputes its viewer size.
                    // Every panel control is cast to CameraWindow, so the panel must hold only
                    // those.
                    foreach (Control c in _pnlCameras.Controls)
                    {
                        CameraWindow c1 = (CameraWindow)c;
                        setViewerSize(c1);
                    }
                }
            }
            // Forward paging. All six paging keys share these guards: no paging in full screen,
            // with no cameras, with a zero row count, or when every camera already fits on one
            // page (for example 4 cameras in a 2x2 grid).
            if (e.KeyCode == Keys.Down)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                // A disabled Next button marks the last page, so this check stops the index from
                // running past the end.
                if (!Nextcamera.Enabled)
                {
                    return;
                }
                // Previous is enabled because a forward move always leaves a page behind. Setting
                // SelectedIndex raises PageboxSelectedIndexChanged, which sets the final state of
                // both buttons.
                Precamera.Enabled = true;
                Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
            }
            // Backward paging mirrors Down and requires Previous to be enabled, so the index never
            // drops below zero.
            if (e.KeyCode == Keys.Up)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                if (!Precamera.Enabled)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }
            // Page Up behaves exactly like Up.
            if (e.KeyCode == Keys.Prior)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                if (!Precamera.Enabled)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }
            // Page Down behaves exactly like Down.
            if (e.KeyCode == Keys.Next)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                if (!Nextcamera.Enabled)
                {
                    return;
                }
                Precamera.Enabled = true;
                Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
            }
           
            // The right arrow behaves exactly like Down.
            if (e.KeyCode == Keys.Right)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                if (!Nextcamera.Enabled)
                {
                    return;
                }
                Precamera.Enabled = true;
                Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
            }
            // The left arrow behaves exactly like Up.
            if (e.KeyCode == Keys.Left)
            {
                if (isLockedScreen)
                {
                    return;
                }
                if (!isNormalState)
                {
                    if (this.Height >= Screen.PrimaryScreen.Bounds.Height)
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
                if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
                {
                    return;
                }
                if (!Precamera.Enabled)
                {
                    return;
                }
                Nextcamera.Enabled = true;
                Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
                Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// Step 0 restores the normal window: the panels and table layout return and the cameras
        /// leave full-screen mode. Any other step hides them, resizes the window over the screen,
        /// and only after that switches the cameras into full-screen mode.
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
                fullScreenWindow();
                CameraEnterFullscreenMode(true);
            }
            
        }

        /// <summary>
        /// Sizes the window so that the camera panel, not the whole form, fills the screen that
        /// holds the panel. The extra width and height the form adds around _pnlCameras are added
        /// to the screen size, which pushes the chrome outside the visible area. Example: a
        /// 1300x800 form around a 1280x720 panel gives borders of 20 and 80, so on a 1920x1080
        /// screen the window is asked for 1940x1160.
        /// </summary>
        protected override void fullScreenWindow()
        {

            Screen currentScreen = Screen.FromControl(_pnlCameras);

            Rectangle area = currentScreen.WorkingArea;
           
              int borderwidth=this.Width-_pnlCameras.Width;

            int borderheight = this.Height - _pnlCameras.Height;

            AppCode.WindowNativeAPI.SetWinFullScreen(this.Handle, currentScreen.Bounds.X, currentScreen.Bounds.Y, currentScreen.Bounds.Width+ borderwidth, currentScreen.Bounds.Height + borderheight);

            // The location and height are then set again through WinForms, so the form's own
            // Height ends up equal to the screen height.
            this.Location = new System.Drawing.Point(currentScreen.Bounds.X, currentScreen.Bounds.Y);

            this.Height = currentScreen.Bounds.Height;
        }

        /// <summary>
        /// Next button: same guards as keyboard paging. A disabled button raises no Click, so
        /// Nextcamera.Enabled needs no check here.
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
            if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
            {
                return;
            }
            Precamera.Enabled = true;
            Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
            Pagebox.SelectedIndex = Pagebox.SelectedIndex + 1;
        }

        /// <summary>
        /// The hand cursor over the paging buttons signals they are clickable; leaving a button
        /// restores the default cursor.
        /// </summary>
        private void Nextcamera_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void Nextcamera_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void Precamera_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void Precamera_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Previous button: mirror of Nextcamera_Click, moving the page index down by one.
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
            if (camList.Count <= Conf.LayoutMode_rows * Conf.LayoutMode_rows)
            {
                return;
            }
            Nextcamera.Enabled = true;
            Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
            Pagebox.SelectedIndex = Pagebox.SelectedIndex - 1;
        }

        /// <summary>
        /// Applies the page chosen in Pagebox: it shows that page's cameras, hides the others, and
        /// sets the Previous and Next buttons from the page's position. Page 0 lays out the first
        /// cameras as a grid. Later pages reuse the positions that page 0's cameras already hold.
        /// </summary>
        private void PageboxSelectedIndexChanged(object sender, EventArgs e)
        {
            // pageno is the page size from the configuration, and layoutno is the page size of the
            // panel's current grid; each is the square of a row count.
            int pageno = Conf.LayoutMode_rows * Conf.LayoutMode_rows;
            int layoutno = _pnlCameras.RowNum * _pnlCameras.RowNum;
            int i = Pagebox.SelectedIndex;
            // Number of pages, rounded up: 10 cameras in a 2x2 grid give ceil(10/4) = 3 pages.
            int maxpageno = (int)Math.Ceiling((double)_pnlCameras.Controls.Count / (double)layoutno);
            if (i == 0)
            {
                // With only one page, both buttons are disabled; otherwise only Next is available
                // from the first page.
                if (maxpageno <= 1)
                {
                    Nextcamera.Enabled = false;
                    Nextcamera.Image = SecCamSystem.Properties.Resources.Next;
                    Precamera.Enabled = false;
                    Precamera.Image = SecCamSystem.Properties.Resources.Pre;
                }
                else
                {
                    Nextcamera.Enabled = true;
                    Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
                    Precamera.Enabled = false;
                    Precamera.Image = SecCamSystem.Properties.Resources.Pre;
                }
                // Places the first layoutno cameras in reading order and hides the rest. colNum is
                // the vertical index and rowNum the horizontal one: with RowNum 2, camera 3 gets
                // colNum 1 and rowNum 1, so it sits at (Width, Height).
                for (int j = 0; j < _pnlCameras.Controls.Count; j++)
                {
                    if (j < layoutno)
                    {
                        camList[j].Show();
                        camList[j].BringToFront();
                        int colNum = j / _pnlCameras.RowNum;
                        int rowNum = j % _pnlCameras.RowNum;
                        camList[j].Location = new System.Drawing.Point(camList[j].Width * rowNum, camList[j].Height * colNum);
                    }
                    else
                    {
                        camList[j].Hide();
                    }
                }
                return;
            }
            else if (i > 0 && i < maxpageno - 1)
            {
                // A middle page enables both buttons.
                Nextcamera.Enabled = true;
                Nextcamera.Image = SecCamSystem.Properties.Resources.NextOver;
                Precamera.Enabled = true;
                Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
            }
            else
            {
                // The last page, or any index at or beyond it, disables Next and leaves Previous
                // enabled.
                Nextcamera.Enabled  = false;
                Nextcamera.Image = SecCamSystem.Properties.Resources.Next;
                Precamera.Enabled = true;
                Precamera.Image = SecCamSystem.Properties.Resources.PreOver;
            }
            // Shows page i, whose cameras run from pageno*i to pageno*(i+1)-1. The inner k loop
            // pairs camera j with slot k = j mod pageno, the only k for which (j - k) % pageno is
            // 0, and moves j onto the spot held by camList[k] from page 0. Example with pageno 4
            // and i 1: camera 4 goes to the top-left, and cameras 5, 6 and 7 take the places of
            // cameras 1, 2 and 3, which are hidden.
            for (int j = pageno * i; j < (pageno * (i + 1)); ++j)
            {
                for (int k = 0; k < pageno; ++k)
                {
                    // Past the last camera the page is partial. Every camera before this page is
                    // hidden and the method ends, so the unused slots stay empty.
                    if (j >= _pnlCameras.Controls.Count)
                    {
                        for (int z = 0; z < pageno * i; ++z)
                        {
                            camList[z].Hide();
                        }
                        return;
                    }
                    // The first camera of the page goes to the top-left corner, because a
                    // control's ClientRectangle starts at 0,0, and becomes the selected camera
                    // window. This branch matches for every k, so it runs pageno times for the
                    // same camera. camList[0] is not hidden here; camList[j] is brought in front
                    // of it instead.
                    if (pageno == 1 || j == pageno * i)
                    {
                        camList[j].Location = new System.Drawing.Point(camList[0].ClientRectangle.X, camList[0].ClientRectangle.Y);
                        camList[j].Show();

                        CurrentMainForm.SelectedCameraWindow = camList[j];
                        CurrentMainForm.SelectedCameraWindow.BringToFront();
                    }
                    else if ((j - k) % pageno == 0)
                    {
                        camList[j].Location = new System.Drawing.Point(camList[k].Location.X, camList[k].Location.Y);
                        camList[j].Show();
                        camList[j].BringToFront();

                        // The camera whose spot was taken is hidden, so only this page's camera
                        // shows there.
                        camList[k].Hide();
                    }
                }
            }
        }

        /// <summary>
        /// When the configuration is locked this returns early; nothing else is done on mouse down.
        /// </summary>
        private void MainformMouseDown(object sender, MouseEventArgs e)
        {
            bool isLock = Conf.Locked;
            if (isLock == true)
            {
                return;
            }
        }

        /// <summary>
        /// A left click in full screen toggles the floating exit button. Outside full screen, or
        /// when locked, clicks do nothing here.
        /// </summary>
        private void MainformMouseUp(object sender, MouseEventArgs e)
        {
            bool isLock = Conf.Locked;
            if (isLock == true)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (!isNormalState)
                {
                    if (this.Height < Screen.PrimaryScreen.Bounds.Height)
                    {
                        return;
                    }
                    if (!outfullscreen.Visible)
                    {
                        outfullscreen.Visible = true;
                        outfullscreen.Enabled = true;
                        // Centers the 30-pixel button horizontally at half the primary screen
                        // width minus 15; FTPInterver supplies the vertical position.
                        outfullscreen.Location = new System.Drawing.Point(Screen.PrimaryScreen.Bounds.Width / 2 - 15, FTPInterver);
                        outfullscreen.Size = new System.Drawing.Size(30, 30);
                        outfullscreen.BringToFront();
                    }
                    else
                    {
                        outfullscreen.Visible = false;
                        outfullscreen.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves full screen by the same sequence as Escape: rebuild the grid with fullclick at 2,
        /// toggle full screen, then resize every viewer. Before fullclick is reset, a single-camera
        /// layout whose selected window is a screen source sets isscreenfull and records the time
        /// in screenfulltime.
        /// </summary>
        private void outfullscreen_Click(object sender, EventArgs e)
        {
            bool isLock = Conf.Locked;
            if (isLock == true)
            {
                return;
            }
            outfullscreen.Visible = false;
            fullclick = 2;
            UpdateCustCameraLayout(Conf.LayoutMode_rows, Conf.LayoutMode_rows);
            Fullscreen_Click(null, null);
            if (Conf.LayoutMode_rows == 1 && CurrentMainForm.SelectedCameraWindow.winstype == EnumVideoSourceType.Screen)
            {
                this.isscreenfull = true;
                this.screenfulltime = DateTime.Now;
            }
            fullclick = 0;
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow c1 = (CameraWindow)c;
                setViewerSize(c1);
            }
        }

        /// <summary>
        /// The tooltip is shown at once for 1000 ms and is also registered for normal hover
        /// display.
        /// </summary>
        private void outfullscreen_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            string description = "Quit Full Screen";
            toolTip1.Show(description, outfullscreen, outfullscreen.Location.X, outfullscreen.Location.Y, 1000);
            toolTip1.SetToolTip(outfullscreen, description);
        }

        /// <summary>
        /// Switches every CameraWindow in the panel into or out of full-screen mode; other control
        /// types are skipped.
        /// </summary>
        private void CameraEnterFullscreenMode(bool fullMode)
        {
            foreach (Control c in _pnlCameras.Controls)
            {
                CameraWindow c1 = c as CameraWindow;
                if (c1 != null)
                {
                    if (fullMode)
                        c1.FullScreenMode();
                    else
                        c1.ExitFullScreenMode();
                }
            }
        }
       
        /// <summary>
        /// Recomputes two flags from the panel. containscreen is true when any screen-source camera
        /// is not stopped; containothers is true when any non-screen camera exists, stopped or not.
        /// Both are cleared first, so an empty panel leaves both false.
        /// </summary>
        private void checkcontainscreen()
        {
            containscreen = false;
            containothers = false;
            foreach (Control c in this._pnlCameras.Controls)
            {
                CameraWindow camwin = c as CameraWindow;
                if (camwin.Camobject.screen)
                {
                    if (!camwin.Camobject.settings.IsStopCamera)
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
        /// Starts the screen-control helper only when the configuration is unlocked and at least
        /// one screen source is running.
        /// </summary>
        public void showscreentool()
        {
            if (Conf.Locked)
            {
                return;
            }
            this.checkcontainscreen();
            if (!containscreen)
            {
                return;
            }
            // The process is launched by the name Screencontrol from the startup path, and the
            // calling thread then blocks for one second.
            ProcessUtil.StartProcessFromStartupPath("Screencontrol");
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Sends the state of each screen source to the target "Screen control" as '&lt;video
        /// source string&gt;/&lt;running&gt;', where running is True when the camera is not
        /// stopped.
        /// </summary>
        public void sendcamerastatus()
        {

            string target = "Screen control";

            foreach (Control c in this._pnlCameras.Controls)
            {
                CameraWindow camwin = c as CameraWindow;
                if (camwin.Camobject.screen)
                {
                    string status = camwin.Camobject.settings.videosourcestring + "/" + (!camwin.Camobject.settings.IsStopCamera).ToString();

                    Win32APIUtil.SendMessage(target, status, 0);
                }
            }
        }
        /// <summary>
        /// Ends the helper process by the name that showscreentool uses to start it.
        /// </summary>
        public void quitscreentool()
        {
            ProcessUtil.KillProcess("Screencontrol");
        }
        /// <summary>
        /// Handles a '&lt;source&gt;/...' message by toggling the stopped state of each camera
        /// whose video source string equals the text before the first '/'. The toolbar receives the
        /// old stopped state before the flag flips. A camera that was stopped gets its timer
        /// started; one that was running is disabled without refreshing its view.
        /// </summary>
        public void Changescreenstatus(string message)
        {

            string[] text = message.Split('/');
            foreach (Control c in this._pnlCameras.Controls)
            {
                CameraWindow camwin = c as CameraWindow;
                if (camwin.Camobject.settings.videosourcestring == text[0])
                {
                    bool isstop = camwin.Camobject.settings.IsStopCamera;
                    camwin.customToolbar.ConnectCamera(isstop);
                    camwin.Camobject.settings.IsStopCamera = !isstop;

                    // In both branches the reply carries the new running state, which is the old
                    // stopped value. Example: a stopped source X replies 'X/True'.
                    if (isstop)
                    {
                        camwin.timer.Start();
                        //start the screen cam
                        string target = "Screen control";
                        string status = camwin.Camobject.settings.videosourcestring + "/" + isstop.ToString();
                        
                        Win32APIUtil.SendMessage(target, status, 0);
                    }
                    else
                    {
                        camwin.Disable(isDisable: true, freshView: false);
                        string target = "Screen control";
                        string status = camwin.Camobject.settings.videosourcestring + "/" + isstop.ToString();
                       
                        Win32APIUtil.SendMessage(target, status, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when at least one non-screen camera is not stopped; screen sources never
        /// count.
        /// </summary>
        public bool checkcamerarecording()
        {
            bool recordingcamera = false;
            foreach (Control c in this._pnlCameras.Controls)
            {
                CameraWindow camwin = c as CameraWindow;
                if (!camwin.Camobject.settings.IsStopCamera && !camwin.Camobject.screen)
                {
                    recordingcamera = true;
                }
            }
            return recordingcamera;
        }
        /// <summary>
        /// Clicking the cache status label while it is orange-red shows a low-space warning that
        /// names the media drive and describes the stored footage. localdays and localhours must
        /// hold integer text: 0 drops that part and 1 uses the singular.
        /// </summary>
        private void tsslCacheInfo_Click(object sender, EventArgs e)
        {
            if (tsslCacheInfo.ForeColor == Color.OrangeRed)
            {
                // DriveInfo is built from the media directory path, and its Name is the drive root
                // shown in the warning.
                DriveInfo info = new DriveInfo(Conf.MediaDirectory);
                string days;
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
                // Example: localdays 2, localhours 1 and localmemory '3 GB' give ' It has recorded
                // 2 days and 1 hour (3 GB) of footage. '
                string footage;
                if (days == "" && hours == "" && memory == "")
                {
                    footage = "";
                }
                else if (days == "")
                {
                    footage = string.Format(" It has recorded {0} {1} of footage. ", hours, memory);
                }
                else if (hours == "")
                {
                    footage = string.Format(" It has recorded {0} {1} of footage. ", days, memory);
                }
                else
                {
                    footage = string.Format(" It has recorded {0} and {1} {2} of footage. ", days, hours, memory);
                }
                // The message joins the base warning text, the footage sentence, a blank line, and
                // the localized warning formatted with the drive name in upper case.
                string message = Unenoughmemory + footage+ NL+NL + string.Format(AppResource.Localwarning, info.Name.ToUpper());
                MessageBoxGalriTra.Show(this, message, AppResource.Sys_Warning);
            }
        }

        private void header1_Load(object sender, EventArgs e)
        {

        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
        }

        /// <summary>
        /// Both link labels forward to existing menu handlers.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Aboutus_Clicked(sender, e);
        }

        private void lkvideo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TutorialVideo_Click(sender, e);
        }

        /// <summary>
        /// LinkData selects the target: '1' opens the tutorial video and '2' the about page. Any
        /// other value does nothing, and any exception, such as one from null LinkData, is logged.
        /// </summary>
        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string target = e.Link.LinkData.ToString();
                if (target.Equals("1"))
                    TutorialVideo_Click(sender, e);
                if (target.Equals("2"))
                    Aboutus_Clicked(sender, e);
                
                
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// Every LinkData value, including '1' and '-1', ends in the same upgrade flow; exceptions
        /// are logged.
        /// </summary>
        private void freetryInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string target = e.Link.LinkData.ToString();
                if (target.Equals("1"))

                {
                    toUpgrade(null);

                }
                else if (target.Equals("-1"))
                {
                    toUpgrade(null);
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
        /// Opens the subscription page in the browser, then shows a modal upgrade dialog. Only when
        /// the dialog reports isrefrsh is the camera account balance fetched synchronously and
        /// stored in the shared view model, which happens only when both the result and its value
        /// are non-null. The license and the view are then refreshed. Any exception is logged and
        /// not rethrown.
        /// </summary>
        public void toUpgrade(TALRORO.Common.Data.CameraParm cameraParams)
        {
            try
            {
                //Redirect to upgrade page
                BrowserUtil.Navigate(WellaNoSystem.Instance.GetVideoSubscribeUrl());

                Formupgrade f1 = new Formupgrade();
                // ShowDialog blocks until the dialog closes, so the check below sees the dialog's
                // final isrefrsh value.
                f1.ShowDialog();
                if (f1.isrefrsh)
                {
                    // Retrieve Camera account balance;
                    var balanceCamera = APIUtil.Instance.SyncAPIGetAccountBalance4Camera(EnumCameraType.Camera);
                    if (balanceCamera != null && balanceCamera.ObjValue != null)
                    {
                        ViewModels.StaticViewModels.VMCameraAccount.CameraAccount = balanceCamera.ObjValue;
                    }
                    RefreshLicense();
                    Refreshing();
                }

            }

            catch (Exception ex)
            {
                TALRORO.Common.Util.LogUtil.LogError(ex);
            }
            
        }

        /// <summary>
        /// Shows the upgrade dialog built with true and refreshes the view when it reports
        /// isrefrsh. Unlike toUpgrade, it fetches no balance and refreshes no license.
        /// </summary>
        public void reNew()
        {
            Formupgrade f1 = new Formupgrade(true);
            f1.ShowDialog();
            if (f1.isrefrsh)
            {
                Refreshing();
            }
        }

        /// <summary>
        /// A minimized window is restored before it is shown, so the form comes back at normal
        /// size.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            this.Show();
        }

        /// <summary>
        /// Brings the window back as Open does, then shows the settings dialog modally over it,
        /// constructed with 6.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            this.Show();
            ControllerSettings settings = new ControllerSettings(this, 6);
            settings.ShowDialog(this);
        }


        private void tutorialVideoToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Opens the support video page under the configured base URL in the default browser.
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        /// <summary>
        /// Same as the about item, except that the settings dialog is constructed with 0.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {          
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            this.Show();
            ControllerSettings settings = new ControllerSettings(this, 0);
            settings.ShowDialog(this);
        }

        /// <summary>
        /// Cleans the per-application folder, named after the entry assembly, under the common
        /// application data directory. Video files are deleted and dump files are renamed with a
        /// 'Sent' prefix; afterwards at most one 'Sent' file remains. Any failure, including a
        /// missing folder, is swallowed.
        /// </summary>
        private void deletefile()
        {
            try
            {
                String curentui = Assembly.GetEntryAssembly().GetName().Name;
                String oldrash = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + curentui + "\\";
                // delete all failed converting mp4 files
                DirectoryInfo info = new DirectoryInfo(oldrash);
                FileInfo[] fs = info.GetFiles();
                
                foreach (FileInfo fi in fs)
                {
                    String extension = Path.GetExtension(fi.FullName);
                    // && binds tighter than ||, so this matches any .mp4 file regardless of age,
                    // or a .dmp file last written no later than lastsendemail.
                    if (string.Equals(extension, ".mp4", StringComparison.OrdinalIgnoreCase) || string.Equals(extension, ".dmp", StringComparison.OrdinalIgnoreCase) && fi.LastWriteTime <= lastsendemail)
                    {

                        if (".mp4" == extension)
                        {
                            fi.Delete();
                        }
                        else
                        {
                            // Files whose names already contain 'Sent' are left alone. The others
                            // are copied under the prefixed name, replacing any earlier copy, and
                            // the original is deleted.
                            if (!fi.Name.Contains("Sent"))
                            {
                                string dumpfile = "Sent" + fi.Name;
                                CreatFileFolder(oldrash + dumpfile);
                                File.Copy(fi.FullName, oldrash + "\\" + dumpfile, true);
                                fi.Delete();
                            }                                          
                        }


                    }
                   
                }
                // Keeps only the first entry that GetFiles returns for 'Sent*' and deletes the
                // rest; with one or no such file, nothing is deleted.
                FileInfo[] sendDumpFiles = info.GetFiles("Sent*");
                if (sendDumpFiles.Length > 1)
                {
                    for (int i = sendDumpFiles.Length - 1; i > 0; i--)
                    {
                        sendDumpFiles[i].Delete();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks the Windows Store for its rate-and-review dialog. In a desktop app StoreContext
        /// needs an owner window, so it is initialized with this process's main window handle
        /// before the asynchronous request runs through mUISync.Execute.
        /// </summary>
        public void PromptUserToRateApp()
        {

            try
            {
               
                var context = Windows.Services.Store.StoreContext.GetDefault();
                IInitializeWithWindow initWindow = (IInitializeWithWindow)(object)context;
                initWindow.Initialize(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                mUISync.Execute(async () =>
                {

                    Windows.Services.Store.StoreRateAndReviewResult result;
                    // If the request throws, the store's review page is opened instead.
                    try
                    {
                        result = await context.RequestRateAndReviewAppAsync();
                    }
                    catch (Exception)
                    {
                        await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID"));
                        return;
                    }
                    // Succeeded needs nothing more; a user cancel leads to an in-app question; any
                    // other status opens the review page and logs an error.
                    switch (result.Status)
                    {
                        case Windows.Services.Store.StoreRateAndReviewStatus.Succeeded:
                            break;

                        case Windows.Services.Store.StoreRateAndReviewStatus.CanceledByUser:
                            bool firstPrompt = true;
                            while (true)
                            {
                                if (firstPrompt)
                                {
                                    firstPrompt = false;
                                }
                                else
                                {
                                    await Task.Delay(10000);
                                }
                                // Three choices with Ids 0 to 2. The default command is 'Yes', and
                                // the cancel command, used when the dialog is dismissed, is 'No,
                                // thanks!'.
                                var msg = new MessageDialog("Do you want to go and rate our app in store?", "Please rate our app");

                                msg.Commands.Add(new UICommand("Yes, do it!")
                                {
                                    Id = 0
                                });

                                msg.Commands.Add(new UICommand("Maybe later")
                                {
                                    Id = 1
                                });

                                msg.Commands.Add(new UICommand("No, thanks!")
                                {
                                    Id = 2
                                });

                                msg.DefaultCommandIndex = 0;
                                msg.CancelCommandIndex = 2;


                                var selecteddialog = await msg.ShowAsync();

                                var answer = ((int)selecteddialog.Id);
                                // Yes opens the review page; Maybe later and No only log the
                                // status. Each answer leaves the loop, so the question is asked
                                // once per call.
                                if (answer == 0)
                                {
                                    // Launch the store app's product page so the user
                                    // can write a review directly in the store app.
                                    await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID"));

                                    break;
                                }
                                else if (answer == 1)
                                {
                                    LogUtil.LogInfo("You rate status=" + result.Status.ToString() + ",Relaunch Toast after 72 hours");
                                }
                                else
                                {
                                    LogUtil.LogInfo("You rate status=" + result.Status.ToString());
                                    break;
                                }

                                break;
                            }

                            break;
                        default:
                            await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID"));
                            LogUtil.LogError("Failed to prompt the user to rate the app. status= " + result.Status);
                            break;
                    }
                });


            }
            catch (Exception)
            {

                // Exceptions from the setup above fall back to opening the review page; this call
                // is not awaited.
                Windows.System.Launcher.LaunchUriAsync(new Uri("ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID"));
            }
        }

        /// <summary>
        /// Checks each camera's recorded audio devices against the active Windows audio endpoints
        /// and sets IsNeedRestart when the stored name no longer matches. Microphones are checked
        /// against capture endpoints and speakers against render endpoints. Each is checked only
        /// when the camera records it.
        /// </summary>
        public void checkMicAndSpeaker()
        {
            foreach (Control c in this._pnlCameras.Controls)
            {
                CameraWindow camwin = c as CameraWindow;
                if (camwin.Camobject.settings.Recordmicphone)
                {
                    MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                    // get all the devices
                    MMDeviceCollection allDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                    // When the camera follows the default microphone, a change in the default
                    // endpoint's friendly name updates the stored name and requests a restart.
                    if (camwin.Camobject.defaultMic)
                    {
                        // get the default device
                        MMDevice defaultAudioEndpoint = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
                        if (defaultAudioEndpoint.FriendlyName != camwin.Camobject.microphonename)
                        {
                            camwin.Camobject.microphonename = defaultAudioEndpoint.FriendlyName;


                            camwin.IsNeedRestart = true;
                        }
                    }
                    else
                    {
                        // For a chosen microphone, IsNeedRestart is assigned whether the stored
                        // name is missing from the active devices. If it is missing, the first
                        // active device replaces it and audionum returns to 0. Example: a name
                        // absent from two active devices becomes device 0's name, with
                        // IsNeedRestart true.
                        if (allDevices.Count > 0)
                        {
                            bool isFoundEqualDevice = true;
                            foreach (MMDevice device in allDevices)
                            {
                                if (device.FriendlyName == camwin.Camobject.microphonename)
                                {
                                    isFoundEqualDevice = false;
                                    break;
                                }
                            }
                            camwin.IsNeedRestart = isFoundEqualDevice;
                            if (isFoundEqualDevice)
                            {
                                camwin.Camobject.settings.audionum = 0;
                                camwin.Camobject.microphonename = allDevices[0].FriendlyName;
                            }
                        }
                        else
                        {
                            // With no active capture device, a text name is stored and a restart
                            // is requested.
                            camwin.Camobject.microphonename = "No microphone detected";
                            camwin.IsNeedRestart = true;
                        }
                    }
                }
                // Speakers follow the same rules with render endpoints, except that no audio index
                // is reset.
                if (camwin.Camobject.settings.Recordspeaker)
                {
                    MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                    // get all the devices
                    MMDeviceCollection allDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
                    if (camwin.Camobject.defaultSpeaker)
                    {
                        // get the default device
                        MMDevice defaultAudioEndpoint = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                        if (defaultAudioEndpoint.FriendlyName != camwin.Camobject.speakername)
                        {
                            camwin.Camobject.speakername = defaultAudioEndpoint.FriendlyName;
                            camwin.IsNeedRestart = true;
                        }
                    }
                    else
                    {
                        if (allDevices.Count > 0)
                        {
                            bool isFoundEqualDevice = true;
                            foreach (MMDevice device in allDevices)
                            {
                                if (device.FriendlyName == camwin.Camobject.speakername)
                                {
                                    isFoundEqualDevice = false;
                                    break;
                                }
                            }
                            camwin.IsNeedRestart = isFoundEqualDevice;
                            if (isFoundEqualDevice)
                            {
                                camwin.Camobject.speakername = allDevices[0].FriendlyName;
                            }
                        }
                        else
                        {
                            // With no active render device, a text name is stored and a restart is
                            // requested.
                            camwin.Camobject.speakername = "No speaker detected";
                            camwin.IsNeedRestart = true;
                        }
                    }
                }
            }

        }
    }
}
