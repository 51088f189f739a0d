/*
 * Drives the camera program's main window and its dialogs from xUnit tests. Each test builds a
 * MainForm for a fresh user name and temp media folder, and sets the static camera and microphone
 * lists. It then acts through public members or through private handlers reached by reflection,
 * and checks the grid rows, panel controls, saved XML and folders that result. The constructor
 * resets the statics before every test, and Dispose deletes the user's XML folder and the media
 * folder, so no test sees another's files. Some tests start local ONVIF and RTSP servers built
 * with port 0, read their Port afterwards, and use a Driver whose Handle answers the forms that
 * appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OnvifCamera;
using SecCamSystem;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using SecCamSystem.ViewModels;
using TALRORO.Common.Enums;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Tests.AccountTests;
using Xunit;
using static Tests.AccountTests.AccountTests;

namespace Tests.MainFormTests
{
    // The main window keeps its cameras and settings in statics (MainForm.Cameras, MainForm.Conf),
    // so its tests run alone.
    [CollectionDefinition("MainForm", DisableParallelization = true)]
    public class MainFormCollection
    {
    }

    [Collection("MainForm")]
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A new user name per test instance, so the account's folders that Dispose deletes belong
        /// to this test alone.
        /// </summary>
        private readonly string user = "mf_" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// A unique temp folder, kept with a trailing separator, that becomes MediaDirectory so
        /// recordings and cache folders land where Dispose removes them.
        /// </summary>
        private readonly string media = Path.Combine(Path.GetTempPath(), "mf_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly MainForm form;

        public MainFormTests()
        {
            // Set before the form is built, so the window is created for this test's user.
            Program.CurrentUserName = user;
            // Cleared before construction too, so no account left by an earlier test is seen while
            // the form is built.
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            form = new MainForm();
            // The service may not answer here: the account's folders are named after the user.
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            // Conf is reloaded for this user and then pointed at the temp media folder, and both
            // lists are replaced with empty ones, whatever the constructor loaded.
            MainForm.LoadConfig();
            MainForm.Conf.MediaDirectory = media;
            MainForm.Cameras = new List<objectsCamera>();
            MainForm.Microphones = new List<objectsMicrophone>();
        }

        public void Dispose()
        {
            form.Dispose();
            // The parent folder of this user's config.xml path; deleting it removes the files that
            // SaveConfig and SaveObjects wrote for this user.
            string xml = Path.GetDirectoryName(Program.GetCameraAccountXMLPath("config.xml"));
            if (Directory.Exists(xml)) Directory.Delete(xml, true);
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }

        /// <summary>
        /// Reads a named member of the window through the shared Get helper, with form as the
        /// target.
        /// </summary>
        private T Field<T>(string name)
        {
            return Get<T>(form, name);
        }

        /// <summary>
        /// An ONVIF camera with login admin/1234 and one profile, main at 640 x 480, whose stream
        /// URL points at the given RTSP port on loopback.
        /// </summary>
        private static OnvifCameraServer StartCamera(int rtspPort)
        {
            var camera = new OnvifCameraServer(0, "admin", "1234", CameraProfile.Parse(new[] { "main 640 480 15 512 rtsp://127.0.0.1:" + rtspPort + "/main" }));
            camera.Start();
            return camera;
        }

        [Fact]
        public void ScanListsTheWebcamAndTheOnvifCameraWithTheirPreviews()
        {
            // As the program's start sets it (Program.Main): the camera's requests each hold a connection.
            ServicePointManager.DefaultConnectionLimit = 1000;
            // The RTSP server starts first so its Port can be written into the ONVIF camera's
            // profile URL.
            using (var rtsp = new RtspServer(0, "admin", "1234", CameraProfile.Parse(new[] { "main 640 480 15 512 rtsp://127.0.0.1/main" })))
            using (var camera = StartCamera(rtsp.Port))
            using (var scan = new FormAutoScanandAdd(new objectsCamera()))
            using (var silent = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // A device that takes connections and never answers: the sweep waits for it (6 s) as for the other
                // addresses of a network, so the webcam's first frame comes during the sweep (rows are listed only
                // then), also when it is the run's first webcam and the ONVIF camera answers at once.
                silent.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                silent.Listen(10);
                // Reading Handle creates the dialog's window handle even though the dialog is
                // never shown.
                IntPtr made = scan.Handle;
                // Only these two ports are swept: the ONVIF camera's and the silent socket's.
                scan.ScanPorts = new List<int> { camera.Port, ((IPEndPoint)silent.LocalEndPoint).Port };
                Get<TextBox>(scan, "tbPassword").Text = "1234";
                Run(scan, "btnSearch_Click");
                var rows = Get<DataGridView>(scan, "dgvCameraList").Rows.Cast<DataGridViewRow>();
                // Both rows must reach the Note tag "finished"; if they don't, the message lists
                // each row's type and tag.
                Assert.True(Pump(() => rows.Count() == 2 && rows.All(r => "finished".Equals(r.Cells["Note"].Tag))),
                    string.Join(", ", rows.Select(r => r.Cells["Type"].Value + " " + r.Cells["Note"].Tag)));
                // Sorted ordinally so arrival order doesn't matter; "Webcam" sorts before "onvif"
                // because upper-case letters come first.
                Assert.Equal(new[] { "Webcam", "onvif" }, rows.Select(r => (string)r.Cells["Type"].Value).OrderBy(t => t, StringComparer.Ordinal));
                Assert.All(rows, r => Assert.True(((System.Drawing.Image)r.Cells["Preview"].Value).Width <= 100));

                // The user stops the search, then retries the ONVIF row with the login typed into it: the camera is
                // asked again at the port the search found it on.
                typeof(FormAutoScanandAdd).GetMethod("StopSearching", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scan, new object[] { true });
                var grid = Get<DataGridView>(scan, "dgvCameraList");
                DataGridViewRow onvif = rows.Single(r => "onvif".Equals(r.Cells["Type"].Value));
                onvif.Cells["Username"].Value = "admin";
                onvif.Cells["Password"].Value = "1234";
                // The current cell is set as a click would set it, before the handler is called
                // with the same column and row.
                grid.CurrentCell = onvif.Cells["Research"];
                using (var driver = new Driver())
                {
                    typeof(FormAutoScanandAdd).GetMethod("dgvCameraList_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(scan, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns["Research"].Index, onvif.Index) });
                    // With no Handle set on the Driver, the test expects its Shown list to stay
                    // empty during the retry.
                    Assert.Empty(driver.Shown);
                }
                // After the retry the Research cell is empty and the row's Tag carries the camera
                // found at the ONVIF port.
                Assert.Null(onvif.Cells["Research"].Value);
                Assert.Equal(camera.Port, ((ONVIF.Data.IPCamera)onvif.Tag).Port);
            }
        }

        [Fact]
        public void RemoveAsksAndDeletesTheRecordingsOnlyWhenTicked()
        {
            var gate = MainForm.NewCameraObject();
            gate.name = "Gate";
            var yard = MainForm.NewCameraObject();
            yard.name = "Yard";
            gate.settings.IsStopCamera = yard.settings.IsStopCamera = true;
            MainForm.Cameras = new List<objectsCamera> { gate, yard };
            // A save and a reload give the panel one CameraWindow per saved camera, in list order,
            // so windows[0] is Gate and windows[1] is Yard.
            form.SaveObjects(false);
            form.LoadObjects();
            var windows = form._pnlCameras.Controls.OfType<CameraWindow>().ToList();
            foreach (CameraWindow cw in windows)
                Directory.CreateDirectory(Path.Combine(cw.VideoCacheFolder, "2024-01-01"));
            string gateFolder = windows[0].VideoCacheFolder, yardFolder = windows[1].VideoCacheFolder;
            // Builds a dialog answer that sets ckbDeleteFiles and presses the named button; for
            // example answer(true, "No") ticks deletion and then declines.
            Func<bool, string, Func<Form, bool>> answer = (tick, button) => f =>
            {
                ((CheckBox)Driver.Find(f, "ckbDeleteFiles")).Checked = tick;
                return Driver.Press(f, f.Controls.OfType<Button>().Single(b => b.Text == button));
            };
            // Declining keeps both windows and leaves Gate in objects.xml, even with the box
            // ticked.
            using (var driver = new Driver { Handle = answer(true, "No") })
                windows[0].ShowRemove();
            Assert.Equal(2, form._pnlCameras.Controls.Count);
            Assert.Contains("<name>Gate</name>", File.ReadAllText(Program.GetCameraAccountXMLPath("objects.xml")));
            // Yes with the box ticked removes Gate along with its folder; Yes with it clear
            // removes Yard but keeps its folder, as the final asserts check.
            using (var driver = new Driver { Handle = answer(true, "Yes") })
                windows[0].ShowRemove();
            using (var driver = new Driver { Handle = answer(false, "Yes") })
                windows[1].ShowRemove();
            Assert.Empty(form._pnlCameras.Controls);
            Assert.Empty(MainForm.Cameras);
            Assert.DoesNotContain("<name>", File.ReadAllText(Program.GetCameraAccountXMLPath("objects.xml")));
            Assert.False(Directory.Exists(gateFolder));
            Assert.True(Directory.Exists(yardFolder));
        }

        [Fact]
        public void PtzMovesTheSelectedCameraOfItsModelWithItsLogin()
        {
            // The camera's requests are read from console output; the writer is wrapped in
            // Synchronized because the writes can come from threads other than the test's.
            var asked = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(asked));
            // The models are read as the program reads them after its first start, which copies its XML\ (here the
            // test's folder holds the program's files) into the data folder (Program.EnsureInstall).
            TALRORO.Common.Util.FileSystemUtil.CopyAllFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Program.XML_FOLDER),
                Program.AppDataPath + Program.XML_FOLDER, true, false, true, default(FileAttributes));
            // No RTSP server is started here; the PTZ commands go only to the ONVIF server,
            // reached at its own port.
            using (var camera = StartCamera(554))
            {
                var dome = MainForm.NewCameraObject();
                dome.settings.IP = "127.0.0.1";
                dome.settings.IPPort = camera.Port;
                dome.settings.login = "admin";
                dome.settings.password = "1234";
                var domeWindow = new CameraWindow(dome, false);
                var fixedWindow = new CameraWindow(MainForm.NewCameraObject(), false);
                form._pnlCameras.Controls.Add(domeWindow);
                form._pnlCameras.Controls.Add(fixedWindow);
                // Entry 1 of cbPTZ, applied by Finish, gives the dome window's camera a PTZ model;
                // the other window keeps its new-camera settings.
                using (var settings = new CameraSettings(domeWindow, 0))
                {
                    settings.LoadData();
                    Get<ComboBox>(settings, "cbPTZ").SelectedIndex = 1;
                    settings.Finish();
                }
                // The dome becomes the tool's camera before the header handler opens the tool,
                // which the test then reads from _ptzTool.
                form.PTZToolUpdate(domeWindow);
                Run(form, "header1_PTZClick");
                var ptz = Field<PTZControllerForm>("_ptzTool");
                try
                {
                    foreach (string button in new[] { "Up", "Zoom +" })
                        ptz.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                    // Waits for the zoom request, then expects the up request as well; channel=0
                    // and (admin) show that the dome's login was used.
                    Assert.True(Pump(() => asked.ToString().Contains("PTZ zoom=in&channel=0 (admin)")));
                    Assert.Contains("PTZ move=up&channel=0 (admin)", asked.ToString());
                    // Switching to the fixed window, which has no PTZ model, changes the status
                    // text instead of sending commands.
                    form.PTZToolUpdate(fixedWindow);
                    Assert.Equal("This camera has no PTZ control.", Get<Label>(ptz, "lblStatus").Text);
                }
                finally
                {
                    // The console is restored first, even when an assertion fails, so later tests
                    // write to the real console.
                    Console.SetOut(console);
                    Run(form, "header1_PTZClick");
                }
            }
        }

        [Fact]
        public void CamerasAndLayoutComeBackAfterARestart()
        {
            // A 3 x 3 user-defined layout is saved before the objects, so both files exist for the
            // reload.
            MainForm.Conf.LayoutMode = (int)EnumLayout.UserDefined;
            MainForm.Conf.LayoutMode_rows = 3;
            MainForm.Conf.LayoutMode_cols = 3;
            MainForm.SaveConfig();
            var gate = MainForm.NewCameraObject();
            gate.name = "Gate";
            gate.settings.IsStopCamera = true;
            MainForm.Cameras = new List<objectsCamera> { gate };
            MainForm.Microphones = new List<objectsMicrophone> { MainForm.NewMicrophone(4) };
            form.SaveObjects(false);

            // The in-memory list is dropped and Conf reloaded, so every value checked below comes
            // from the saved files.
            MainForm.Cameras = null;
            MainForm.LoadConfig();
            form.LoadObjects();

            Assert.Equal(3, MainForm.Conf.LayoutMode_rows);
            Assert.Equal("Gate", Assert.Single(MainForm.Cameras).name);
            Assert.Single(MainForm.Microphones);
            CameraWindow cw = Assert.Single(form._pnlCameras.Controls.OfType<CameraWindow>());
            // The reloaded window wraps the very object held in the reloaded list.
            Assert.Same(MainForm.Cameras[0], cw.Camobject);
            Assert.Equal(3, form._pnlCameras.RowNum);
            // One camera loaded counts as one local licence in use.
            Assert.Equal(1, StaticViewModels.VMCameraAccount.LocalUsedLicences);
        }

        [Fact]
        public void StorageManagementDeletesExpiredRecordingsOnly()
        {
            // A 7-day limit; the old day is 30 days back, well past it, while today's folder is
            // inside it.
            MainForm.Conf.DeleteFilesOlderThanDays = 7;
            DateTime old = DateTime.Now.AddDays(-30);
            string camera = form.GetCacheDirectory(EnumFolderType.CloudRecording, "Gate");
            string oldDay = Path.Combine(camera, old.ToString("yyyy-MM-dd"));
            string today = Path.Combine(camera, DateTime.Now.ToString("yyyy-MM-dd"));
            Directory.CreateDirectory(oldDay);
            Directory.CreateDirectory(today);
            string clip = Path.Combine(oldDay, "Alarm_old.mp4"), list = Path.Combine(oldDay, "files.xml"), fresh = Path.Combine(today, "Alarm_new.mp4");
            foreach (string f in new[] { clip, list, fresh })
                File.WriteAllBytes(f, new byte[] { 1, 2, 3 });
            // The age is backdated through timestamps on both the files and the day folder, since
            // the folder's name alone may not be what is checked.
            File.SetLastWriteTime(clip, old);
            File.SetLastWriteTime(list, old);
            Directory.SetLastWriteTime(oldDay, old);
            Directory.SetCreationTime(oldDay, old);

            typeof(MainForm).GetMethod("DeleteOldFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

            // Only the expired clip goes: files.xml in the same old folder stays, and so does
            // today's clip.
            Assert.False(File.Exists(clip));
            Assert.True(File.Exists(list));
            Assert.True(File.Exists(fresh));
        }

        [Fact]
        public void OnlyTheLockPasswordOrElseTheAccountPasswordUnlocks()
        {
            Program.CurretnPassword = "account-pw";
            // With no lock password, the account password unlocks but an empty entry does not.
            MainForm.Conf.LockPassword = "";
            Assert.True(FormUnlock.IsRightPassword("account-pw"));
            Assert.False(FormUnlock.IsRightPassword(""));
            // Once a lock password is set, it alone unlocks and the account password is refused.
            MainForm.Conf.LockPassword = "lock-pw";
            Assert.True(FormUnlock.IsRightPassword("lock-pw"));
            Assert.False(FormUnlock.IsRightPassword("account-pw"));
            Program.CurretnPassword = "";
            MainForm.Conf.LockPassword = "";
            // With both passwords empty, an empty entry is still refused.
            Assert.False(FormUnlock.IsRightPassword(""));
        }

        [Fact]
        public void AccountStateShowsMissingLicencesAndTheFreePlan()
        {
            // A paid account with the expiry set far ahead and one licence, checked against two
            // cameras below.
            var account = new AccountBalance4Camera { Name = user, UserType = "Paid User", LicenceSum = 1, ExpirationDate = "12/31/9999 11:59:59 PM" };
            StaticViewModels.VMCameraAccount.CameraAccount = account;
            MainForm.Cameras = new List<objectsCamera> { MainForm.NewCameraObject(), MainForm.NewCameraObject() };
            var freetry = Field<LinkLabel>("freetryInfo");
            var order = Field<LinkLabel>("linkOrder");
            // Taken off the window, which is not shown, so Visible is the labels' own.
            freetry.Parent = null;
            order.Parent = null;

            // Licence use is switched on before each Refreshing call reads the account and camera
            // count.
            form.isuselicense = true;
            form.Refreshing();
            Assert.True(order.Visible);
            // Two cameras on one licence show "used 2 of max 1" and the order link.
            Assert.Contains("used 2 of max 1", freetry.Text);

            // With two licences the shortfall is gone and the free-try label hides.
            account.LicenceSum = 2;
            form.Refreshing();
            Assert.False(freetry.Visible);

            // The free plan shows the order link again, now with the cloud-recording text.
            account.UserType = "Free";
            form.Refreshing();
            Assert.True(order.Visible);
            Assert.Contains("Order a cloud recording service", order.Text);
        }

        [Fact]
        public void StartedByTheServiceTheWindowLoadsHiddenAndItsCamerasRun()
        {
            var webcam = MainForm.NewCameraObject();
            webcam.settings.videosourcestring = new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice)[0].MonikerString;
            webcam.settings.sourceindex = 3;
            MainForm.Cameras = new List<objectsCamera> { webcam };
            // The webcam is saved so that the window built in service mode loads it from the file.
            form.SaveObjects(false);
            Program.RunningInService = true;
            MainForm service = null;
            try
            {
                service = new MainForm();
                // Set again after the second window is built, as in the constructor, so its
                // recordings also go to the temp folder.
                MainForm.Conf.MediaDirectory = media;
                service.Show();
                CameraWindow cw = service._pnlCameras.Controls.OfType<CameraWindow>().Single();
                // A painted frame shows that the camera runs, while the window itself stays
                // hidden.
                Assert.True(Pump(() => cw.paintFrame != null && !service.Visible));
                Assert.False(service.ShowInTaskbar);
            }
            finally
            {
                // The statics are put back so that later tests build a normal window with the
                // shutdown flag off.
                Program.RunningInService = false;
                if (service != null)
                {
                    service.Exit();
                    service.Dispose();
                }
                TALRORO.Common.WellaNoSystem.Instance.IsShuttingDown = false;
            }
        }
    }
}
