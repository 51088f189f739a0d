/*
 * Tests the updater end to end against a local HTTP server. A temp app folder holds a copy of the
 * updater assembly as the app's exe, plus a data.txt. ZipServer answers every request with the
 * same in-memory zip. With a newer offered version, files from the zip replace and extend the
 * folder, and the old exe is gone when the zip has none. An offer equal to the installed version
 * leaves the folder untouched. The last test calls Program.Main through reflection and captures
 * console output to confirm that the updated exe is started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.AutoUpdateTests
{
    public class AutoUpdateTests
    {
        // An app folder whose "app" is a copy of a built exe (version 1.0.0.0) and one data file.
        private static string MakeAppFolder(string appName)
        {
            string dir = Path.Combine(Path.GetTempPath(), "au_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The copied assembly is what gives the app its installed version, so every version
            // comparison below is made against it.
            File.Copy(typeof(AutoUpdate.AutoUpdate).Assembly.Location, Path.Combine(dir, appName + ".exe"));
            File.WriteAllText(Path.Combine(dir, "data.txt"), "old");
            return dir;
        }

        // Serves one zip (data.txt = "new", sub/extra.txt, and the app's exe when named) on 127.0.0.1 until disposed.
        private sealed class ZipServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;
            public ZipServer(string appFile = null)
            {
                // Binding a listener to port 0 makes the OS choose a free port. The port is read
                // and the listener released, so HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/update.zip";
                // HttpListener prefixes must end with "/". This root prefix covers /update.zip and
                // any other path.
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                byte[] zip;
                using (var ms = new MemoryStream())
                {
                    // Disposing the ZipOutputStream finishes the archive, while IsStreamOwner =
                    // false leaves the MemoryStream open for ToArray.
                    using (var zs = new ZipOutputStream(ms) { IsStreamOwner = false })
                    {
                        var entries = new List<Tuple<string, byte[]>> { Tuple.Create("data.txt", System.Text.Encoding.UTF8.GetBytes("new")), Tuple.Create("sub/extra.txt", System.Text.Encoding.UTF8.GetBytes("extra")) };
                        if (appFile != null)
                            entries.Add(Tuple.Create(appFile, File.ReadAllBytes(typeof(AutoUpdate.AutoUpdate).Assembly.Location)));
                        foreach (var e in entries)
                        {
                            zs.PutNextEntry(new ZipEntry(e.Item1));
                            zs.Write(e.Item2, 0, e.Item2.Length);
                        }
                    }
                    zip = ms.ToArray();
                }
                // A background thread does not keep the test process alive. Once Dispose closes
                // the listener, GetContext throws and the empty catch ends the loop.
                new Thread(() =>
                {
                    try
                    {
                        while (listener.IsListening)
                        {
                            var ctx = listener.GetContext();
                            // Every request gets the same zip, whatever path it asks for.
                            ctx.Response.ContentLength64 = zip.Length;
                            ctx.Response.OutputStream.Write(zip, 0, zip.Length);
                            ctx.Response.Close();
                        }
                    }
                    catch { }
                }) { IsBackground = true }.Start();
            }
            public void Dispose() { listener.Close(); }
        }

        [Fact]
        public void NewerVersionReplacesTheAppFolderFiles()
        {
            string app = "auapp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dir = MakeAppFolder(app);
            using (var server = new ZipServer())
            {
                bool ok = new AutoUpdate.AutoUpdate(dir, app, "9.0.0.0", server.Url).Start();
                Assert.True(ok);
            }
            Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "data.txt")));
            Assert.Equal("extra", File.ReadAllText(Path.Combine(dir, "sub", "extra.txt")));
            // The zip had no exe, so its absence shows that the update removed the old folder
            // contents rather than only writing over them.
            Assert.False(File.Exists(Path.Combine(dir, app + ".exe")));
        }

        [Fact]
        public void AppNotOlderThanTheOfferIsLeftAsItIs()
        {
            string app = "auapp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dir = MakeAppFolder(app);
            using (var server = new ZipServer())
            {
                bool ok = new AutoUpdate.AutoUpdate(dir, app, "1.0.0.0", server.Url).Start();
                Assert.False(ok);
            }
            Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "data.txt")));
            Assert.True(File.Exists(Path.Combine(dir, app + ".exe")));
        }

        [Fact]
        public void UpdatedAppIsStartedAgain()
        {
            string app = "auapp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dir = MakeAppFolder(app);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // A synchronized writer serializes console writes from any thread the updater uses.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                // This zip carries the exe, so the app exists again after the update and can be
                // started. Main is non-public and static, hence the binding flags. Its arguments
                // are the folder, app name, version and URL, in the same order as the
                // constructor's.
                using (var server = new ZipServer(app + ".exe"))
                    typeof(AutoUpdate.Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                        .Invoke(null, new object[] { new[] { dir, app, "9.0.0.0", server.Url } });
            }
            finally
            {
                // The console is restored even if Main throws.
                Console.SetOut(console);
            }
            Assert.Contains("Start Process: " + Path.Combine(dir, app + ".exe"), output.ToString());
        }
    }
}
