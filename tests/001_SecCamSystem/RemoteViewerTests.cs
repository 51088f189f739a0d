using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AForge.Video.FFMPEG;
using Newtonsoft.Json.Linq;
using SecCamSystem;
using SecCamSystem.Controls;
using TALRORO.Common;
using WebRtc.NET;
using Xunit;

namespace Tests.WebRTCTests
{
    // A remote viewer, through the signalling hub stand-in, asks the program for a camera's timeline,
    // thumbnails, a session and the playback of recordings; the replies come from SearchLocalFile over
    // the recordings on disk.
    public class RemoteViewerTests : IClassFixture<HubStandIn>
    {
        static readonly DateTime Day = new DateTime(2021, 3, 4);

        static string Utc(DateTime local)
        {
            return local.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        static void Clip(string folder, string name, DateTime written, string thumbs = null)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            if (name.EndsWith(".jpg"))
                using (var bmp = new Bitmap(64, 48))
                    bmp.Save(path, ImageFormat.Jpeg);
            else
                File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            File.SetLastWriteTime(path, written);
            if (thumbs != null)
            {
                Directory.CreateDirectory(thumbs);
                using (var bmp = new Bitmap(64, 48))
                    bmp.Save(Path.Combine(thumbs, Path.ChangeExtension(name, ".jpg")), ImageFormat.Jpeg);
            }
        }

        // A recording of the writer stand-in: frames 1/fps apart, the file written at the given time.
        static void Recording(string folder, string name, int fps, int frames, DateTime written)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            using (var writer = new VideoFileWriter())
            using (var frame = new Bitmap(64, 48))
            {
                writer.Open(path, 64, 48, true, 10, VideoCodec.H264, 0, AudioCodec.None, 0, 0, 0, 0);
                for (int i = 0; i < frames; i++)
                    writer.WriteVideoFrame(frame, TimeSpan.FromSeconds((double)i / fps));
            }
            File.SetLastWriteTime(path, written);
        }

        [Fact]
        public unsafe void ViewerGetsTimelineThumbnailsASessionAndPlaybackFromTheRecordingsOnDisk()
        {
            string media = Path.Combine(Path.GetTempPath(), "rtc_" + Guid.NewGuid().ToString("N"));
            var form = new MainForm();
            MainForm.Conf.MediaDirectory = media;
            var oc = new objectsCamera { id = 51, name = "Porch" };
            var cw = new CameraWindow(oc, false);
            form._pnlCameras.Controls.Add(cw);
            MainForm.Cameras = new List<objectsCamera> { oc };

            // Three clips in hour folder 10 (the first two within a minute of each other) with their
            // thumbnails mirrored under thumbs\, and one snapshot in grabs\.
            string video = new DirectoryInfo(cw.VideoCacheFolder).FullName, grabs = new DirectoryInfo(cw.ImageCacheFolder).FullName, dayName = Day.ToString("yyyy-MM-dd");
            string hour = Path.Combine(video, dayName, "10"), thumbs = Path.Combine(video, "thumbs", dayName, "10");
            Clip(hour, "Alarm_2021-03-04_10-00-00.mp4", Day.AddHours(10).AddSeconds(30), thumbs);
            Clip(hour, "Alarm_2021-03-04_10-00-40.mp4", Day.AddHours(10).AddMinutes(1), thumbs);
            Clip(hour, "Alarm_2021-03-04_10-20-00.mp4", Day.AddHours(10).AddMinutes(20).AddSeconds(30), thumbs);
            Clip(Path.Combine(grabs, dayName, "10"), "Alarm_2021-03-04_10-05-00.123.jpg", Day.AddHours(10).AddMinutes(5).AddSeconds(1));
            // Around the midnight before: one clip in the last hour of the day before, one in the first of this day.
            Clip(Path.Combine(video, Day.AddDays(-1).ToString("yyyy-MM-dd"), "23"), "Alarm_2021-03-03_23-50-00.mp4", Day.AddMinutes(-5));
            Clip(Path.Combine(video, dayName, "00"), "Alarm_2021-03-04_00-10-00.mp4", Day.AddMinutes(15));
            // For playback, the next day: 10 frames at 5 fps, then 6 frames at 2 fps an hour later. The sender
            // paces faster sources to its display rate; at rate x speed of 5 or less it sends every frame.
            DateTime next = Day.AddDays(1);
            Recording(Path.Combine(video, next.ToString("yyyy-MM-dd"), "10"), "Alarm_2021-03-05_10-00-00.mp4", 5, 10, next.AddHours(10).AddSeconds(2));
            Recording(Path.Combine(video, next.ToString("yyyy-MM-dd"), "11"), "Alarm_2021-03-05_11-00-00.mp4", 2, 6, next.AddHours(11).AddSeconds(3));

            string account = WellaNoSystem.Instance.username ?? "";
            typeof(MainForm).GetMethod("startWebRTCServer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            try
            {
                using (var viewer = new Viewer("pc1", account))
                {
                    var ask = new JObject { ["type"] = "GetTimeLine", ["unit"] = "1min", ["startTime"] = Utc(Day.AddHours(9).AddMinutes(50)), ["endTime"] = Utc(Day.AddHours(10).AddMinutes(30)), ["clientToken"] = "t1" };
                    for (int i = 0; i < 200 && !viewer.TrySend("51", ask); i++)
                        Thread.Sleep(100);
                    JObject timeline = viewer.Next("GetTimeLine");
                    Assert.Equal("t1", (string)timeline["clientToken"]);
                    var spans = timeline["time"].Select(t => (string)t["startTime"] + "-" + (string)t["endTime"]).ToList();
                    string F(DateTime local) => local.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss.fffffff");
                    Assert.Equal(new[]
                    {
                        F(Day.AddHours(10)) + "-" + F(Day.AddHours(10).AddMinutes(1)),
                        F(Day.AddHours(10).AddMinutes(5).AddMilliseconds(123)) + "-" + F(Day.AddHours(10).AddMinutes(5).AddSeconds(1)),
                        F(Day.AddHours(10).AddMinutes(20)) + "-" + F(Day.AddHours(10).AddMinutes(20).AddSeconds(30))
                    }, spans);

                    // A minute timeline across midnight holds the clips of both days (in the order of their folders).
                    viewer.Send("51", new JObject { ["type"] = "GetTimeLine", ["unit"] = "1min", ["startTime"] = Utc(Day.AddMinutes(-20)), ["endTime"] = Utc(Day.AddMinutes(30)), ["clientToken"] = "t3" });
                    Assert.Equal(new[] { F(Day.AddMinutes(-10)) + "-" + F(Day.AddMinutes(-5)), F(Day.AddMinutes(10)) + "-" + F(Day.AddMinutes(15)) },
                        viewer.Next("GetTimeLine")["time"].Select(t => (string)t["startTime"] + "-" + (string)t["endTime"]).OrderBy(t => t));

                    // Thumbnails of the hour: each clip's mirrored JPEG and the snapshot, each folder ended by isend.
                    viewer.Send("51", new JObject { ["type"] = "GetCameraThumbnail", ["CameraDate"] = Utc(Day.AddHours(10)), ["width"] = "32", ["height"] = "24", ["ReturnSets"] = "-1", ["clientToken"] = "t2" });
                    var thumbsSeen = new List<JObject>();
                    for (int ends = 0; ends < 2;)
                    {
                        JObject m = viewer.Next("GetCameraThumbnail");
                        Assert.Equal("t2", (string)m["clientToken"]);
                        if ((string)m["isend"] == "True") ends++;
                        else thumbsSeen.Add(m);
                    }
                    Assert.Equal(4, thumbsSeen.Count);
                    Assert.All(thumbsSeen, m => Assert.Equal("32", (string)m["width"]));
                    using (var img = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)thumbsSeen[0]["thumbnailInfo"]["content"]))))
                        Assert.Equal(24, img.Height);

                    // A session: the viewer's offer is answered by the camera's viewer window.
                    using (var peer = new PeerConnection("phone", 0, 0, 0, 0))
                    {
                        peer.OnSuccessOffer = sdp => viewer.Send("51", new JObject { ["type"] = "offer", ["sdp"] = sdp });
                        peer.OnIceCandidate = c => viewer.Send("51", new JObject { ["type"] = "candidate", ["candidate"] = c });
                        var up = new ManualResetEventSlim();
                        peer.OnConnected = () => up.Set();
                        int frames = 0;
                        peer.OnRenderRemote = (yuv, w, h) => Interlocked.Increment(ref frames);
                        peer.CreateOffer();
                        peer.OnOfferReply("answer", (string)viewer.Next("answer")["sdp"]);
                        Assert.True(up.Wait(20000));
                        Assert.True(form.webRTCServer.UserList.ContainsKey("pc151"));

                        // The phone's video, 50 pixels wide (rows of 150 bytes), reaches the camera's window.
                        peer.VideoCapturerI420Buffer(50, 20);
                        peer.PushFrame();
                        Size shown = Size.Empty;
                        for (int i = 0; i < 100 && shown.IsEmpty; i++, Thread.Sleep(100))
                            cw.viewerfullimage?.LockandExecute(() => shown = cw.viewerfullimage.Bitmap.Size);
                        Assert.Equal(new Size(50, 20), shown);

                        // Playback sends every frame: the 2 fps recording at speed 2, then from the
                        // 5 fps one at speed 1 (both recordings, one after the other).
                        foreach (var play in new[] { Tuple.Create("2", next.AddHours(11), 6), Tuple.Create("1", next.AddHours(10), 16) })
                        {
                            frames = 0;
                            viewer.Send("51", new JObject { ["type"] = "speed", ["speed"] = play.Item1 });
                            viewer.Send("51", new JObject { ["type"] = "playtime", ["time"] = Utc(play.Item2) });
                            for (int i = 0; i < 200 && frames < play.Item3; i++)
                                Thread.Sleep(100);
                            Thread.Sleep(1000);
                            Assert.Equal(play.Item3, frames);
                        }
                    }
                }
            }
            finally
            {
                form.webRTCServer.Dispose();
                Directory.Delete(media, true);
            }
        }
    }
}
