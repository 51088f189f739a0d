using System;
using System.Collections.Generic;
using System.Linq;
using ONVIF;
using ONVIF.Data;
using OnvifCamera;
using Xunit;

namespace Tests.OnvifTests
{
    public class OnvifTests
    {
        // A camera (user admin / 1234) with a main stream and a sub stream that names the unreachable host 0.0.0.0.
        private static OnvifCameraServer StartCamera()
        {
            // Each profile line gives the token, width, height, frame rate, bitrate and stream
            // URI, in the same order the profile assertion formats them; port 0 leaves the choice
            // of port to the server, which is read back later as server.Port.
            var camera = new OnvifCameraServer(0, "admin", "1234", CameraProfile.Parse(new[] {
                "main 1920 1080 25 4096 rtsp://127.0.0.1:554/main",
                "sub 640 480 15 512 rtsp://0.0.0.0:554/sub" }));
            camera.Start();
            return camera;
        }

        [Fact]
        public void ReadsProfilesAndStreamUris()
        {
            using (var server = StartCamera())
            {
                var ipcamera = new IPCamera { PresentantionUrl = server.DeviceServiceUrl, Username = "admin", Password = "1234", ProtocalType = "onvif" };
                bool unauthorized;
                List<Profile> profiles = ONVIFManager.GetIPCameraProfiles(ipcamera, out unauthorized);
                Assert.False(unauthorized);
                // Each profile is flattened to token:WxH@fps/bitrate, for example
                // main:1920x1080@25/4096, and the results are compared in order.
                Assert.Equal(new[] { "main:1920x1080@25/4096", "sub:640x480@15/512" },
                    profiles.Select(p => p.ProfileToken + ":" + p.ResolutionWidth + "x" + p.ResolutionHeight + "@" + p.Framerate + "/" + p.Bitrate));

                var op = new OnvifIPCameraOperator(ipcamera);
                Assert.Equal("http://127.0.0.1:" + server.Port + "/onvif/media_service", op.GetCapabilitiesURL()["Media"]);
                Assert.Equal("rtsp://127.0.0.1:554/main", op.GetStreamUri("main"));
                // The camera's unreachable host is replaced by the one it was reached at.
                Assert.Equal(new[] { "rtsp://127.0.0.1:554/main", "rtsp://127.0.0.1:554/sub" }, op.GetAvailableStreamUris());
                // An unknown profile token gives null, not an exception.
                Assert.Null(op.GetStreamUri("nosuchprofile"));
            }
        }

        [Fact]
        public void WrongPasswordIsNoPermission()
        {
            using (var server = StartCamera())
            {
                var ipcamera = new IPCamera { PresentantionUrl = server.DeviceServiceUrl, Username = "admin", Password = "wrong", ProtocalType = "onvif" };
                bool unauthorized;
                var profiles = ONVIFManager.GetIPCameraProfiles(ipcamera, out unauthorized);
                Assert.True(unauthorized);
                // A refused login gives an empty list, not null, with unauthorized set to true.
                Assert.Empty(profiles);
                Assert.Null(new OnvifIPCameraOperator(ipcamera).GetStreamUri("main"));
            }
        }

        [Fact]
        public void CameraKnownByAddressIsAskedAtDeviceService()
        {
            // As the add-camera dialog's retry builds it: address and port, no service address.
            using (var server = StartCamera())
            {
                var ipcamera = new IPCamera { IPAddress = "127.0.0.1", Port = server.Port, PresentantionUrl = "", Username = "admin", Password = "1234", ProtocalType = "onvif" };
                bool unauthorized;
                Assert.Equal(2, ONVIFManager.GetIPCameraProfiles(ipcamera, out unauthorized).Count);
                // The call fills in PresentantionUrl on the camera object it was passed.
                Assert.Equal(server.DeviceServiceUrl, ipcamera.PresentantionUrl);
            }
        }
    }
}
