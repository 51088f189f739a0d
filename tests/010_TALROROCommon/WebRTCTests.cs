using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json.Linq;
using TALRORO.Common;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using WebRtc.NET;
using Xunit;
using static TALRORO.Common.WebRTC.SignalRConnHub;

namespace Tests.WebRTCTests
{
    // The signalling hub stand-in (stubs/SignalRHub, run with dotnet) on the port of Dict.xml's signalrhost.
    public sealed class HubStandIn : IDisposable
    {
        public static readonly string Url = DictUtil.GetValue("signalrhost");
        readonly Process process;

        public HubStandIn()
        {
            Uri uri = new Uri(Url);
            // The stub's DLL is found three folders above the test output folder and must already
            // be built.
            string dll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/SignalRHub/bin/Debug/SignalRHub.dll"));
            Assert.True(File.Exists(dll), dll + " is not built");
            // Standard output is redirected and read asynchronously, so the hub cannot stall on a
            // full output pipe.
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + uri.Port) { UseShellExecute = false, RedirectStandardOutput = true });
            process.BeginOutputReadLine();
            // This polls a TCP connect up to 200 times, 100 ms apart (about 20 s), and fails early
            // if the hub process has exited.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", uri.Port))
                        break;
                }
                catch (SocketException)
                {
                    Assert.True(i < 200 && !process.HasExited, "hub did not start");
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            // The wait for exit is bounded at 5 s, so disposal cannot hang.
            process.WaitForExit(5000);
        }
    }

    // A remote viewer: registers its id with the hub and keeps what cameras send it. Calls run off the
    // test thread, which may hold a WinForms synchronization context.
    public sealed class Viewer : IDisposable
    {
        public readonly string Id;
        readonly HubConnection conn;
        /// <summary>
        /// Messages arrive on hub threads, and the blocking collection lets Next wait on them with
        /// a timeout.
        /// </summary>
        readonly BlockingCollection<JObject> inbox = new BlockingCollection<JObject>();

        public Viewer(string id, string account)
        {
            Id = id;
            conn = new HubConnectionBuilder().WithUrl(HubStandIn.Url).Build();
            // Each received message is parsed as JSON, and the sender's id is added under "from".
            conn.On<string, string, string>("Receive", (from, to, m) => { JObject o = JObject.Parse(m); o["from"] = from; inbox.Add(o); });
            Task.Run(() => conn.StartAsync()).Wait();
            // Register must answer with exactly the id that was given.
            Assert.Equal(new[] { id }, Task.Run(() => conn.InvokeAsync<string[]>("Register", "viewer", account, new[] { id }, null, false)).Result);
        }

        public void Send(string camera, JObject msg)
        {
            Assert.True(TrySend(camera, msg), camera + " is not registered");
        }

        public bool TrySend(string camera, JObject msg)
        {
            // Send returns false when the camera id is not registered with the hub, which Send
            // above turns into a failed assertion.
            return Task.Run(() => conn.InvokeAsync<bool>("Send", camera, Id, msg.ToString())).Result;
        }

        // The next message of a type; others before it are dropped.
        public JObject Next(string type)
        {
            JObject m;
            // Each take waits up to 20 s, and the wait restarts after every unwanted message.
            while (inbox.TryTake(out m, 20000))
            {
                if ((string)m["type"] == type)
                    return m;
            }
            throw new TimeoutException("no " + type);
        }

        public void Dispose()
        {
            Task.Run(() => conn.DisposeAsync()).Wait();
        }
    }

    public class WebRTCTests : IClassFixture<HubStandIn>
    {
        /// <summary>
        /// A null username becomes the empty account.
        /// </summary>
        static readonly string Account = WellaNoSystem.Instance.username ?? "";

        // The program's server as MainForm starts it, its camera registered once the hub is reached.
        static WebRTCServerSignalR StartServer(string cameraId)
        {
            var cams = new List<WebRTCServerSignalR.CameraSource> { new WebRTCServerSignalR.CameraSource { name = "Front", ID = cameraId, width = 64, height = 48, captureFps = 5 } };
            var server = new WebRTCServerSignalR("camera", new string[1], cams, true, "Tests");
            var registered = new BlockingCollection<string[]>();
            // Only successful registrations are recorded. Once camera ids are registered, the
            // camera is reported as live-viewing.
            server.Registed += (ok, ids) => { if (ok) registered.Add(ids); };
            server.RegisterCameraIDs += ok => server.UpdateCameraStatus(new[] { cameraId }, new[] { CameraStatus.LiveViewing });
            string[] got;
            // Waits up to 30 s for the registration and checks that exactly this camera's id came
            // back.
            Assert.True(registered.TryTake(out got, 30000), "cameras not registered");
            Assert.Equal(new[] { cameraId }, got);
            return server;
        }

        [Fact]
        public unsafe void ViewerOfferGetsAnAnsweredSessionWithVideoUntilItIsCancelled()
        {
            using (var server = StartServer("41"))
            using (var viewer = new Viewer("v1", Account))
            using (var peer = new PeerConnection("viewer", 0, 0, 0, 0))
            {
                WebRtcSession session = null;
                var connected = new ManualResetEventSlim();
                var disconnected = new ManualResetEventSlim();
                // As MainForm.OnCreateSession and ViewerWindow.CreateSession take the offer.
                server.OnCreateSession += (cam, viewerId, offer) =>
                {
                    // All callbacks are set before CreateSession and before the offer is fed in,
                    // so early connection events are not missed.
                    session = new WebRtcSession { remoteViewerID = viewerId, srcCameraID = cam.ID, islocalview = false };
                    session.OnSendMessage = server.OnSendMessage;
                    session.OnConnected = v => connected.Set();
                    session.OnDisConnected = v => disconnected.Set();
                    session.CreateSession("owner", cam, cam.width, cam.height, 0, 0);
                    // The session is keyed by viewer id plus camera id, for example "v1" + "41" =
                    // "v141".
                    server.UserList[viewerId + cam.ID] = session;
                    session.WebRtc.OnOfferRequest(offer);
                };
                var frames = new BlockingCollection<byte[]>();
                // The peer's offer and ICE candidates go to camera "41" through the hub.
                peer.OnSuccessOffer = sdp => viewer.Send("41", new JObject { ["type"] = "offer", ["sdp"] = sdp });
                peer.OnIceCandidate = c => viewer.Send("41", new JObject { ["type"] = "candidate", ["candidate"] = c });
                peer.OnRenderRemote = (yuv, w, h) =>
                {
                    // The RGB24 buffer holds w * h * 3 bytes and is pinned while the native
                    // decoder writes into it.
                    byte[] rgb = new byte[w * h * 3];
                    fixed (byte* p = rgb)
                        new YUVEncoder().EncodeI420toRGB24(yuv, w, h, p);
                    frames.Add(rgb);
                };
                var closed = new ManualResetEventSlim();
                peer.OnClosed = () => closed.Set();
                peer.CreateOffer();
                // Next skips any messages that come before the answer.
                peer.OnOfferReply("answer", (string)viewer.Next("answer")["sdp"]);
                Assert.True(connected.Wait(20000), "peer not connected");
                Assert.True(session.isConnected);

                // One camera frame (B,G,R = 200,100,50) as WebRTCSender.WebRTCSendVideo pushes it.
                byte[] image = new byte[64 * 48 * 3];
                // 64 * 48 * 3 = 9216 bytes, with every pixel set to bytes 200, 100, 50.
                for (int i = 0; i < image.Length; i += 3) { image[i] = 200; image[i + 1] = 100; image[i + 2] = 50; }
                fixed (byte* src = image)
                {
                    // The capturer's buffer for a 64x48 frame is filled in place, then PushFrame
                    // sends it.
                    byte* i420 = session.WebRtc.VideoCapturerI420Buffer(64, 48);
                    server.yuvEncoder.EncodeRGB24to420(i420, 64, 48, src);
                    session.WebRtc.PushFrame();
                }
                byte[] seen;
                Assert.True(frames.TryTake(out seen, 20000), "no frame");
                Assert.Equal(image.Length, seen.Length);
                // Each channel is allowed ±3 for the lossy YUV conversion and video coding on the
                // way through.
                Assert.InRange(seen[0], 197, 203);
                Assert.InRange(seen[1], 97, 103);
                Assert.InRange(seen[2], 47, 53);

                // Closing the viewer tile cancels the session: the connection ends on both sides.
                session.Cancel.Cancel();
                Assert.True(disconnected.Wait(20000));
                Assert.False(session.isConnected);
                Assert.True(closed.Wait(20000));
                // The viewer must also receive a bye message, or Next throws after 20 s.
                viewer.Next("bye");
            }
        }
    }
}
