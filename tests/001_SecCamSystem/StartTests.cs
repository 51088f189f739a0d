/*
 * Checks two parts of the start-up UI: the fullscreen toggle that FormBase provides, and the
 * introduction splash that pages through its images. A nested subclass reaches the protected
 * fullscreen handler. Pump runs the message loop so that page changes can finish before the
 * asserts.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using Xunit;

namespace Tests.StartTests
{
    public class StartTests
    {
        private class FullscreenForm : FormBase
        {
            public void Toggle()
            {
                Fullscreen_Click(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles queued window messages every 10 ms until done() holds or 5 s have passed; on
        /// timeout it returns quietly, so the assert that follows reports the failure.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void FullscreenHidesTheFrameAndReturnsToTheNormalBounds()
        {
            using (FullscreenForm form = new FullscreenForm())
            {
                // The manual start position makes the form keep the given bounds; they are read
                // back after Show, and those are the bounds that leaving fullscreen must restore.
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = new Rectangle(40, 40, 300, 200);
                form.Show();
                Rectangle normal = form.Bounds;

                form.Toggle();
                Assert.False(form.isNormalState);
                Assert.Equal(Screen.FromControl(form).Bounds, form.Bounds);
                Assert.Equal(Padding.Empty, form.Padding);

                form.Toggle();
                Assert.True(form.isNormalState);
                Assert.Equal(normal, form.Bounds);
                Assert.Equal(new Padding(2, 30, 2, 2), form.Padding);
            }
        }

        [Fact]
        public void IntroductionPagesToTheLastPageAndFinishes()
        {
            FormIntroduce intro = new FormIntroduce();
            bool finished = false;
            intro.FinishedSplash += (s, e) => finished = true;
            ControlIntroduction pages = (ControlIntroduction)intro.Controls.Find("controlIntroduction1", true)[0];
            Control start = intro.Controls.Find("btnStart", true)[0];
            intro.Show();
            for (int page = 1; page < 6; page++)
            {
                pages.MoveNext();
                // Waits for the page change to land, because the asserts below need ImageIndex to
                // have reached page.
                Pump(() => pages.ImageIndex == page);
                Assert.Equal(page, pages.ImageIndex);
                // Page i is in box (i + 1) % 3; the start button shows on the last page only.
                Assert.Equal(0, pages.lstPb[(page + 1) % 3].Left);
                Assert.Equal(page == 5, start.Visible);
            }
            // One MoveNext past the last page raises FinishedSplash and disposes the form before
            // it returns, since the asserts run without pumping any messages.
            pages.MoveNext();
            Assert.True(finished);
            Assert.True(intro.IsDisposed);
        }
    }
}
