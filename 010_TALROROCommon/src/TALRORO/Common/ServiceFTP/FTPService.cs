using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using FluentFTP;
using TALRORO.Common.EventHandlers;
using TALRORO.Common.Util;
using FtpClient = TALRORO.FluentFTPExtended.FtpClient;

namespace TALRORO.Common.ServiceFTP
{
    /// <summary>
    /// Uploads the files put in QueueFiles to the FTP host, one at a time, on a thread of its own.
    /// For each file: SetFileInfo fills in its remote folder, BeforeUpload may hold the queue (a
    /// handler sets Arg to false), GetFileStream opens it, and AfterUpload follows a successful
    /// upload while the client still stands in the file's folder. A failed file goes to the back of
    /// the queue and UploadFailed is raised; QueueEmpty is raised when the last file has gone.
    /// </summary>
    public class FTPService<T> where T : class, IFtpFile
    {
        private const int RetryDelay = 5000;

        private readonly object sync = new object();
        private readonly AutoResetEvent wake = new AutoResetEvent(false);
        private Thread worker;
        private volatile bool running;

        /// <param name="server">host, host:port or ftp://host[:port]</param>
        public FTPService(string server, string username, string password)
        {
            string host = (server ?? "").Trim();
            if (host.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
            {
                host = host.Substring(6);
            }
            host = host.TrimEnd('/');
            int port = 21;
            int colon = host.LastIndexOf(':');
            if (colon > 0 && int.TryParse(host.Substring(colon + 1), out int p))
            {
                port = p;
                host = host.Substring(0, colon);
            }
            if (host.Length > 0)
            {
                FtpClient = new FtpClient(host, port, username ?? "", password ?? "");
            }
        }

        public string Name { get; set; }

        /// <summary>Milliseconds between looks at an empty or held queue.</summary>
        public int TimeInterval { get; set; } = 1000;

        /// <summary>Called before each upload to fill in the file's FTPFolder.</summary>
        public Action<T> SetFileInfo { get; set; }

        /// <summary>Opens the file to upload; null means it is gone and it leaves the queue.</summary>
        public Func<T, Stream> GetFileStream { get; set; }

        public event TEventHanlder<bool> BeforeUpload;
        public event TEventHanlder<bool> Login;
        public event TEventHanlder<Exception> UploadFailed;
        public event TEventHanlder<T> AfterUpload;
        public event TEventHanlder<T> QueueEmpty;

        /// <summary>Null when no server was given.</summary>
        public FtpClient FtpClient { get; private set; }

        public ConcurrentQueue<T> QueueFiles { get; } = new ConcurrentQueue<T>();

        public void Start()
        {
            lock (sync)
            {
                if (running)
                {
                    return;
                }
                running = true;
                worker = new Thread(Run);
                worker.IsBackground = true;
                worker.Name = "FTP service " + Name;
                worker.Start();
            }
        }

        /// <summary>May be called from an event handler of this service.</summary>
        public void Stop()
        {
            Thread t;
            lock (sync)
            {
                running = false;
                t = worker;
                worker = null;
            }
            wake.Set();
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join(10000);
            }
        }

        private void Run()
        {
            bool hadFiles = false;
            while (running)
            {
                T item;
                if (!QueueFiles.TryPeek(out item))
                {
                    if (hadFiles)
                    {
                        hadFiles = false;
                        QueueEmpty?.Invoke(this, new TEventArgs<T>(null));
                    }
                    wake.WaitOne(TimeInterval);
                    continue;
                }
                hadFiles = true;
                int wait = 0;
                try
                {
                    wait = UploadNext(item);
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                    wait = RetryDelay;
                }
                if (wait > 0)
                {
                    wake.WaitOne(wait);
                }
            }
            Disconnect();
        }

        /// <summary>Handles the file at the head of the queue; returns how long to wait before the next.</summary>
        private int UploadNext(T item)
        {
            SetFileInfo?.Invoke(item);
            if (item.IsUploaded || item.IsUploading)
            {
                Remove(item);
                return 0;
            }

            var allowed = new TEventArgs<bool>(true);
            BeforeUpload?.Invoke(this, allowed);
            if (!allowed.Arg || FtpClient == null)
            {
                return Math.Max(TimeInterval, RetryDelay);
            }

            Stream stream = null;
            try
            {
                if (!FtpClient.IsConnected)
                {
                    FtpClient.Connect();
                    Login?.Invoke(this, new TEventArgs<bool>(true));
                }

                stream = GetFileStream?.Invoke(item);
                if (stream == null)
                {
                    Remove(item);
                    return 0;
                }

                item.IsUploading = true;
                string folder = "/" + (item.FTPFolder ?? "").Replace('\\', '/').Trim('/');
                string name = (item.FileName ?? "").Replace('\\', '/');
                name = name.Substring(name.LastIndexOf('/') + 1);
                if (!FtpClient.DirectoryExists(folder))
                {
                    FtpClient.CreateDirectory(folder, true);
                }
                FtpClient.SetWorkingDirectory(folder);
                if (FtpClient.Upload(stream, name, FtpRemoteExists.Overwrite, false, null) != FtpStatus.Success)
                {
                    throw new IOException("Upload of " + name + " to " + folder + " failed.");
                }
                stream.Dispose();
                stream = null;

                item.IsUploaded = true;
                item.IsUploading = false;
                Remove(item);
                AfterUpload?.Invoke(this, new TEventArgs<T>(item));
                return 0;
            }
            catch (Exception ex)
            {
                item.IsUploading = false;
                if (stream != null)
                {
                    stream.Dispose();
                }
                // The failed file goes to the back, so one bad file does not hold the others.
                if (Remove(item))
                {
                    QueueFiles.Enqueue(item);
                }
                Disconnect();
                UploadFailed?.Invoke(this, new TEventArgs<Exception>(ex));
                return Math.Max(TimeInterval, RetryDelay);
            }
        }

        /// <summary>Takes the item off the head of the queue, if it is still there.</summary>
        private bool Remove(T item)
        {
            T head;
            if (QueueFiles.TryPeek(out head) && ReferenceEquals(head, item))
            {
                return QueueFiles.TryDequeue(out head);
            }
            return false;
        }

        private void Disconnect()
        {
            try
            {
                if (FtpClient != null && FtpClient.IsConnected)
                {
                    FtpClient.Disconnect();
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
