using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using AForge.Video;
using AForge.Video.FFMPEG;
using TALRORO.Common.Classes;
using Xunit;

namespace Tests.PlayerTests
{
    public class PlayerTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "PlayerTests_" + Guid.NewGuid().ToString("N") + ".mp4");

        public PlayerTests()
        {
            // A recording as the recorder writes it: 10 frames 100 ms apart (red 0, 20, ... 180) and sound.
            using (var writer = new VideoFileWriter())
            {
                writer.Open(file, 32, 24, true, 10, VideoCodec.H264, 0, AudioCodec.AAC, 0, 0, 8000, 1);
                byte[] sound = new byte[1600];
                for (int i = 0; i < 10; i++)
                {
                    using (var frame = new Bitmap(32, 24))
                    {
                        using (var g = Graphics.FromImage(frame))
                        {
                            // The red value tells the frames apart: 0, 20, ... 180.
                            g.Clear(Color.FromArgb(i * 20, 0, 0));
                        }
                        // Timestamps 0, 100, ... 900 ms, so the file lasts 1 s.
                        writer.WriteVideoFrame(frame, TimeSpan.FromMilliseconds(100 * i));
                    }
                    // WriteAudio takes a pointer, so the buffer is pinned while it is written.
                    unsafe
                    {
                        fixed (byte* p = sound)
                        {
                            writer.WriteAudio(p, sound.Length);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        private class Run
        {
            public readonly List<int> Reds = new List<int>();
            public readonly List<double> Positions = new List<double>();
            public readonly ManualResetEvent Finished = new ManualResetEvent(false);
            public ReasonToFinishPlaying Reason;
            public object OpenedBy;
            public string Error;
        }

        private static Run Watch(FFMPEGPlayer player, Action<int> onFrame = null)
        {
            var run = new Run();
            player.VideoOpened += (s, e) => run.OpenedBy = s;
            player.NewFrame += (s, e) =>
            {
                // Frames arrive on the player's thread.
                lock (run)
                {
                    // The pixel is read before the frame is disposed.
                    run.Reds.Add(e.Frame.Bitmap.GetPixel(5, 5).R);
                    run.Positions.Add(player.Position.TotalMilliseconds);
                }
                e.Frame.Dispose();
                onFrame?.Invoke(run.Reds.Count);
            };
            player.VideoSourceError += (s, e) => run.Error = e.Description;
            player.PlayingFinished += (s, r) => { run.Reason = r; run.Finished.Set(); };
            return run;
        }

        [Fact]
        public void PlaysARecordingToItsEndAtItsRateTimesTheSpeed()
        {
            var player = new FFMPEGPlayer(file) { ByLocalPlayer = true, SpeedRatio = 2 };
            var run = Watch(player);
            var clock = Stopwatch.StartNew();
            player.Start();
            Assert.True(run.Finished.WaitOne(5000));

            Assert.Equal(ReasonToFinishPlaying.EndOfStreamReached, run.Reason);
            Assert.IsType<VideoFileReader>(run.OpenedBy);
            // 10 frames 100 ms apart give 1 (second).
            Assert.Equal(1, player.Duration);
            Assert.Equal(10, run.Reds.Count);
            for (int i = 0; i < 10; i++)
            {
                // ±6 allows for H.264 being lossy.
                Assert.InRange(run.Reds[i], i * 20 - 6, i * 20 + 6);
                // Positions are matched to 3 decimal places.
                Assert.Equal(100 * i, run.Positions[i], 3);
            }
            // One second of video at 2 X lasts half a second.
            Assert.InRange(clock.ElapsedMilliseconds, 450, 2500);
        }

        [Fact]
        public void PauseHoldsTheFramesAndPositionSeeks()
        {
            var player = new FFMPEGPlayer(file) { SpeedRatio = 2 };
            var paused = new ManualResetEvent(false);
            var run = Watch(player, count =>
            {
                // Pauses after the second frame (positions 0 and 100).
                if (count == 2)
                {
                    player.IsPaused = true;
                    paused.Set();
                }
            });
            player.Start();
            Assert.True(paused.WaitOne(3000));
            // Seeks while paused. The sleep checks that no frame arrives until play resumes.
            player.Position = TimeSpan.FromMilliseconds(700);
            Thread.Sleep(300);
            Assert.Equal(2, run.Reds.Count);

            player.IsPaused = false;
            Assert.True(run.Finished.WaitOne(3000));
            // After resuming, play goes on from the seek: 700, 800, 900.
            Assert.Equal(new double[] { 0, 100, 700, 800, 900 }, run.Positions);
            Assert.Equal(ReasonToFinishPlaying.EndOfStreamReached, run.Reason);
        }

        [Fact]
        public void AFileThatCannotBeOpenedIsReportedAsAnError()
        {
            // A path that does not exist.
            var player = new FFMPEGPlayer(file + ".missing");
            var run = Watch(player);
            player.Start();
            Assert.True(run.Finished.WaitOne(3000));
            Assert.Equal(ReasonToFinishPlaying.VideoSourceError, run.Reason);
            Assert.NotNull(run.Error);
            Assert.Empty(run.Reds);
        }
    }
}
