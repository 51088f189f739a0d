using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using SecCamSystem;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using TALRORO.Common;
using WebApiServer;
using Xunit;

namespace Tests.SettingsTests
{
    // The settings work on statics (MainForm.Conf, Program.Conf, WellaNoSystem's host): these tests
    // run one at a time, each on a main window with its own camera and microphone lists.
    [CollectionDefinition("Settings", DisableParallelization = true)]
    public class SettingsCollection
    {
    }

    [Collection("Settings")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance (a GUID in "N" form, without dashes), so no two tests run under
        /// the same current user name.
        /// </summary>
        private readonly string user = "set_" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Ends in a directory separator, and the general page test expects the media text box to
        /// show exactly this string, separator included.
        /// </summary>
        private readonly string media = Path.Combine(Path.GetTempPath(), "set_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly MainForm main;

        public SettingsTests()
        {
            // Set before MainForm is built and the config is loaded, so both run under this test's
            // user name.
            Program.CurrentUserName = user;
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            main = new MainForm();
            MainForm.LoadConfig();
            // Set after LoadConfig so the loaded config cannot replace it; the camera and
            // microphone lists are reset after loading for the same reason.
            MainForm.Conf.MediaDirectory = media;
            MainForm.Cameras = new List<objectsCamera>();
            MainForm.Microphones = new List<objectsMicrophone>();
            Directory.CreateDirectory(media);
        }

        public void Dispose()
        {
            main.Dispose();
            // Deletes the whole folder that holds this user's config.xml, recursively, and then
            // the media folder; the window is disposed before either.
            string xml = Path.GetDirectoryName(Program.GetCameraAccountXMLPath("config.xml"));
            if (Directory.Exists(xml)) Directory.Delete(xml, true);
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }

        /// <summary>
        /// Reads a private instance field by name. GetField does not see private fields declared on
        /// base classes and returns null for an unknown name, which ends here in a
        /// NullReferenceException.
        /// </summary>
        private static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private ControllerSettings Open(int page)
        {
            // The page argument picks the settings page that opens: these tests use 0 for the
            // general page and 2 for the lock page.
            var settings = new ControllerSettings(main, page);
            settings.Show();
            // The page opens when the window is shown.
            Application.DoEvents();
            return settings;
        }

        /// <summary>Runs a handler of the window, closing the message boxes it shows.</summary>
        private static void Run(ControllerSettings settings, string handler)
        {
            // A WinForms timer ticks on the UI thread, and a modal box runs its own message loop,
            // so a tick can close a box that the handler is still waiting on; the timer checks
            // every 200 ms.
            using (var closer = new Timer { Interval = 200 })
            {
                closer.Tick += (s, e) =>
                {
                    // Closes every modal form except the settings window itself; ToList copies the
                    // forms first because closing one changes Application.OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is ControllerSettings)).ToList())
                    {
                        box.Close();
                    }
                };
                closer.Start();
                // The handlers are private, so they are looked up by name and called with a null
                // sender; an exception in a handler arrives wrapped in TargetInvocationException,
                // and the timer is disposed once the call returns.
                settings.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(settings, new object[] { null, EventArgs.Empty });
            }
        }

        [Fact]
        public void GeneralPageShowsAndSavesTheSettings()
        {
            // Preset so the test can see the page load it: NumericUpDown.Value is a decimal, so 9
            // shows as 9m.
            MainForm.Conf.DeleteFilesOlderThanDays = 9;
            Program.Conf.Enablemin = false;
            ControllerSettings settings = Open(0);
            Assert.Equal(9m, Get<NumericUpDown>(settings, "numDays").Value);
            Assert.Equal(media, Get<TextBox>(settings, "txtMediaDirectory").Text);
            Get<NumericUpDown>(settings, "numDays").Value = 30;
            Get<NumericUpDown>(settings, "dropMonitorTimeout").Value = 12;
            Get<CheckBox>(settings, "ckbPowerOffMonitor").Checked = true;
            Get<CheckBox>(settings, "cbEnablemin").Checked = true;
            Get<CheckBox>(settings, "ckbAutoUpdate").Checked = false;

            // Saves the page; closing the window afterwards writes the remaining settings, as the
            // XML checks below show.
            Run(settings, "buttonSaveDirectory_Click");
            settings.Close();

            Assert.Equal(30, MainForm.Conf.DeleteFilesOlderThanDays);
            Assert.Equal(12, MainForm.Conf.MonitorTurnedOffInMins);
            Assert.True(MainForm.Conf.EnableAutoTurnOffMonitor);
            Assert.True(Program.Conf.Enablemin);
            Assert.False(Program.Conf.AutoUpdate);
            // The main window saves the rest of its settings when the window closes (showControllerSettings).
            Assert.Contains("<MonitorTurnedOffInMins>12<", File.ReadAllText(Program.GetCameraAccountXMLPath("config.xml")));
            Assert.Contains("<Enablemin>true<", File.ReadAllText(Program.GetUserFilePath("", "config.xml")));
            // Reopening the page reads the saved values back, which shows they round-trip through
            // Conf.
            ControllerSettings again = Open(0);
            Assert.Equal(30m, Get<NumericUpDown>(again, "numDays").Value);
            Assert.True(Get<CheckBox>(again, "cbEnablemin").Checked);
            again.Close();
            // Program.Conf is static and saved to disk, so both flags are put back and saved.
            Program.Conf.Enablemin = false;
            Program.Conf.AutoUpdate = true;
            Program.SaveConfig();
        }

        [Fact]
        public void SettingTheFirstLockPasswordNeedsTwoEqualEntries()
        {
            // An empty password is the state in which no lock password is set yet, so the page
            // shows the set-password fields.
            MainForm.Conf.LockPassword = "";
            ControllerSettings settings = Open(2);
            Get<RadioButton>(settings, "radLockscreen").Checked = true;
            // No lock password yet: the set-password fields and their OK button come up.
            Assert.True(Get<Button>(settings, "btnOkSetLockPsd").Visible);
            Assert.False(Get<Button>(settings, "btnChange").Visible);
            Get<TextBox>(settings, "txtsetLockpsd").Text = "lock-1";
            Get<TextBox>(settings, "txtsetlockconifrmpsd").Text = "lock-2";
            // The two entries differ (lock-1 and lock-2), so the password stays empty.
            Run(settings, "btnOkSetLockPsd_Click");
            Assert.Equal("", MainForm.Conf.LockPassword);

            Get<TextBox>(settings, "txtsetlockconifrmpsd").Text = "lock-1";
            Run(settings, "btnOkSetLockPsd_Click");
            Assert.Equal("lock-1", MainForm.Conf.LockPassword);
            // Now set: back to changing it.
            Assert.True(Get<Button>(settings, "btnChange").Visible);
            Assert.False(Get<Button>(settings, "btnOkSetLockPsd").Visible);
            settings.Close();
            // Conf is static, so the password is cleared and later tests start with no lock
            // password.
            MainForm.Conf.LockPassword = "";
        }

        [Fact]
        public void UpdateCheckAsksTheServiceForTheNewestVersion()
        {
            string data = Path.Combine(Path.GetTempPath(), "update_" + Guid.NewGuid().ToString("N"));
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once and
            // the port is handed on to ApiServer.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string zip = "http://127.0.0.1:" + port + "/download/LorvoTor-99.1.zip";
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "settings.txt"), "LatestVersion=99.1.0.0\nLatestVersionUrl=" + zip + "\n");
            // Points the client's service address at that port; the other arguments are the same
            // as those the API tests pass.
            WellaNoSystem.Instance.StartApp("", "http://127.0.0.1:" + port, "key", "102", true, true);
            try
            {
                using (var server = new ApiServer(data, port))
                {
                    server.Start();
                    SecCamSystem.AutoUpdate.VersionInfo offer = SecCamSystem.AutoUpdate.GetServerVersion();
                    Assert.Equal("99.1.0.0", offer.SerVerNumber);
                    Assert.Equal(zip, offer.SerVerDFUrl);
                    // The current version is the file version of the assembly that contains
                    // MainForm.
                    Assert.Equal(FileVersionInfo.GetVersionInfo(typeof(MainForm).Assembly.Location).FileVersion, offer.CurrVerNumber);
                    Assert.True(string.Compare(offer.SerVerNumber, offer.CurrVerNumber, true) > 0);
                }
                // The service does not answer: nothing is offered.
                SecCamSystem.AutoUpdate.VersionInfo none = SecCamSystem.AutoUpdate.GetServerVersion();
                // With no answer, SerVerNumber is null, and string.Compare ranks null below any
                // string, so the result is negative and no update is offered.
                Assert.Null(none.SerVerNumber);
                Assert.False(string.Compare(none.SerVerNumber, none.CurrVerNumber, true) > 0);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }
    }
}
