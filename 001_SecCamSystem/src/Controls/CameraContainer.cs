/*
 * Draws a grid of separator lines over a bordered panel and reports each resize as fractional
 * width and height changes. CameraContainer keeps the previous size, so every resize after the
 * first produces ratios that go to ActSizeChanged. DelayExecute runs such a callback once on a
 * background task after a half-second wait, passed through a UISync, unless Close is called first.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SecCamSystem.Controls
{
    public class CameraContainer : BorderPanel
    {
        /// <summary>
        /// Size at the previous resize. It stays zero until the first resize, which keeps the
        /// callback from firing on that first one.
        /// </summary>
        int prevHeight = 0;
        int prevWidth = 0;
        public int ColumnNum = 2;
        public int RowNum = 2;

        /// <summary>
        /// Receives the fractional change in size: a width going from 400 to 500 pixels gives 0.25.
        /// </summary>
        public Action<float, float> ActSizeChanged;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (TALRORO.Common.WellaNoSystem.Instance.IsShuttingDown)
                return;

            Graphics g = e.Graphics;
            System.Drawing.Pen pen = new Pen(this.BackColor);
            // Draws only the inner vertical dividers: with ColumnNum 2 and Width 400, one line is
            // drawn at x 200.
            for (int i = 1; i < ColumnNum; i++)
            {
                int x = i * this.Width / ColumnNum;
                drawLine(g, pen, 2.0f, this.BorderColor, new PointF(x, 0f), new PointF(x, this.Height));
            }
            // Runs up to RowNum inclusive, so the last line is at the bottom: Height 302 and
            // RowNum 2 give y 150 and 300.
            for (int j = 1; j <= RowNum; j++)
            {
                int y = j * (this.Height-2) / RowNum;
                drawLine(g, pen, 2.0f, this.BorderColor, new PointF(0, y), new PointF(this.Width, y));
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The zero checks guard the divisions below and skip the first resize.
            if (prevHeight > 0 && prevWidth > 0 && this.Width > 0 && this.Height > 0 && ColumnNum > 0 && RowNum > 0)
            {
                (new TALRORO.Common.Util.UISync()).Init(this);
                float wRatio = ((this.Width - prevWidth) * 1f / prevWidth * 1f);
                float hRatio = ((this.Height - prevHeight) * 1f / prevHeight * 1f);

                if (ActSizeChanged != null)
                    ActSizeChanged(wRatio, hRatio);
            }
            // Recorded even when the callback is skipped, so the next resize is compared against
            // the current size.
            prevHeight = this.Height;
            prevWidth = this.Width;
        }

    }

    public class DelayExecute
    {
        private Action<float, float> _ActSizeChanged;
        private float _wRatio;
        private float _hRatio;
        private bool stopExecuting = false;
        private TALRORO.Common.Util.UISync _uiSync;

        public DelayExecute(TALRORO.Common.Util.UISync uiSync, Action<float, float> ActSizeChanged, float wRatio, float hRatio)
        {
            _ActSizeChanged = ActSizeChanged;
            _wRatio = wRatio;
            _hRatio = hRatio;
            _uiSync = uiSync;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The callback fires once after 500 ms unless Close ran before then; calling Close
                // later has no effect.
                System.Threading.Thread.Sleep(500);
                if (stopExecuting)
                    return;

                uiSync.ExecuteSync(() =>
                {
                    _ActSizeChanged(_wRatio, _hRatio);
                });
            });
        }

        public void Close()
        {
            stopExecuting = true;
        }
    }

}
