using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using OnvifCamera;
using SecCamSystem;
using SecCamSystem.Controls;
using SecCamSystem.Forms;
using TALRORO.Common.Enums;
using Xunit;
using static Tests.AccountTests.AccountTests;

namespace Tests.CamDlgTests
{
    public class CamDlgTests
    {
        private static OnvifCameraServer StartCamera()
        {
            var camera = new OnvifCameraServer(0, "admin", "1234", CameraProfile.Parse(new[] { "main 640 480 15 512 rtsp://127.0.0.1:554/main" }));
            camera.Start();
            return camera;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>An HTTP server on 127.0.0.1: /snap.jpg is a picture, anything else 404.</summary>
        private static HttpListener StartHttp(out string root)
        {
            root = "http://127.0.0.1:" + FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            var l = listener;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = l.GetContext(); } catch (Exception) { return; }
                    if (ctx.Request.Url.AbsolutePath == "/snap.jpg")
                    {
                        var ms = new MemoryStream();
                        using (var bmp = new Bitmap(8, 8)) bmp.Save(ms, ImageFormat.Jpeg);
                        ctx.Response.ContentType = "image/jpeg";
                        ctx.Response.OutputStream.Write(ms.ToArray(), 0, (int)ms.Length);
                    }
                    else
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    ctx.Response.Close();
                }
            });
            return listener;
        }

        [Fact]
        public void ProbingAnAddressTellsWorkingRefusedAndMissing()
        {
            EnumVideoSourceType type;
            using (var camera = StartCamera())
            {
                Assert.Equal(EnumResponseType.OK, FormAddIPCamera.getResponse(out type, "onvif", camera.DeviceServiceUrl, "admin", "1234", true, "", ""));
                Assert.Equal(EnumVideoSourceType.ONVIF, type);
                Assert.Equal(EnumResponseType.UNAUTHORIZED, FormAddIPCamera.getResponse(out type, "onvif", camera.DeviceServiceUrl, "admin", "wrong", true, "", ""));
            }
            string root;
            using (StartHttp(out root))
            {
                Assert.Equal(EnumResponseType.OK, FormAddIPCamera.getResponse(out type, "", root + "snap.jpg", "", "", true, "", ""));
                Assert.Equal(EnumVideoSourceType.IPCAMERA, type);
                Assert.Equal(EnumResponseType.NOT_FOUND, FormAddIPCamera.getResponse(out type, "", root + "video.cgi", "", "", true, "", ""));
            }
            Assert.Equal(EnumResponseType.NOT_FOUND, FormAddIPCamera.getResponse(out type, "", "http://127.0.0.1:" + FreePort() + "/", "", "", true, "", ""));
        }

        [Fact]
        public void OnvifCameraAnsweringOnItsStreamAddressIsAdded()
        {
            int rtspPort = FreePort();
            var profiles = CameraProfile.Parse(new[] { "main 640 480 15 512 rtsp://127.0.0.1:" + rtspPort + "/main" });
            using (new RtspServer(rtspPort, "admin", "1234", profiles))
            using (var camera = new OnvifCameraServer(0, "admin", "1234", profiles))
            using (var form = new FormAddIPCamera(new objectsCamera()))
            {
                camera.Start();
                IntPtr made = form.Handle;
                Get<TextBox>(form, "tbAddress").Text = "127.0.0.1";
                Get<NumericUpDown>(form, "numPort").Value = camera.Port;
                Get<TextBox>(form, "tbUsername").Text = "admin";
                Get<TextBox>(form, "tbPassword").Text = "1234";
                Run(form, "btnConnect_Click");
                Assert.True(Pump(() => Get<Button>(form, "btnOK").Enabled), Get<Label>(form, "lblStatus").Text);
                Run(form, "btnOK_Click");
                Assert.Equal("rtsp://admin:1234@127.0.0.1:" + rtspPort + "/main", form.Camobject.settings.videosourcestring);
                Assert.Equal((int)EnumVideoSourceType.ONVIF, form.Camobject.settings.sourceindex);
            }
        }

        private class ScanProbe : FormAddIPCamera
        {
            public readonly List<string> Found = new List<string>();
            public readonly ManualResetEvent Reported = new ManualResetEvent(false);

            public ScanProbe() : base(new objectsCamera()) { }

            protected override void addDevice(string ipaddress, int iport, string hostname, string authUsername, string authPassword, string protocolType, string url = "", string cameraType = "")
            {
                lock (Found) Found.Add(ipaddress + ":" + iport + " " + protocolType + " " + url);
                Reported.Set();
            }
        }

        [Fact]
        public void NetworkScanFindsTheOnvifCameraOnThisMachine()
        {
            using (var camera = StartCamera())
            using (var form = new ScanProbe())
            {
                // Dict.xml limits the scan to 127.0.0.1 too.
                Assert.Equal("127.0.0.1/32", form.ScanSubnet);
                form.ScanSubnet = "127.0.0.1/32";
                form.ScanPorts = new List<int> { camera.Port, FreePort() };
                form.ScanNetwork();
                Assert.True(form.Reported.WaitOne(20000));
                form.stopScanNetwork();
                Assert.Equal(new[] { "127.0.0.1:" + camera.Port + " onvif " + camera.DeviceServiceUrl }, form.Found);
            }
        }

        [Fact]
        public void SettingsLoadedAndFinishedKeepTheCamera()
        {
            // The path MainForm.InitialNewCamera takes without showing the dialog.
            var oc = new objectsCamera { name = "Gate" };
            oc.dateformatindex = 3;
            oc.detector.motionzones = new[] { new objectsCameraDetectorZone { left = 10, top = 20, width = 30, height = 40 } };
            oc.schedule.active = true;
            oc.schedule.entries = new[] { new objectsCameraScheduleEntry { daysofweek = "1,2", start = "08:00", stop = "17:00", EventContent = "" } };
            oc.detector.recordwithoutmotion = true;
            using (var settings = new CameraSettings(new CameraWindow(oc, false), 0) { IsNewCamera = true })
            {
                settings.LoadData();
                settings.Finish();
            }
            Assert.Equal("Gate", oc.name);
            Assert.Equal("dd/MM/yyyy HH:mm:ss", oc.format);
            Assert.Equal(30, oc.detector.motionzones.Single().width);
            Assert.True(oc.schedule.active);
            Assert.Equal("1,2 08:00-17:00", string.Join(";", oc.schedule.entries.Select(e => e.daysofweek + " " + e.start + "-" + e.stop)));
            Assert.True(oc.detector.recordwithoutmotion);
            Assert.Equal(5, oc.recorder.framerate);
            Assert.Equal(5000, oc.recorder.frequency);
        }
    }
}
