/*
 * Shows a camera image that is repainted on a 200 ms timer and lets the user resize it by dragging
 * its edges and corners. OnPaint draws the current webcamimage scaled into the control and then
 * draws a 2-pixel border, using the highlight colour while the control has focus. Mouse handlers
 * classify the pointer position, set a matching resize cursor, and on left press hand the drag to
 * Windows as a system size command. OnResize clamps the size and, once isload is set, reshapes the
 * window region from camSharp, keeping shape 2 square. No cursor or resize action happens while
 * MainForm.Conf.Locked is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using System.Drawing.Imaging;
using TALRORO.Common.Util;
using TALRORO.Common.Enums;
using System.Drawing.Drawing2D;
using AForge.Controls;
using System.Windows.Threading;

namespace SecCamSystem.Controls
{
    public class WebcamWindow : AForge.Controls.PictureBox
    {
        /// <summary>
        /// WM_SYSCOMMAND; together with the drag-size codes it asks Windows to start its own
        /// border-resize loop.
        /// </summary>
        private const uint WmSysCommand = 0x0112;

        /// <summary>
        /// Runs on the dispatcher of the thread that builds the control; each tick only
        /// invalidates, so the frame rate is at most five repaints a second.
        /// </summary>
        public DispatcherTimer timer;

        /// <summary>
        /// Re-entry guard for SetWindowRegion, so a nested call returns at once while a region is
        /// still being built.
        /// </summary>
        private bool isdrawsize = false;

        /// <summary>
        /// The bitmap that OnPaint draws; it starts as the bundled not-found image.
        /// </summary>
        public Bitmap webcamimage = Properties.Resources.notfound;

        /// <summary>
        /// Window shape: 0 is a rounded rectangle, 1 and 2 are an ellipse, and 2 also makes
        /// OnResize keep the control square.
        /// </summary>
        public int camSharp = 2;

        /// <summary>
        /// OnResize does no square correction or region rebuild until this is true.
        /// </summary>
        public bool isload = false;



        /// <summary>
        /// Size recorded on mouse move and mouse up, and used as the baseline in OnResize to tell
        /// growing from shrinking.
        /// </summary>
        private int oldwidth;
        private int oldheight;
        private bool isselected;

        public WebcamWindow()
        {
            this.InitializeComponent();

            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

            this.Margin = new Padding(0, 0, 0, 0);
            // The 8-pixel padding gives the edge band that ControlUtil.GetWebMousePos can match as
            // a resize handle.
            this.Padding = new Padding(8, 8, 8, 8);

            this.BorderStyle = BorderStyle.None;

            this.timer = new DispatcherTimer();
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            this.timer.Tick += this.timer_Tick;
            this.timer.Start();   
        }


        /// <summary>
        /// Sets the base look: dark grey background, hand cursor, and a 60×60 minimum that OnResize
        /// also enforces.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MinimumSize = new System.Drawing.Size(60, 60);
            this.Size = new System.Drawing.Size(80, 80);
            this.Location = new System.Drawing.Point(0, 0);
            this.Visible = true;

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds a new region for the given shape, swaps it in, and then disposes the previous
        /// region, which can only be done once it has been replaced. Shape 0 starts the rectangle
        /// at y = 5, so the top 5 pixels are clipped. Example, 80×80: the corner arcs are 20×20
        /// boxes at (0,5), (60,5), (60,60) and (0,60).
        /// </summary>
        public void SetWindowRegion(int sharp)
        {
            if (isdrawsize)
            {
                return;
            }

            isdrawsize = true;

            System.Drawing.Drawing2D.GraphicsPath FormPath = new System.Drawing.Drawing2D.GraphicsPath();
            if (sharp == 0)
            {

                var radius = 20;
                //圆角的半径

                Rectangle rect = new Rectangle(0, 5, this.Width, this.Height - 5);

                Rectangle arc = new Rectangle(rect.Location, new Size(radius, radius));

                //左上角的圆弧
                FormPath.AddArc(arc, 180, 90);

                arc.X = this.Width - radius; //右上角的圆弧

                FormPath.AddArc(arc, 270, 90);

                arc.Y = this.Height - radius; //右下角圆弧

                FormPath.AddArc(arc, 0, 90);

                //左下角的圆弧                                 

                arc.X = 0;

                FormPath.AddArc(arc, 90, 90);
            }
            else if (sharp == 1)
            {
                FormPath.AddEllipse(this.ClientRectangle);
            }
            else
            {
                FormPath.AddEllipse(this.ClientRectangle);
            }

            Region _Region = new System.Drawing.Region(FormPath);
            Region oldRegion = this.Region;
            this.Region = _Region;

            FormPath.Dispose();
            if (oldRegion != null)
            {
                oldRegion.Dispose();
            }

            // The shape is stored only after the region is set, so OnResize uses it on its next
            // pass.
            this.camSharp = sharp;

            isdrawsize = false;
        }


        /// <summary>
        /// The radius is used as the arc box size, so the visible corner radius is half of it.
        /// Example: for rect (0,0,100,80) with radius 20, the arcs sit at (0,0), (80,0), (80,60)
        /// and (0,60).
        /// </summary>
        GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            int diameter = radius;
            Rectangle arcRect = new Rectangle(rect.Location, new Size(diameter, diameter));
            GraphicsPath path = new GraphicsPath();

            // 左上角
            path.AddArc(arcRect, 180, 90);

            // 右上角
            arcRect.X = rect.Right - diameter;
            path.AddArc(arcRect, 270, 90);

            // 右下角
            arcRect.Y = rect.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // 左下角
            arcRect.X = rect.Left;
            path.AddArc(arcRect, 90, 90);

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Marks the arrow keys as input keys so that KeyDown receives them instead of the form
        /// using them to move focus.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
      
            switch(e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    e.IsInputKey = true;
                    break;
            }
            base.OnPreviewKeyDown(e);

        }

        /// <summary>
        /// The wheel event is passed on only when the pointer is inside the control, with the edges
        /// included.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if(e.Location.X >= 0)
            {
                if(e.Location.X <= this.Size.Width)
                {
                    if (e.Location.Y >= 0)
                    {
                        if(e.Location.Y <= this.Size.Height)
                        {
                            base.OnMouseWheel(e);
                        }
                    } 
                }
            }


        }

        /// <summary>
        /// Base handling is not called here; this only records the size that OnResize will compare
        /// against.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.oldwidth = this.Width;
            this.oldheight = this.Height;
        }
        /// <summary>
        /// Select is called first so the focus border changes before any resize starts. The lock
        /// check comes after the position lookup, so when locked the press neither changes the
        /// cursor nor starts a resize.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Select();
            IntPtr pHandle = this.Handle;
            if (e.Button == MouseButtons.Left)
            {
                MousePos objmouseposition = ControlUtil.GetWebMousePos(this, e.Location);        
                if(MainForm.Conf.Locked)
                {
                    return;
                }
               
                switch (objmouseposition)
                {

                    case MousePos.RIGHT_MIDDLE:
                        // Capture must be released before the system command, or Windows would not
                        // run its sizing loop for this window.
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeE, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                        break;
                    case MousePos.LEFT_MIDDLE:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeW, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                        break;
                    case MousePos.BOTTOM_MIDDLE:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeS, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                        break;
                    case MousePos.TOP_MIDDLE:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeN, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                        break;
                    case MousePos.TOP_LEFT:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeNw, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                        break;
                    case MousePos.TOP_RIGHT:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeNe, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                        break;
                    case MousePos.BOTTOM_LEFT:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeSw, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                        break;
                    case MousePos.BOTTOM_RIGHT:
                        NativeCalls.ReleaseCapture(pHandle);
                        NativeCalls.SendMessage(pHandle, WmSysCommand, NativeCalls.ScDragsizeSe, IntPtr.Zero);
                        this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                        break;
                    default:
                        this.Cursor = System.Windows.Forms.Cursors.Hand;
                        break;

                }
                
            }
        }

        /// <summary>
        /// The focus flag is set before the border is redrawn, so changeFocus picks the correct
        /// colour.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            
            this.isselected = false;
            changeFocus();
            base.OnLostFocus(e);
            
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.isselected = true;
            changeFocus();
            base.OnGotFocus(e);
            
        }

        /// <summary>
        /// Paints the border at once through CreateGraphics, so it shows without waiting for a
        /// repaint. OnPaint draws the same border on the next timer tick, so both must use the same
        /// colours and 2-pixel width.
        /// </summary>
        public void changeFocus()
        {
            Graphics g = CreateGraphics();
            
            Color color = MainForm.BorderDefaultColor;

            if (isselected)
            {
                color = MainForm.BorderHighlightColor;
            }

            SolidBrush brush1 = new SolidBrush(color);
            Pen pen1 = new Pen(brush1, 2);
            Rectangle rect = ClientRectangle;

            g.DrawRectangle(pen1, 0, 0, rect.Width - 1, rect.Height - 1);

            pen1.Dispose();
            brush1.Dispose();

        }

        /// <summary>
        /// The current size is stored on every move, so OnResize compares against the size seen
        /// just before a drag begins.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            IntPtr pHandle = this.Handle;
            this.oldwidth = this.Width;
            this.oldheight = this.Height;

            MousePos objmouseposition = ControlUtil.GetWebMousePos(this, e.Location);
            if (MainForm.Conf.Locked)
            {
                return;
            }
            switch (objmouseposition)
            {

                case MousePos.RIGHT_MIDDLE:
                    this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                    break;
                case MousePos.LEFT_MIDDLE:
                    this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                    break;
                case MousePos.BOTTOM_MIDDLE:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                    break;
                case MousePos.TOP_MIDDLE:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                    break;
                case MousePos.TOP_LEFT:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                    break;
                case MousePos.TOP_RIGHT:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                    break;
                case MousePos.BOTTOM_LEFT:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                    break;
                case MousePos.BOTTOM_RIGHT:
                    this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                    break;
                default:
                    this.Cursor = System.Windows.Forms.Cursors.Hand;
                    break;

            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Each Width or Height set here can raise Resize again, so the steps below may run nested.
        /// When the height exceeds the working area, it is set to the full screen height minus one.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            if(this.Width < this.MinimumSize.Width)
            {
                this.Width = this.MinimumSize.Width;
            }
            if(this.Height < this.MinimumSize.Height)
            {
                this.Height = this.MinimumSize.Height;
            }

            if(this.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                this.Height = Screen.PrimaryScreen.Bounds.Height - 1;
            }

            if(isload)
            {
                if (this.camSharp == 2)
                {
                    // Square rule example: from 100×100, a resize to 120×100 counts as growth and
                    // becomes 120×120; a resize to 80×100 takes the smaller side and becomes
                    // 80×80.
                    if (this.oldwidth < this.Width || this.oldheight < this.Height)
                    {

                        this.Width = this.Width >= this.Height ? this.Width : this.Height;
                        this.Height = this.Width >= this.Height ? this.Width : this.Height;
                    }
                    else
                    {

                        this.Width = this.Width < this.Height ? this.Width : this.Height;
                        this.Height = this.Width < this.Height ? this.Width : this.Height;

                    }
                }

                SetWindowRegion(camSharp);
            }
           
        }


        /// <summary>
        /// Children get a MouseLeave hook, so leaving a child into this control does not count as
        /// leaving the control.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.MouseLeave += DidMouseReallyLeave;
            base.OnControlAdded(e);
        }

        /// <summary>
        /// Raises the leave event only when the pointer really lies outside the client rectangle.
        /// </summary>
        private void DidMouseReallyLeave(object sender, EventArgs e)
        {
            var mousePosition = PointToClient(MousePosition);
            if (!ClientRectangle.Contains(mousePosition))
                base.OnMouseLeave(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            // The cursor is reset to Default even when the pointer is still over a child, because
            // this line does not depend on the check above.
            DidMouseReallyLeave(this, e);
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }


        /// <summary>
        /// Speed-first settings: SourceCopy overwrites pixels without blending and
        /// nearest-neighbour scaling avoids filtering, so each 200 ms repaint stays cheap.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;

            g.CompositingMode = CompositingMode.SourceCopy;
            g.CompositingQuality = CompositingQuality.HighSpeed;
            g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            Bitmap myBitmap = this.webcamimage;

            // With no bitmap, or one with no usable pixel format, the method returns before
            // clearing, so the previous contents stay on screen.
            if (myBitmap == null)
            {
                return;
            }

            if(myBitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined)
            {
                return;
            }
            if (myBitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.DontCare)
            {
                return;
            }
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            // The background is cleared first so that any area the scaled image leaves uncovered
            // shows the background colour.
            g.Clear(MainForm.BackgroundColor);
            ImageUtil.DrawimageUniform(rect,g,myBitmap,0,0);
            using (Pen borderPen = new Pen(isselected ? MainForm.BorderHighlightColor : MainForm.BorderDefaultColor, 2))
            {
                g.DrawRectangle(borderPen, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            }
            
        }
    }
}
