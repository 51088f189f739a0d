using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SecCamSystem;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using Xunit;

namespace Tests.FormJoinTests
{
    // Dialogs the program opens from its own handlers: each is answered by a timer while it runs.
    public class FormJoinTests
    {
        /// <summary>
        /// Reads a private instance field by name; a misspelt name makes GetField return null, and
        /// GetValue then throws.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Calls one of Control's protected On... methods by name, so an event runs without any
        /// real mouse input.
        /// </summary>
        static void Raise(Control c, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>Runs the action while each modal window of type T that opens is passed to answer.</summary>
        static List<T> Answer<T>(Action<T, int> answer, Action run) where T : Form
        {
            var opened = new List<T>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only visible windows not answered before are taken. The list is copied first
                    // because an answer can close a window and change OpenForms.
                    foreach (T f in Application.OpenForms.OfType<T>().Where(f => f.Visible && !opened.Contains(f)).ToList())
                    {
                        opened.Add(f);
                        // The answer runs after the tick returns, on the window's own modal loop;
                        // n counts this window, so the first is 1.
                        f.BeginInvoke(new Action(() => answer(f, opened.Count)));
                    }
                };
                timer.Start();
                // run blocks inside the modal loop, and the timer keeps ticking there.
                run();
            }
            return opened;
        }

        [Fact]
        public void SignUpCancelledAtTheAgreementIsNotSent()
        {
            using (var login = new LoginForm())
            {
                foreach (var field in new[] { "tbRegName:erin", "tbRegEmail:erin@example.test", "tbRegPassword:Erin#2024x", "tbRegConfirmPassword:Erin#2024x" })
                    Get<TextBox>(login, field.Split(':')[0]).Text = field.Split(':')[1];
                // Reading Handle creates the native window while the form stays hidden.
                IntPtr made = login.Handle;
                string greeting = null;
                // The greeting is read before Cancel closes the dialog. Cancelling must leave the
                // sign-up button enabled.
                var shown = Answer<FormAgreeSignup>((f, n) => { greeting = Get<Label>(f, "lbname").Text; Get<Button>(f, "btCancel").PerformClick(); },
                    () => login.GetType().GetMethod("btnSignUp_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { null, EventArgs.Empty }));
                Assert.Single(shown);
                Assert.Equal("Hi erin,", greeting);
                Assert.True(Get<Button>(login, "btnSignUp").Enabled);
            }
        }

        [Fact]
        public void DoubleClickShowsTheTileFullScreenAndADoubleClickThereGivesItBack()
        {
            // A fresh user and media folder, so the saved objects and recordings are the test's
            // own.
            string media = Path.Combine(Path.GetTempPath(), "fj_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Program.CurrentUserName = "fj_" + Guid.NewGuid().ToString("N");
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            using (var main = new MainForm())
            {
                MainForm.LoadConfig();
                MainForm.Conf.MediaDirectory = media;
                var gate = MainForm.NewCameraObject();
                gate.settings.IsStopCamera = true;
                MainForm.Cameras = new List<objectsCamera> { gate };
                MainForm.Microphones = new List<objectsMicrophone>();
                main.SaveObjects(false);
                main.LoadObjects();
                CameraWindow cw = Assert.Single(main._pnlCameras.Controls.OfType<CameraWindow>());
                Control heldBy = null;
                var shown = Answer<FormCameraFullscreen>((f, n) =>
                {
                    // Any later full-screen window is closed at once, so run cannot hang on it.
                    if (n > 1)
                    {
                        f.Close();
                        return;
                    }
                    heldBy = cw.Parent;
                    // Clicks = 2 marks a double click. Both events are raised, as a real double
                    // click raises both.
                    var click = new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0);
                    Raise(cw, "OnDoubleClick", click);
                    Raise(cw, "OnMouseDoubleClick", click);
                }, () => Raise(cw, "OnDoubleClick", EventArgs.Empty));

                // While full screen, the tile's parent is the full-screen window; afterwards it is
                // back in the panel.
                Assert.Same(Assert.Single(shown), heldBy);
                Assert.Same(main._pnlCameras, cw.Parent);
                // Removes the account's config folder that SaveObjects wrote.
                Directory.Delete(Path.GetDirectoryName(Program.GetCameraAccountXMLPath("config.xml")), true);
            }
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }
    }
}
