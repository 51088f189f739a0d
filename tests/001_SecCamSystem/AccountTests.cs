/*
 * Tests that drive the program's account windows against the ApiStandIn fixture: log-on, sign-up
 * and device authorisation, adding and deleting cameras, publishing, changing the password and
 * quitting with a password. They call private click handlers through reflection and then pump the
 * WinForms message loop until a condition holds. Meanwhile a Driver's timer answers each modal
 * window those handlers open and records message texts in Shown, which the tests compare. The
 * tests share static state (Program.Conf, WellaNoSystem.Instance, MainForm's lists), so each
 * instance's Dispose closes its MainForm, puts back the remembered account and deletes alice's
 * user folder and its own media folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using SecCamSystem;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Tests.APILibraryTests;
using Xunit;

namespace Tests.AccountTests
{
    /// <summary>
    /// Answers the program's modal windows while it runs (a timer ticks in their loops too): the
    /// next step of a job's dialog is pressed once it is ready; a message box or any other window
    /// is recorded (its text, or its controls' texts) and answered Yes/OK, or closed.
    /// </summary>
    sealed class Driver : IDisposable
    {
        /// <summary>
        /// Texts in the order the windows were answered; tests check its count, its only entry or
        /// its last one.
        /// </summary>
        public readonly List<string> Shown = new List<string>();
        /// <summary>Answers a window of the test's own first; false leaves it to the steps below.</summary>
        public Func<Form, bool> Handle;
        /// <summary>
        /// Windows already answered, so one whose click or close is still queued is not pressed
        /// twice; a window for which Step gave false stays out and is looked at again on the next
        /// tick.
        /// </summary>
        readonly HashSet<Form> done = new HashSet<Form>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread from any message loop, including the nested loop
        /// of a ShowDialog, so it can answer a dialog while the test's own call is blocked inside
        /// it.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        public Driver()
        {
            timer.Tick += (s, e) =>
            {
                // The last open form that is both modal and visible is taken as the dialog on top;
                // with none, the tick does nothing.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top != null && !done.Contains(top) && Step(top))
                    done.Add(top);
            };
            timer.Start();
        }

        public static Control Find(Form f, string name)
        {
            // Searches all nested controls by Name; gives null when no control has that name.
            return f.Controls.Find(name, true).FirstOrDefault();
        }

        static IEnumerable<string> Texts(Control c)
        {
            // Depth first: each child's text comes before the texts of its own children; the
            // form's title is not included.
            return c.Controls.Cast<Control>().SelectMany(x => Texts(x).Prepend(x.Text));
        }

        public static bool Press(Form f, Control button)
        {
            // The click is posted rather than made here, so the tick returns first and any dialog
            // the click opens runs in its own loop. The control must be a Button or the cast
            // throws. Press always returns true so that Step can return it directly.
            f.BeginInvoke(new Action(((Button)button).PerformClick));
            return true;
        }

        bool Step(Form f)
        {
            // The add-webcam dialog gets Next only while lblConected is hidden; otherwise false
            // keeps it out of done and it is checked again 200 ms later.
            if (f is FormAddWebCamera)
                return !Find(f, "lblConected").Visible && Press(f, Find(f, "btnNext"));
            // The test's handler goes first for every window except the add-webcam one above.
            if (Handle != null && Handle(f))
                return true;
            // Ticked before its button is pressed below.
            if (f is PublishCamera)
                ((CheckBox)Find(f, "checkBox3")).Checked = true;
            // The first of these names that exists on the form, tried in this order, is pressed.
            Control next = new[] { "btnAgree", "btnWebcam", "btnOK", "Save" }.Select(n => Find(f, n)).FirstOrDefault(c => c != null);
            if (next != null)
                return Press(f, next);
            // A form with a private msgbox_text field has that text recorded; any other form has
            // the texts of all its nested controls joined by spaces.
            var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Shown.Add(text != null ? (string)text.GetValue(f) : string.Join(" ", Texts(f)));
            // Only the form's direct child buttons are tried: a Yes with its & mnemonic removed,
            // or exactly OK. When neither exists, the form is closed instead.
            Button answer = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes" || b.Text == "OK");
            if (answer != null)
                return Press(f, answer);
            f.BeginInvoke(new Action(f.Close));
            return true;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    // The account's jobs against the web API stand-in (one free user, alice): log on and sign up
    // in the log-on window, add a webcam under the free account's camera licences, publish a camera.
    public class AccountTests : IClassFixture<ApiStandIn>, IDisposable
    {
        readonly ApiStandIn fx;
        /// <summary>
        /// A separate temporary folder for each test instance, deleted in Dispose.
        /// </summary>
        readonly string media = Path.Combine(Path.GetTempPath(), "acc_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the instance is made and written back in Dispose, so a test that logs on or
        /// remembers another account leaves the saved configuration as it found it.
        /// </summary>
        readonly string savedUser = Program.Conf.UsernameSelneTor, savedPassword = Program.Conf.PasswordSelneTor;
        MainForm main;

        public AccountTests(ApiStandIn fx)
        {
            this.fx = fx;
            // Every test starts with alice's session and IsShuttingDown false, whatever an earlier
            // test left in these shared fields.
            WellaNoSystem.Instance.SessionID = fx.AliceSession;
            WellaNoSystem.Instance.IsShuttingDown = false;
        }

        public void Dispose()
        {
            if (main != null)
            {
                // Stops its cameras, uploads and live server.
                main.Exit();
                main.Dispose();
                WellaNoSystem.Instance.IsShuttingDown = false;
            }
            Program.Conf.UsernameSelneTor = savedUser;
            Program.Conf.PasswordSelneTor = savedPassword;
            Program.SaveConfig();
            // The whole folder that holds alice's objects.xml is removed, not just that file.
            string xml = Path.GetDirectoryName(Program.GetUserFilePath("alice", "objects.xml"));
            if (Directory.Exists(xml)) Directory.Delete(xml, true);
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }

        internal static T Get<T>(object o, string name)
        {
            // GetField gives null for a name the type does not declare, so a wrong name ends in a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static void Run(object o, string handler)
        {
            // Calls the handler on this thread with a null sender and EventArgs.Empty, so any
            // dialog it opens is answered by a running Driver.
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Pumps messages every 20 ms for up to 30 seconds and returns the condition checked once
        /// more, so a condition that never holds gives false after about 30 s; tests assert that
        /// result.
        /// </summary>
        internal static bool Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>The log-on window with what the user typed, its handle made (its Load is Windows-only).</summary>
        static LoginForm Login(params string[] fields)
        {
            var login = new LoginForm();
            // Arguments come in name and value pairs: Login("tbUsername", "alice") puts alice in
            // the tbUsername box. An odd count throws on the last name.
            for (int i = 0; i < fields.Length; i += 2)
                Get<TextBox>(login, fields[i]).Text = fields[i + 1];
            // Only the read matters: reading Handle creates the window without showing it.
            IntPtr made = login.Handle;
            return login;
        }

        [Fact]
        public void LogonOpensTheMainWindowOnTheAccount()
        {
            // Cleared first, so the name checked below can only have come from this logon.
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            using (var login = Login("tbUsername", "alice", "tbPassword", "Alice#2024"))
            {
                Run(login, "btnLogin_Click");
                // main is set inside the condition so that Dispose closes the window even when a
                // later assertion fails.
                Assert.True(Pump(() => (main = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null));
                Assert.False(login.Visible);
                Assert.True(main.Visible);
                Assert.Equal("alice", StaticViewModels.VMCameraAccount.CameraAccount.Name);
            }
        }

        [Fact]
        public void WrongPasswordIsShownAndTheLogonWindowStays()
        {
            // One digit away from alice's password used in the other tests.
            using (var login = Login("tbUsername", "alice", "tbPassword", "Alice#2025"))
            using (var driver = new Driver())
            {
                Run(login, "btnLogin_Click");
                Assert.True(Pump(() => driver.Shown.Count > 0));
                // Exactly one window was answered, and its text is the invalid ID or password
                // resource.
                Assert.Equal(DictUtil.GetResource("API.InvalidIDorPassword"), driver.Shown.Single());
                Assert.Empty(Application.OpenForms.OfType<MainForm>());
            }
        }

        [Fact]
        public void FailedAutomaticLogonStillOpensTheMainWindow()
        {
            // A start with the account remembered while the service cannot be reached.
            WellaNoSystem.Instance.Customer = null;
            Program.Conf.UsernameSelneTor = "alice";
            Program.EncryptPassword("Alice#2024");
            WellaNoSystem.Instance.StartApp("", "http://127.0.0.1:1", "key", "102", true, true);
            try
            {
                using (var login = new LoginForm { AutoLogin = true })
                {
                    // Its handle made first: a logon that fails at once answers through it (Invoke).
                    IntPtr made = login.Handle;
                    login.Show();
                    Assert.True(Pump(() => (main = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null));
                    // The remembered account name is kept after the failed logon.
                    Assert.Equal("alice", Program.Conf.UsernameSelneTor);
                }
            }
            finally
            {
                WellaNoSystem.Instance.StartApp("", "http://127.0.0.1:" + fx.Port, "key", "102", true, true);
            }
        }

        [Fact]
        public void SignUpAgreedMakesTheAccountAndItsLogonAsksForTheActivation()
        {
            using (var login = Login("tbRegName", "dave", "tbRegEmail", "dave@example.test", "tbRegPassword", "Dave#2024x", "tbRegConfirmPassword", "Dave#2024x"))
            using (var driver = new Driver())
            {
                Run(login, "btnSignUp_Click");
                // Waits for both messages, the creation message and then the not-activated one, in
                // that order.
                Assert.True(Pump(() => driver.Shown.Count == 2));
                Assert.Equal(new[] { "Your account has been created successfully.", DictUtil.GetResource("API.NotActivated") }, driver.Shown);
                // In a Controls collection index 0 is the front of the z-order, so pnlLog is the
                // panel in front.
                Assert.Equal(0, login.Controls.GetChildIndex(Get<Control>(login, "pnlLog")));
                // The log-on panel, not the sign-up one, with the new account's name.
                Assert.Equal(0, Get<Control>(login, "pnlTable").Controls.GetChildIndex(Get<Control>(login, "pnlSignin")));
                Assert.Equal("dave", Get<TextBox>(login, "tbUsername").Text);
            }
            Assert.Contains("Activate.aspx?user=dave&", fx.LastMailTo("dave@example.test"));
        }

        [Fact]
        public void LogonFromAComputerNotAuthorisedGoesOnOnceItIsAuthorised()
        {
            // erin signs up from another computer (127.0.0.2); this one asks to be authorised.
            string body = "username=erin&password=Erin%232024x&email=erin@example.test";
            using (var other = new System.Net.Sockets.TcpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.2"), 0)))
            {
                other.Connect("127.0.0.1", fx.Port);
                var writer = new StreamWriter(other.GetStream());
                // HTTP/1.0 makes the server close the connection after its answer, which lets
                // ReadToEnd return. The body is ASCII, so its character count is its byte count,
                // and %23 is the form-encoded '#'.
                writer.Write("POST /API/Account/SignUp.aspx HTTP/1.0\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + body.Length + "\r\n\r\n" + body);
                writer.Flush();
                Assert.Contains("RETURN_STATUS=0", new StreamReader(other.GetStream()).ReadToEnd());
            }
            // Opens the first http link in erin's last mail, the activation link, before she logs
            // on.
            new System.Net.WebClient().DownloadString(System.Text.RegularExpressions.Regex.Match(fx.LastMailTo("erin@example.test"), @"http://\S+").Value);
            using (var login = Login("tbUsername", "erin", "tbPassword", "Erin#2024x"))
            using (var driver = new Driver())
            {
                // When the authorisation window appears, it waits for the authorisation mail,
                // opens that mail's link and only then presses Continue.
                driver.Handle = f =>
                {
                    if (!(f is WebDeviceAuthorizationForm))
                        return false;
                    Assert.True(Pump(() => fx.LastMailTo("erin@example.test").Contains("AuthorizeWebDevice.aspx")));
                    new System.Net.WebClient().DownloadString(System.Text.RegularExpressions.Regex.Match(fx.LastMailTo("erin@example.test"), @"http://\S+").Value);
                    return Driver.Press(f, f.Controls.OfType<Button>().Single(b => b.Text == "Continue"));
                };
                Run(login, "btnLogin_Click");
                Assert.True(Pump(() => (main = Application.OpenForms.OfType<MainForm>().FirstOrDefault()) != null));
                Assert.Equal("erin", WellaNoSystem.Instance.username);
            }
        }

        [Fact]
        public void AfterALogOffTheRememberedAccountLogsOnByItselfAgain()
        {
            // Log Off marks the run and saves the configuration; the next start reads it back.
            Program.Conf.islogoff = true;
            Program.SaveConfig();
            // Reads the configuration file straight back, the way a new start would.
            var next = (ProgramConfig)XMLUtil.ReadXml(typeof(ProgramConfig), Program.GetUserFilePath("", Program.XML_CONFPATH), FileMode.Open);
            // Reset before the assertion, so a failure does not leave later tests logged off.
            Program.Conf.islogoff = false;
            // The saved file holds islogoff false even though it was true when SaveConfig ran.
            Assert.False(next.islogoff);
        }

        MainForm NewMain()
        {
            // Set before the window is made.
            Program.CurrentUserName = "alice";
            main = new MainForm();
            MainForm.Conf.MediaDirectory = media + Path.DirectorySeparatorChar;
            // Replaced after construction, so the camera and microphone lists start empty whatever
            // the constructor or earlier tests put in them.
            MainForm.Cameras = new List<objectsCamera>();
            MainForm.Microphones = new List<objectsMicrophone>();
            return main;
        }

        [Fact]
        public void WebcamIsAddedOnlyWhileTheAccountHasLicences()
        {
            NewMain();
            string cloud = Path.GetDirectoryName(fx.CameraDir("Gate"));
            Directory.Delete(cloud, true);
            // Three cameras of this computer record to the cloud: the free account's one licence
            // and the two over it that adding allows are used up.
            foreach (string name in new[] { "Gate", "Yard", "Door" })
            {
                fx.CameraDir(name);
                var oc = MainForm.NewCameraObject();
                oc.name = name;
                MainForm.Cameras.Add(oc);
                main._pnlCameras.Controls.Add(new CameraWindow(oc, false));
            }
            // Reloads the account, so its licence count sees the three cameras.
            StaticViewModels.VMCameraAccount.LoadSync();
            using (var driver = new Driver())
            {
                main.AddCamera();
                // Three cameras are in use against a maximum of one, and the refusal is the last
                // window answered.
                Assert.Equal("You don't have enough camera licenses (used 3 of max 1 camera licenses), Please order more camera licenses on SelneTor.com.", driver.Shown.Last());
            }
            // Nothing was added after the refusal.
            Assert.Equal(3, MainForm.Cameras.Count);

            // With the cloud folder emptied and the account reloaded, the same AddCamera succeeds;
            // the Driver presses Next once the add-webcam dialog is ready.
            Directory.Delete(cloud, true);
            StaticViewModels.VMCameraAccount.LoadSync();
            using (var driver = new Driver())
                main.AddCamera();
            objectsCamera webcam = MainForm.Cameras.Last();
            Assert.Equal(4, MainForm.Cameras.Count);
            Assert.Equal(3, webcam.settings.sourceindex);
            // The webcam is the first video input device on this computer.
            Assert.Equal(new FilterInfoCollection(FilterCategory.VideoInputDevice)[0].MonikerString, webcam.settings.videosourcestring);
            Assert.Contains(main._pnlCameras.Controls.OfType<CameraWindow>(), cw => cw.Camobject == webcam);
        }

        [Fact]
        public void CloudCamerasAreDrawnWithThumbnailsAndTheChosenOneIsDeleted()
        {
            NewMain();
            Directory.Delete(Path.GetDirectoryName(fx.CameraDir("Gate")), true);
            string gate = fx.CameraDir("Gate");
            fx.CameraDir("Yard");
            // Answers the password prompt with alice's password; windows handled here are not
            // recorded in Shown.
            Func<Form, bool> password = f =>
            {
                if (!(f is FormSecurePassword))
                    return false;
                Get<TextBox>(f, "tbPassword").Text = "Alice#2024";
                return Driver.Press(f, Driver.Find(f, "btnOK"));
            };
            using (var driver = new Driver { Handle = password })
            using (var cloud = new FormDeleteCloudCamera())
            {
                cloud.Show();
                var list = Get<ListView>(cloud, "listView1");
                // Both cloud cameras, Gate and Yard, are listed.
                Assert.True(Pump(() => list.Items.Count == 2));
                // Each item is drawn with the list's one Graphics and the ImageList's own thumbnail:
                // the second item's thumbnail is on the screen too.
                list.Refresh();
                Application.DoEvents();
                Rectangle item = list.Items[1].Bounds;
                var shot = new Bitmap(1, 1);
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(list.PointToScreen(new Point(item.Left + (item.Width - 10) / 2, item.Top + (item.Height - 45) / 2)), Point.Empty, shot.Size);
                // One screen pixel inside the second item is compared with pixel (72, 54) of the
                // second thumbnail. CopyFromScreen reads the screen itself, so this needs the list
                // to be uncovered on screen.
                Assert.Equal(((Bitmap)Get<ImageList>(cloud, "imageList1").Images[1]).GetPixel(72, 54).ToArgb(), shot.GetPixel(0, 0).ToArgb());
                // The item is chosen by its second column, the camera name.
                list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Gate").Selected = true;
                Run(cloud, "btdelete_Click");
                // Gate's folder is gone, and no message was shown on the way.
                Assert.True(Pump(() => !Directory.Exists(gate)));
                Assert.Empty(driver.Shown);
            }
        }

        [Fact]
        public void PublishedCameraGetsAShareAndItsLivePage()
        {
            NewMain();
            fx.CameraDir("Porch");
            var oc = MainForm.NewCameraObject();
            oc.name = "Porch";
            MainForm.Cameras.Add(oc);
            var cw = new CameraWindow(oc, false);
            using (var driver = new Driver())
            {
                cw.ShowPublish();
                // Waits for a message that carries a /modelive/ link.
                Assert.True(Pump(() => driver.Shown.Any(s => s.Contains("/modelive/"))));
                ShareListDetail share = null;
                // Single throws unless exactly one share has the path \Porch\.
                APIUtil.Instance.SyncAPIGetShareListDetail("/", r => share = r.ObjValue.Single(s => s.ObjPath == "\\Porch\\"));
                Assert.Equal("Porch", share.ShareName);
                Assert.True(cw.published);
                // The link shown holds the new share's parent ID, share ID and camera name.
                Assert.Contains("parentID" + share.ObjID + "/shareID" + share.ShareID + "/modelive/namePorch", driver.Shown.Last());
            }
        }

        [Fact]
        public void AfterAPasswordChangeOnlyTheNewPasswordPassesTheChecks()
        {
            fx.SignUpAndActivate("fay", "Fay#2024xy", "fay@example.test");
            // fay's credentials become the account the settings window works on.
            Assert.True(ApiStandIn.Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("fay", "Fay#2024xy", false, cb)).Result);
            using (var settings = new ControllerSettings(NewMain(), 2))
            using (var driver = new Driver())
            {
                settings.Show();
                Get<TextBox>(settings, "txtCurrentPswd").Text = "Fay#2024xy";
                // The chained assignment gives the new-password box and its confirmation the same
                // value.
                Get<TextBox>(settings, "txtnewpassword").Text = Get<TextBox>(settings, "txtconfirmPassword").Text = "Qz7#winter9";
                Run(settings, "buttonChangePassword_Click");
                Assert.True(Pump(() => driver.Shown.Contains("The password has been changed.")));
            }
            Assert.True(FormSecurePassword.IsAccountPassword("Qz7#winter9"));
            // Once changed, the old password fails the account check.
            Assert.False(FormSecurePassword.IsAccountPassword("Fay#2024xy"));
        }

        /// <summary>
        /// Makes the protected BaseExitAPP callable from the test.
        /// </summary>
        private class QuittingForm : FormBase
        {
            public void Quit()
            {
                BaseExitAPP();
            }
        }

        [Fact]
        public void WithThePasswordToQuitOnlyTheAccountPasswordQuits()
        {
            bool quit = false;
            // The quit is stopped at the first window it would close, so the tests go on.
            FormClosingEventHandler stop = (s, e) => { if (e.CloseReason == CloseReason.ApplicationExitCall) { quit = true; e.Cancel = true; } };
            Program.Conf.Quitwithpassword = true;
            Program.CurretnPassword = "Right#2024";
            using (var form = new QuittingForm())
            {
                form.Show();
                // A snapshot of the forms open now, so that the finally block removes the handler
                // from exactly these forms.
                var open = Application.OpenForms.Cast<Form>().ToList();
                open.ForEach(f => f.FormClosing += stop);
                try
                {
                    // The wrong password is tried first, so quit is still false then, and becomes
                    // true only with Right#2024.
                    foreach (string password in new[] { "wrong", "Right#2024" })
                    {
                        using (var driver = new Driver())
                        {
                            driver.Handle = f =>
                            {
                                var ask = Application.OpenForms.OfType<FormQuitSecurePassword>().FirstOrDefault();
                                // Any window other than the password dialog is answered by its
                                // only button, and then the password dialog is closed.
                                if (f != ask)
                                {
                                    // "Are you sure?" (Yes), then a wrong password's message (OK): its dialog then gives up.
                                    if (ask == null)
                                        return false;
                                    Driver.Press(f, f.Controls.OfType<Button>().Single());
                                    ask.BeginInvoke(new Action(ask.Close));
                                    return true;
                                }
                                ((TextBox)Driver.Find(ask, "tbPassword")).Text = password;
                                return Driver.Press(ask, Driver.Find(ask, "btnOK"));
                            };
                            form.Quit();
                            Assert.Equal(password != "wrong", quit);
                        }
                    }
                }
                finally
                {
                    open.ForEach(f => f.FormClosing -= stop);
                    Program.Conf.Quitwithpassword = false;
                }
            }
        }
    }
}
