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
using TALRORO.Common.Enums;
using TALRORO.WindowsPhoneDataEntities.MOD;
using Xunit;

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
        private readonly string user = "mf_" + Guid.NewGuid().ToString("N");
        private readonly string media = Path.Combine(Path.GetTempPath(), "mf_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly MainForm form;

        public MainFormTests()
        {
            Program.CurrentUserName = user;
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            form = new MainForm();
            // The service may not answer here: the account's folders are named after the user.
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            MainForm.LoadConfig();
            MainForm.Conf.MediaDirectory = media;
            MainForm.Cameras = new List<objectsCamera>();
            MainForm.Microphones = new List<objectsMicrophone>();
        }

        public void Dispose()
        {
            form.Dispose();
            string xml = Path.GetDirectoryName(Program.GetCameraAccountXMLPath("config.xml"));
            if (Directory.Exists(xml)) Directory.Delete(xml, true);
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }

        private T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void CamerasAndLayoutComeBackAfterARestart()
        {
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

            MainForm.Cameras = null;
            MainForm.LoadConfig();
            form.LoadObjects();

            Assert.Equal(3, MainForm.Conf.LayoutMode_rows);
            Assert.Equal("Gate", Assert.Single(MainForm.Cameras).name);
            Assert.Single(MainForm.Microphones);
            CameraWindow cw = Assert.Single(form._pnlCameras.Controls.OfType<CameraWindow>());
            Assert.Same(MainForm.Cameras[0], cw.Camobject);
            Assert.Equal(3, form._pnlCameras.RowNum);
            Assert.Equal(1, StaticViewModels.VMCameraAccount.LocalUsedLicences);
        }

        [Fact]
        public void StorageManagementDeletesExpiredRecordingsOnly()
        {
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
            File.SetLastWriteTime(clip, old);
            File.SetLastWriteTime(list, old);
            Directory.SetLastWriteTime(oldDay, old);
            Directory.SetCreationTime(oldDay, old);

            typeof(MainForm).GetMethod("DeleteOldFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

            Assert.False(File.Exists(clip));
            Assert.True(File.Exists(list));
            Assert.True(File.Exists(fresh));
        }

        [Fact]
        public void OnlyTheLockPasswordOrElseTheAccountPasswordUnlocks()
        {
            Program.CurretnPassword = "account-pw";
            MainForm.Conf.LockPassword = "";
            Assert.True(FormUnlock.IsRightPassword("account-pw"));
            Assert.False(FormUnlock.IsRightPassword(""));
            MainForm.Conf.LockPassword = "lock-pw";
            Assert.True(FormUnlock.IsRightPassword("lock-pw"));
            Assert.False(FormUnlock.IsRightPassword("account-pw"));
            Program.CurretnPassword = "";
            MainForm.Conf.LockPassword = "";
            Assert.False(FormUnlock.IsRightPassword(""));
        }

        [Fact]
        public void AccountStateShowsMissingLicencesAndTheFreePlan()
        {
            var account = new AccountBalance4Camera { Name = user, UserType = "Paid User", LicenceSum = 1, ExpirationDate = "12/31/9999 11:59:59 PM" };
            StaticViewModels.VMCameraAccount.CameraAccount = account;
            MainForm.Cameras = new List<objectsCamera> { MainForm.NewCameraObject(), MainForm.NewCameraObject() };
            var freetry = Field<LinkLabel>("freetryInfo");
            var order = Field<LinkLabel>("linkOrder");
            // Taken off the window, which is not shown, so Visible is the labels' own.
            freetry.Parent = null;
            order.Parent = null;

            form.isuselicense = true;
            form.Refreshing();
            Assert.True(order.Visible);
            Assert.Contains("used 2 of max 1", freetry.Text);

            account.LicenceSum = 2;
            form.Refreshing();
            Assert.False(freetry.Visible);

            account.UserType = "Free";
            form.Refreshing();
            Assert.True(order.Visible);
            Assert.Contains("Order a cloud recording service", order.Text);
        }
    }
}
