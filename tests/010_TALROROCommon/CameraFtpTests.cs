/*
 * Tests FTPService queue handling against an in-process FTP server rooted in a temp folder that
 * accepts only user1/pw1. xUnit builds a fresh instance, and so a fresh server and folder, for
 * each test, and Dispose removes them. Each service polls every 50 ms, maps a queued name to a
 * remote folder under "Door", and reads content from the file's local path. One test checks that a
 * good file lands in place with its modify time while an unopenable one is dropped. The other
 * checks that a refused login, or a BeforeUpload veto, uploads nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TALRORO.Common.ServiceFTP;
using Xunit;

namespace Tests.CameraTests
{
    public class CameraFtpTests : IDisposable
    {
        /// <summary>
        /// LocalPath is the test's own link from a queued entry to the file holding its content.
        /// </summary>
        private class QueuedFile : IFtpFile
        {
            public string FileName { get; set; }
            public string FTPFolder { get; set; }
            public bool IsUploaded { get; set; }
            public bool IsUploading { get; set; }
            public string LocalPath;
        }

        private readonly string dir = Path.Combine(Path.GetTempPath(), "ftptest" + Guid.NewGuid().ToString("N"));
        private readonly FtpServer.FtpServer server;

        public CameraFtpTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "root"));
            // The server gets port 0 and the service later connects to server.Port. The login
            // callback returns the root folder for user1/pw1 and null otherwise, and null is what
            // refuses the login.
            server = new FtpServer.FtpServer(0, (user, password) => user == "user1" && password == "pw1" ? Path.Combine(dir, "root") : null);
            server.Start();
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(dir, true);
        }

        private FTPService<QueuedFile> NewService(string password)
        {
            var service = new FTPService<QueuedFile>("127.0.0.1:" + server.Port, "user1", password);
            service.TimeInterval = 50;
            // As the main form does: the folder is the camera name plus the file's own subfolder.
            service.SetFileInfo = f => f.FTPFolder = "Door\\" + f.FileName.Substring(0, f.FileName.LastIndexOf('\\'));
            // Returning null for a missing local file is how the "gone" entry leaves the queue
            // without being uploaded.
            service.GetFileStream = f => File.Exists(f.LocalPath) ? File.OpenRead(f.LocalPath) : null;
            return service;
        }

        private QueuedFile NewFile(string name, string content)
        {
            string local = Path.Combine(dir, Guid.NewGuid().ToString("N"));
            File.WriteAllText(local, content);
            return new QueuedFile { FileName = name, LocalPath = local };
        }

        [Fact]
        public void QueuedFileIsUploadedIntoItsFolderAndGetsItsTime()
        {
            var service = NewService("pw1");
            var done = new ManualResetEvent(false);
            var uploaded = new List<string>();
            service.AfterUpload += (s, e) =>
            {
                uploaded.Add(e.Arg.FileName);
                // The client stands in the file's folder, so the bare name is enough.
                service.FtpClient.ChangeModifyTime("20200102030405 a.mp4");
            };
            // The service is stopped from inside QueueEmpty, so it does not keep polling an empty
            // queue after the test is released.
            service.QueueEmpty += (s, e) => { service.Stop(); done.Set(); };
            // This path is never created, so GetFileStream returns null for this entry.
            var gone = new QueuedFile { FileName = "2020-01-02\\gone.mp4", LocalPath = Path.Combine(dir, "missing") };
            service.QueueFiles.Enqueue(gone);
            service.QueueFiles.Enqueue(NewFile("2020-01-02\\a.mp4", "clip"));
            service.Start();

            // Under Mono the client's socket waits complete on pool threads: while other work holds them, a
            // connection can time out (after 15 s), and the file is tried again 5 s later.
            Assert.True(done.WaitOne(60000));
            // The backslash folders from SetFileInfo must show up as nested directories under the
            // server root.
            string remote = Path.Combine(dir, "root", "Door", "2020-01-02", "a.mp4");
            Assert.Equal("clip", File.ReadAllText(remote));
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), File.GetLastWriteTimeUtc(remote));
            // A file that cannot be opened leaves the queue without an upload.
            Assert.Equal(new[] { "2020-01-02\\a.mp4" }, uploaded);
            Assert.False(gone.IsUploaded);
            Assert.Empty(service.QueueFiles);
        }

        [Fact]
        public void RefusedLoginOrHeldQueueKeepsTheFileQueued()
        {
            var service = NewService("wrong");
            var failed = new ManualResetEvent(false);
            service.UploadFailed += (s, e) => failed.Set();
            var file = NewFile("a\\b.jpg", "img");
            service.QueueFiles.Enqueue(file);
            service.Start();
            // The wrong password must raise UploadFailed within 20 s.
            Assert.True(failed.WaitOne(20000));
            service.Stop();
            Assert.False(file.IsUploaded);
            // After the failed attempt the file is still queued, exactly once.
            Assert.Single(service.QueueFiles);

            // A BeforeUpload handler that answers false holds the queue without logging in.
            var held = NewService("pw1");
            bool asked = false;
            // Setting e.Arg to false vetoes the upload, and the Login handler fails the test if a
            // login happens anyway.
            held.BeforeUpload += (s, e) => { asked = true; e.Arg = false; };
            held.Login += (s, e) => Assert.Fail("logged in while held");
            held.QueueFiles.Enqueue(file);
            held.Start();
            // 500 ms covers ten 50 ms polling intervals, enough for BeforeUpload to have been
            // asked.
            Thread.Sleep(500);
            held.Stop();
            Assert.True(asked);
            Assert.False(file.IsUploaded);
            // No Door folder on the server means nothing was uploaded.
            Assert.False(Directory.Exists(Path.Combine(dir, "root", "Door")));
        }
    }
}
