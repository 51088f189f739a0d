using System;
using System.Drawing;
using System.Windows.Forms;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.Common;
using TALRORO.Common.Util;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Base of the program's windows: a borderless form with its own title bar (icon, title,
    /// minimise / maximise / close buttons) in a 30-pixel top margin and a 2-pixel frame, which is
    /// why the forms' designers place their docked panels at (2, 30). The title bar moves the
    /// window; the frame resizes it while AllowResize is set. Maximise fills the working area and
    /// full screen the whole screen; both leave isNormalState false, and normWidth, normHeight and
    /// normLocation keep the size to return to. ShowMessage shows a notice over the form.
    /// </summary>
    public class FormBase : Form
    {
        private const int TitleHeight = 30;
        private const int FrameWidth = 2;
        private const int Grip = 6;
        private static readonly Color TitleColor = Color.FromArgb(58, 105, 179);

        public UISync mUISync = new UISync();

        /// <summary>False while maximised or in full screen.</summary>
        public bool isNormalState = true;
        public int normWidth;
        public int normHeight;
        public Point normLocation;

        private bool allowResize = true;
        private bool inFullScreen = false;
        private Image iconImage;

        private readonly Panel pnlTitle = new Panel();
        private readonly PictureBox picIcon = new PictureBox();
        private readonly Label lblTitle = new Label();
        private readonly Button btnMin = new Button();
        private readonly Button btnMax = new Button();
        private readonly Button btnClose = new Button();
        private readonly Label lblMessage = new Label();

        private Point dragStart;
        private Rectangle boundsAtDrag;
        private AnchorStyles resizeEdges = AnchorStyles.None;

        public FormBase()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.Padding = new Padding(FrameWidth, TitleHeight, FrameWidth, FrameWidth);
            this.DoubleBuffered = true;
            this.BackColor = Color.White;

            pnlTitle.BackColor = TitleColor;
            pnlTitle.Location = new Point(0, 0);
            pnlTitle.Size = new Size(this.ClientSize.Width, TitleHeight);
            pnlTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlTitle.Name = "pnlTitle";

            picIcon.Location = new Point(8, 7);
            picIcon.Size = new Size(16, 16);
            picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            picIcon.Visible = false;

            lblTitle.AutoSize = false;
            lblTitle.Location = new Point(8, 0);
            lblTitle.Size = new Size(pnlTitle.Width - 8 - 3 * TitleHeight, TitleHeight);
            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.ForeColor = Color.White;
            lblTitle.Font = new Font("Tahoma", 9F, FontStyle.Bold);

            SetupTitleButton(btnClose, "X", 1);
            SetupTitleButton(btnMax, "\u25A1", 2);
            SetupTitleButton(btnMin, "_", 3);
            btnClose.Click += (s, e) => this.Close();
            btnMin.Click += (s, e) => minimized();
            btnMax.Click += (s, e) => MaximizeOrRestore();

            pnlTitle.Controls.Add(picIcon);
            pnlTitle.Controls.Add(lblTitle);
            pnlTitle.Controls.Add(btnMin);
            pnlTitle.Controls.Add(btnMax);
            pnlTitle.Controls.Add(btnClose);
            foreach (Control c in new Control[] { pnlTitle, lblTitle, picIcon })
            {
                c.MouseDown += Title_MouseDown;
                c.MouseMove += Title_MouseMove;
                c.DoubleClick += (s, e) => MaximizeOrRestore();
            }

            lblMessage.AutoSize = true;
            lblMessage.Visible = false;
            lblMessage.BackColor = Color.FromArgb(90, 95, 105);
            lblMessage.ForeColor = Color.White;
            lblMessage.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            lblMessage.Padding = new Padding(20, 12, 20, 12);
            lblMessage.Anchor = AnchorStyles.None;

            this.Controls.Add(pnlTitle);
            this.Controls.Add(lblMessage);
            mUISync.Init(this);
        }

        private void SetupTitleButton(Button b, string text, int posFromRight)
        {
            b.Text = text;
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.ForeColor = Color.White;
            b.BackColor = TitleColor;
            b.Size = new Size(TitleHeight, TitleHeight);
            b.Location = new Point(pnlTitle.Width - posFromRight * TitleHeight, 0);
            b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            b.TabStop = false;
        }

        /// <summary>
        /// Whether the frame and the maximise button resize the window.
        /// </summary>
        public bool AllowResize
        {
            get { return allowResize; }
            set { allowResize = value; UpdateTitleButtons(); }
        }

        /// <summary>The small image at the left of the title bar.</summary>
        public Image IconImage
        {
            get { return iconImage; }
            set
            {
                iconImage = value;
                picIcon.Image = value;
                picIcon.Visible = value != null;
                lblTitle.Left = value != null ? 30 : 8;
                lblTitle.Width = pnlTitle.Width - lblTitle.Left - 3 * TitleHeight;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            lblTitle.Text = this.Text;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateTitleButtons();
            if (normWidth == 0 || normHeight == 0)
            {
                normWidth = this.Width;
                normHeight = this.Height;
                normLocation = this.Location;
            }
        }

        private void UpdateTitleButtons()
        {
            btnClose.Visible = this.ControlBox;
            btnMin.Visible = this.ControlBox && this.MinimizeBox;
            btnMax.Visible = this.ControlBox && this.MaximizeBox && allowResize;
            // The visible buttons sit against the right edge, close first.
            int x = pnlTitle.Width;
            foreach (Button b in new Button[] { btnClose, btnMax, btnMin })
            {
                if (b.Visible)
                {
                    x -= TitleHeight;
                    b.Left = x;
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The title bar spans the width set after construction (Mono does not stretch it by its anchor).
            pnlTitle.Width = this.ClientSize.Width;
            lblTitle.Width = pnlTitle.Width - lblTitle.Left - 3 * TitleHeight;
            UpdateTitleButtons();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.Padding.Left > 0)
            {
                using (Pen pen = new Pen(TitleColor, FrameWidth * 2))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, this.ClientSize.Width, this.ClientSize.Height);
                }
            }
        }

        #region Move and resize

        private void Title_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                dragStart = Control.MousePosition;
                boundsAtDrag = this.Bounds;
            }
        }

        private void Title_MouseMove(object sender, MouseEventArgs e)
        {
            // A maximised or full-screen window stays where it is.
            if (e.Button == MouseButtons.Left && isNormalState)
            {
                Point p = Control.MousePosition;
                this.Location = new Point(boundsAtDrag.X + p.X - dragStart.X, boundsAtDrag.Y + p.Y - dragStart.Y);
            }
        }

        private AnchorStyles EdgesAt(Point p)
        {
            AnchorStyles edges = AnchorStyles.None;
            if (p.X < Grip) edges |= AnchorStyles.Left;
            if (p.X >= this.ClientSize.Width - Grip) edges |= AnchorStyles.Right;
            if (p.Y < Grip) edges |= AnchorStyles.Top;
            if (p.Y >= this.ClientSize.Height - Grip) edges |= AnchorStyles.Bottom;
            return edges;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && allowResize && isNormalState)
            {
                resizeEdges = EdgesAt(e.Location);
                dragStart = Control.MousePosition;
                boundsAtDrag = this.Bounds;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizeEdges = AnchorStyles.None;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!allowResize || !isNormalState)
            {
                return;
            }
            if (e.Button != MouseButtons.Left || resizeEdges == AnchorStyles.None)
            {
                AnchorStyles edges = EdgesAt(e.Location);
                bool horizontal = (edges & (AnchorStyles.Left | AnchorStyles.Right)) != 0;
                bool vertical = (edges & (AnchorStyles.Top | AnchorStyles.Bottom)) != 0;
                bool diagonalDown = edges == (AnchorStyles.Left | AnchorStyles.Top) || edges == (AnchorStyles.Right | AnchorStyles.Bottom);
                this.Cursor = horizontal && vertical ? (diagonalDown ? Cursors.SizeNWSE : Cursors.SizeNESW)
                    : horizontal ? Cursors.SizeWE : vertical ? Cursors.SizeNS : Cursors.Default;
                return;
            }
            Point p = Control.MousePosition;
            int dx = p.X - dragStart.X, dy = p.Y - dragStart.Y;
            Rectangle r = boundsAtDrag;
            int minW = Math.Max(this.MinimumSize.Width, 120), minH = Math.Max(this.MinimumSize.Height, TitleHeight + 20);
            if ((resizeEdges & AnchorStyles.Right) != 0) r.Width = Math.Max(minW, boundsAtDrag.Width + dx);
            if ((resizeEdges & AnchorStyles.Bottom) != 0) r.Height = Math.Max(minH, boundsAtDrag.Height + dy);
            if ((resizeEdges & AnchorStyles.Left) != 0)
            {
                r.Width = Math.Max(minW, boundsAtDrag.Width - dx);
                r.X = boundsAtDrag.Right - r.Width;
            }
            if ((resizeEdges & AnchorStyles.Top) != 0)
            {
                r.Height = Math.Max(minH, boundsAtDrag.Height - dy);
                r.Y = boundsAtDrag.Bottom - r.Height;
            }
            this.Bounds = r;
        }

        /// <summary>
        /// The title bar's maximise button: fills the working area of the window's screen, or
        /// returns to the size kept in normWidth, normHeight and normLocation.
        /// </summary>
        private void MaximizeOrRestore()
        {
            if (!allowResize || inFullScreen)
            {
                return;
            }
            if (isNormalState)
            {
                KeepNormalBounds();
                isNormalState = false;
                this.Bounds = Screen.FromControl(this).WorkingArea;
            }
            else
            {
                RestoreNormalBounds();
            }
        }

        private void KeepNormalBounds()
        {
            normWidth = this.Width;
            normHeight = this.Height;
            normLocation = this.Location;
        }

        private void RestoreNormalBounds()
        {
            isNormalState = true;
            this.WindowState = FormWindowState.Normal;
            if (normWidth > 0 && normHeight > 0)
            {
                this.Bounds = new Rectangle(normLocation, new Size(normWidth, normHeight));
            }
        }

        #endregion

        #region Full screen

        /// <summary>
        /// Enters full screen (from the normal or the maximised state) or leaves it for the normal
        /// size. The form's own work is done by OnFullscreen: 1 on entering, 0 on leaving.
        /// </summary>
        protected void Fullscreen_Click(object sender, EventArgs e)
        {
            if (!inFullScreen)
            {
                if (isNormalState)
                {
                    KeepNormalBounds();
                }
                isNormalState = false;
                inFullScreen = true;
                OnFullscreen(1);
            }
            else
            {
                inFullScreen = false;
                OnFullscreen(0);
                RestoreNormalBounds();
            }
        }

        /// <summary>
        /// Step 0 leaves full screen, any other value enters it: the title bar and frame are
        /// hidden and the window is made to cover the screen.
        /// </summary>
        protected virtual void OnFullscreen(int step)
        {
            if (step == 0)
            {
                hidePanels(false);
            }
            else
            {
                hidePanels(true);
                fullScreenWindow();
            }
        }

        /// <summary>Covers the whole screen the window is on, taskbar included.</summary>
        protected virtual void fullScreenWindow()
        {
            this.Bounds = Screen.FromControl(this).Bounds;
        }

        /// <summary>
        /// Hides (true) or shows (false) the title bar and the frame, giving the form's own
        /// controls the whole window.
        /// </summary>
        public void hidePanels(bool hide)
        {
            pnlTitle.Visible = !hide;
            this.Padding = hide ? Padding.Empty : new Padding(FrameWidth, TitleHeight, FrameWidth, FrameWidth);
            this.Invalidate();
        }

        #endregion

        #region Messages

        /// <summary>Shows a notice in the middle of the form, above its controls.</summary>
        public void ShowMessage(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => ShowMessage(message)));
                return;
            }
            lblMessage.Text = message;
            lblMessage.Location = new Point(Math.Max(0, (this.ClientSize.Width - lblMessage.PreferredWidth) / 2),
                Math.Max(0, (this.ClientSize.Height - lblMessage.PreferredHeight) / 2));
            lblMessage.Visible = true;
            lblMessage.BringToFront();
            // Painted now: callers often go on with blocking work on the UI thread.
            lblMessage.Refresh();
        }

        public void HideMessage()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(HideMessage));
                return;
            }
            lblMessage.Visible = false;
        }

        #endregion

        public void minimized()
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Exits the program after the user confirms: every open form is closed (each may still
        /// cancel in its FormClosing) and the message loops end.
        /// </summary>
        protected void BaseExitAPP()
        {
            if (MessageBoxGalriTra.Show(this, AppResource.Areyousuretoexit, AppResource.Sys_dialog_confirm, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // With "Ask for a password to quit" on, only the account password quits.
                if (Program.Conf.Quitwithpassword)
                {
                    using (FormQuitSecurePassword password = new FormQuitSecurePassword())
                    {
                        if (password.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                Application.Exit();
            }
        }

        #region Help links

        protected void TutorialVideo_Click(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/help/supportvideos/video-for-win-vss.aspx");
        }

        /// <summary>
        /// Opens the introduction pages. Nothing listens to its FinishedSplash, so they end
        /// without the start button.
        /// </summary>
        protected void ServiceIntroduction_Click(object sender, EventArgs e)
        {
            FormIntroduce introduce = new FormIntroduce();
            introduce.StartPosition = FormStartPosition.CenterScreen;
            // Owned, so it stays above a top-most owner such as the log-on window.
            introduce.Show(this);
        }

        protected void Aboutus_Clicked(object sender, EventArgs e)
        {
            BrowserUtil.Navigate(WellaNoSystem.Instance.UrlBase + "/SelneTor/About/About.aspx");
        }

        #endregion
    }
}
