/*
 * Shows a list of bitmaps as pages the size of the control and animates each move between them.
 * Only the page in view and its two neighbours hold images: BoxOf picks the box for a page number
 * and ArrangePages places the three boxes side by side. Mouse-up and ProcessCmdKey call MoveNext
 * or MovePrevious, which start slideTimer. Each tick shifts the boxes one step, and only the last
 * tick changes imageIndex and raises ImageIndexChanged. While the timer runs, further moves are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TALRORO.Common.EventHandlers;

namespace SecCamSystem.Controls
{
    /// <summary>
    /// Pages through Pictures, sliding from one to the next. Three picture boxes (lstPb) take
    /// turns: page i is always shown in lstPb[(i + 1) % 3], with the pages before and after it in
    /// the other two. Each box holds a hidden play button (Controls[0]) that the form may show.
    /// A click, a drag to the left, Right or Space goes forward; a drag to the right or Left goes
    /// back. Going forward from the last page raises Finished.
    /// </summary>
    public class ControlIntroduction : UserControl
    {
        /// <summary>
        /// A mouse-up more than this many pixels right of the mouse-down goes back. A smaller
        /// distance, a plain click or a drag to the left goes forward.
        /// </summary>
        private const int DragThreshold = 40;
        /// <summary>
        /// Ticks per slide. With the 15 ms interval, a slide lasts about 8 × 15 = 120 ms, as far as
        /// the timer's precision allows.
        /// </summary>
        private const int SlideSteps = 8;

        public List<PictureBox> lstPb = new List<PictureBox>();
        private List<Bitmap> pictures;
        /// <summary>
        /// -1 means there are no pages. Only the Pictures setter and the last tick of a slide
        /// change it.
        /// </summary>
        private int imageIndex = -1;
        private int targetIndex;
        private int slideStep;
        private int mouseDownX;
        private readonly Timer slideTimer = new Timer();

        public event EventHandler Finished;
        public event EventHandler StartMoving;
        public event MyPropertyChangedEventHanlder<int> ImageIndexChanged;

        public ControlIntroduction()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            for (int i = 0; i < 3; i++)
            {
                PictureBox pb = new PictureBox();
                pb.SizeMode = PictureBoxSizeMode.Zoom;
                pb.Size = this.ClientSize;
                // Control.MousePosition gives screen coordinates, and Picture_MouseUp reads it the
                // same way, so both ends of the drag are in one coordinate space.
                pb.MouseDown += (s, e) => mouseDownX = Control.MousePosition.X;
                pb.MouseUp += Picture_MouseUp;

                ImageButton play = new ImageButton();
                play.Size = new Size(83, 42);
                play.BackColor = Color.Transparent;
                play.Cursor = Cursors.Hand;
                play.ImageNormal = Properties.Resources.playvideo_focus;
                play.ImageMouseOver = Properties.Resources.playvideo_normal;
                play.ImagePress = Properties.Resources.playvideo_normal;
                play.Visible = false;
                // The button must stay the box's first child, because ArrangePages centres
                // pb.Controls[0].
                pb.Controls.Add(play);

                lstPb.Add(pb);
                this.Controls.Add(pb);
            }
            slideTimer.Interval = 15;
            slideTimer.Tick += SlideTimer_Tick;
        }

        /// <summary>The pages. Setting them shows the first one.</summary>
        public List<Bitmap> Pictures
        {
            get { return pictures; }
            set
            {
                pictures = value;
                slideTimer.Stop();
                int old = imageIndex;
                // Any running slide was stopped above. ImageIndexChanged is raised even when the
                // old index was already 0, but not for a null or empty list.
                imageIndex = pictures != null && pictures.Count > 0 ? 0 : -1;
                ArrangePages(0);
                if (imageIndex >= 0)
                {
                    OnImageIndexChanged(old, imageIndex);
                }
            }
        }

        /// <summary>The page shown.</summary>
        public int ImageIndex
        {
            get { return imageIndex; }
        }

        private PictureBox BoxOf(int page)
        {
            // The C# remainder keeps the sign. For page -1, -1 % 3 is -1; adding 4 gives 3, and %
            // 3 gives box 0. Page 0 gives box 1 and page 1 gives box 2.
            return lstPb[((page % 3) + 4) % 3];
        }

        /// <summary>
        /// Places the current page at offset, the previous one left of it and the next one right
        /// of it, all the size of the control.
        /// </summary>
        private void ArrangePages(int offset)
        {
            int w = this.ClientSize.Width;
            for (int d = -1; d <= 1; d++)
            {
                PictureBox pb = BoxOf(imageIndex + d);
                int page = imageIndex + d;
                // Neighbours outside the list get no image. With no pages, none of the three boxes
                // gets one.
                pb.Image = pictures != null && imageIndex >= 0 && page >= 0 && page < pictures.Count ? pictures[page] : null;
                // The previous page goes one width left of offset and the next one a width right.
                // With w 800 and offset -300, the boxes sit at -1100, -300 and 500.
                pb.Bounds = new Rectangle(offset + d * w, 0, w, this.ClientSize.Height);
                Control play = pb.Controls[0];
                play.Location = new Point((w - play.Width) / 2, (this.ClientSize.Height - play.Height) / 2);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // During a slide the next tick rearranges the boxes with the current width anyway.
            if (!slideTimer.Enabled)
            {
                ArrangePages(0);
            }
        }

        private void Picture_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            int dx = Control.MousePosition.X - mouseDownX;
            if (dx > DragThreshold)
            {
                MovePrevious();
            }
            else
            {
                MoveNext();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Right || keyData == Keys.Space)
            {
                MoveNext();
                // Returning true marks the key as handled, so it is not processed further.
                return true;
            }
            if (keyData == Keys.Left)
            {
                MovePrevious();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Slides to the next page; from the last page raises Finished.</summary>
        public void MoveNext()
        {
            // A move during a slide is dropped, so a quick double click cannot skip a page.
            if (pictures == null || imageIndex < 0 || slideTimer.Enabled)
            {
                return;
            }
            // Finished is raised on every forward move from the last page, and the page stays as
            // it is.
            if (imageIndex >= pictures.Count - 1)
            {
                if (Finished != null)
                {
                    Finished(this, EventArgs.Empty);
                }
                return;
            }
            StartSlide(imageIndex + 1);
        }

        public void MovePrevious()
        {
            if (pictures == null || imageIndex <= 0 || slideTimer.Enabled)
            {
                return;
            }
            StartSlide(imageIndex - 1);
        }

        private void StartSlide(int target)
        {
            targetIndex = target;
            slideStep = 0;
            if (StartMoving != null)
            {
                StartMoving(this, EventArgs.Empty);
            }
            slideTimer.Start();
        }

        private void SlideTimer_Tick(object sender, EventArgs e)
        {
            slideStep++;
            // Going forward moves the strip left (negative offset); going back moves it right.
            int direction = targetIndex > imageIndex ? -1 : 1;
            if (slideStep < SlideSteps)
            {
                // With w 800, going forward, step 3 gives -1 × 800 × 3 / 8 = -300. Multiplying
                // before dividing keeps small steps from rounding to 0.
                ArrangePages(direction * this.ClientSize.Width * slideStep / SlideSteps);
                return;
            }
            slideTimer.Stop();
            int old = imageIndex;
            // BoxOf(target) is the box that slid in, so ArrangePages(0) leaves it where the slide
            // ended. Only the far box moves across and takes the new neighbour.
            imageIndex = targetIndex;
            ArrangePages(0);
            OnImageIndexChanged(old, imageIndex);
        }

        private void OnImageIndexChanged(int oldValue, int newValue)
        {
            if (ImageIndexChanged != null)
            {
                ImageIndexChanged(this, new MyPropertyChangedEventArgs<int> { OldValue = oldValue, NewValue = newValue });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                slideTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
