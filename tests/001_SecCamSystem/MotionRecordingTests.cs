using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using SecCamSystem;
using SecCamSystem.AppCode;
using SecCamSystem.Controls;
using SecCamSystem.ViewModels;
using Xunit;

namespace Tests.CameraTests
{
    /// <summary>The stand-in webcam added as the program adds it, watched for motion and recorded.</summary>
    public class MotionRecordingTests : IDisposable
    {
        private readonly string media = Path.Combine(Path.GetTempPath(), "mr_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly MainForm form;
        private readonly List<CameraWindow> windows = new List<CameraWindow>();

        public MotionRecordingTests()
        {
            Program.CurrentUserName = "mr_" + Guid.NewGuid().ToString("N");
            StaticViewModels.VMCameraAccount.CameraAccount = null;
            if (Program.WriterMutex == null)
            {
                Program.WriterMutex = new Mutex();
            }
            form = new MainForm();
            MainForm.Conf.MediaDirectory = media;
            MainForm.Cameras = new List<objectsCamera>();
            MainForm.Microphones = new List<objectsMicrophone>();
        }

        public void Dispose()
        {
            form.Dispose();
            // A clip still being finished writes its files after the window is gone.
            Pump(() => !windows.Any(w => w.IsRecording), 10);
            string xml = Path.GetDirectoryName(Program.GetCameraAccountXMLPath("config.xml"));
            if (Directory.Exists(xml)) Directory.Delete(xml, true);
            if (Directory.Exists(media)) Directory.Delete(media, true);
        }

        /// <summary>The stand-in webcam as FormAddWebCamera fills it (640 x 480, 30 fps), added through MainForm.</summary>
        private CameraWindow AddWebcam(int sensitivity, bool images = false)
        {
            objectsCamera oc = MainForm.NewCameraObject();
            oc.settings.videosourcestring = new FilterInfoCollection(FilterCategory.VideoInputDevice)[0].MonikerString;
            oc.settings.sourceindex = 3;
            oc.settings.width = 640;
            oc.settings.height = 480;
            oc.settings.webframe = 30;
            oc.settings.webframeratenum = 1;
            oc.settings.LocalCameraName = "Stand-in Webcam";
            oc.detector.minsensitivity = sensitivity;
            oc.detector.recordmode = images;
            form.InitialNewCamera(oc, false);
            windows.Add(form.GetCameraWindow(oc.id));
            return windows[0];
        }

        /// <summary>Runs the window's messages (the tile's timer drives its recorder) until done or the time is up.</summary>
        private static bool Pump(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        [Fact]
        public void MovingBlockRaisesAMotionAlarm()
        {
            double oldRecordTime = Recorder.MaxRecordtime;
            // Clips of 10 s: after an alarm the camera looks again after half a clip.
            Recorder.MaxRecordtime = 10;
            try
            {
                CameraWindow cw = AddWebcam(99);
                Assert.True(Pump(() => cw.Camera != null && cw.Camera.IsConnected, 10));
                Camera camera = cw.Camera;
                var levels = new List<double>();
                camera.MotionDetectedAlarm += (s, e) => { lock (levels) levels.Add(camera.NowAlarmLevel); };

                // The first look always alarms; a later one only when the change reaches the level.
                Assert.True(Pump(() => { lock (levels) return levels.Any(l => l > 0); }, 20));
                Assert.Equal(0.001, camera.AlarmLevel, 6);
                Assert.True(levels.First(l => l > 0) >= camera.AlarmLevel);
                Assert.True(camera.MotionDetected);
            }
            finally
            {
                Recorder.MaxRecordtime = oldRecordTime;
            }
        }

        [Fact]
        public void RecordingIsWrittenAndReadBack()
        {
            DateTime started = DateTime.Now;
            CameraWindow cw = AddWebcam(50);
            // A new camera's first clip lasts 5 s and, with motion marked on adding, is an alarm clip.
            Assert.True(Pump(() => { lock (cw.FileList) return cw.FileList.Count > 0; }, 20));
            FilesFile clip = cw.FileList[0];
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd") + "\\Alarm_motion_", clip.FileName);
            Assert.EndsWith(".mp4", clip.FileName);
            Assert.True(clip.DurationSeconds >= 5);

            DateTime start = VideoFileStartTime.GetVideoFileStartTime(clip.FileName);
            Assert.InRange(start, started.AddSeconds(-1), DateTime.Now);
            // The name holds the oldest buffered frame's second, or the clip's start when few frames wait.
            Assert.InRange((new DateTime(clip.CreatedDateTicks) - start).TotalSeconds, -2, 2);

            using (var reader = new VideoFileReader())
            {
                reader.Open(clip.Filefold, 0, 0);
                Assert.True(reader.FrameCount > 0);
                using (var frame = reader.ReadVideoFrame())
                {
                    Assert.NotNull(frame);
                }
            }
            // The thumbnail mirrors the clip under thumbs\, at the record size (profile 0 here).
            string thumb = Path.Combine(new DirectoryInfo(cw.VideoCacheFolder).FullName, "thumbs", Path.ChangeExtension(clip.FileName, ".jpg").Replace('\\', Path.DirectorySeparatorChar));
            using (var image = Image.FromFile(thumb))
            {
                Assert.Equal(320, image.Width);
            }
        }

        [Fact]
        public void ImageModeSavesASnapshotAtTheRecordSize()
        {
            CameraWindow cw = AddWebcam(50, images: true);
            Assert.True(Pump(() => { lock (cw.FileList) return cw.FileList.Count > 0; }, 20));
            FilesFile shot = cw.FileList[0];
            Assert.Matches(@"^\d{4}-\d{2}-\d{2}\\\d{2}\\Alarm_.+\.jpg$", shot.FileName);
            Assert.Equal(0, shot.DurationSeconds);
            string path = Path.Combine(new DirectoryInfo(cw.ImageCacheFolder).FullName, shot.FileName.Replace('\\', Path.DirectorySeparatorChar));
            using (var image = Image.FromFile(path))
            {
                Assert.Equal(320, image.Width);
            }
        }
    }
}
