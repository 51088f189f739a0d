/*
 * Uploads camera recordings to YouTube one at a time on a thread-pool worker. AddUpload queues the
 * request and starts a worker only when none is running; the worker drains the queue and logs each
 * failure without stopping. For each entry, Upload finds the camera, resolves the file path and
 * category, and uploads with a title built from the camera name and the file's write time. It then
 * appends "id|file;" to the saved configuration and, if an address was given, e-mails the watch
 * link.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Google.YouTube;
using TALRORO.APILibrary;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Uploads recordings to the YouTube account of the settings, one after another on a worker
    /// thread, with the camera's tags and category. Each upload is noted in the settings'
    /// UploadedVideos ("id|file;"); a given e-mail address is told the video's address.
    /// </summary>
    public static class YouTubeUploader
    {
        /// <summary>
        /// Holds the arguments of one AddUpload call until the worker dequeues it.
        /// </summary>
        private class UploadEntry
        {
            public int CameraId;
            public string FileName;
            public bool IsPublic;
            public string EmailOnComplete;
            public string Message;
        }

        private static readonly ConcurrentQueue<UploadEntry> queue = new ConcurrentQueue<UploadEntry>();
        /// <summary>
        /// 1 while a worker is draining the queue, 0 otherwise. Only AddUpload sets it, through
        /// CompareExchange, and ProcessQueue's finally block clears it.
        /// </summary>
        private static int running = 0;

        public static void AddUpload(int cameraId, string fileName, bool isPublic, string emailOnComplete, string message)
        {
            queue.Enqueue(new UploadEntry { CameraId = cameraId, FileName = fileName, IsPublic = isPublic, EmailOnComplete = emailOnComplete, Message = message });
            // Only the call that flips running from 0 to 1 starts a worker. Calls made while it is
            // 1 only enqueue, so uploads run one after another in queue order.
            if (Interlocked.CompareExchange(ref running, 1, 0) == 0)
            {
                ThreadPool.QueueUserWorkItem(delegate { ProcessQueue(); });
            }
        }

        private static void ProcessQueue()
        {
            try
            {
                UploadEntry entry;
                while (queue.TryDequeue(out entry))
                {
                    // Each entry has its own try, so a failure such as an unknown camera id is
                    // logged and the loop goes on to the next entry.
                    try
                    {
                        Upload(entry.CameraId, entry.FileName, entry.IsPublic, entry.EmailOnComplete, entry.Message);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError("YouTube upload of " + entry.FileName + ": " + ex.Message);
                    }
                }
            }
            finally
            {
                // Cleared in finally so a later AddUpload can start a new worker, even when the
                // loop ended with an exception.
                Interlocked.Exchange(ref running, 0);
            }
        }

        /// <summary>Uploads one recording of a camera (a path, or a file of its video folder);
        /// returns the video id.</summary>
        internal static string Upload(int cameraId, string fileName, bool isPublic, string emailOnComplete, string message)
        {
            objectsCamera camera = MainForm.Cameras?.FirstOrDefault(c => c.id == cameraId);
            if (camera == null)
            {
                throw new InvalidOperationException("No camera " + cameraId + ".");
            }
            // A rooted fileName is used as it is. A relative one is appended to the camera's video
            // cache directory by plain string concatenation, not Path.Combine.
            string path = Path.IsPathRooted(fileName) ? fileName : MainForm.GetCacheDirectory(MainForm.Conf.MediaDirectory, EnumFolderType.Video, camera.name) + fileName;
            var youtube = camera.settings.youtube;
            // The camera's own category wins when it is set; otherwise the configured default is
            // used.
            string category = youtube != null && !string.IsNullOrEmpty(youtube.category) ? youtube.category : MainForm.Conf.YouTubeDefaultCategory;
            var channel = new YouTubeChannel(MainForm.Conf.YouTubeUsername, MainForm.Conf.YouTubePassword, MainForm.Conf.YouTubeKey);
            string id = channel.Upload(path, camera.name + " " + File.GetLastWriteTime(path).ToString("yyyy-MM-dd HH:mm:ss"),
                message, youtube != null ? youtube.tags : "", category, isPublic);
            lock (queue)
            {
                // Records fileName exactly as passed, not the resolved path. For example, id "abc"
                // and file "x.mp4" append "abc|x.mp4;".
                MainForm.Conf.UploadedVideos = (MainForm.Conf.UploadedVideos ?? "") + id + "|" + fileName + ";";
            }
            MainForm.SaveConfig();
            LogUtil.LogInfo("Uploaded " + fileName + " to YouTube as " + id + ".");
            if (!string.IsNullOrEmpty(emailOnComplete))
            {
                // The body is the message, if there is one, followed by a new line and the watch
                // link. The result callback is empty, so a failed send is not seen here.
                APIUtil.Instance.ThreadAPISendEmail(emailOnComplete, "Video uploaded: " + camera.name,
                    (string.IsNullOrEmpty(message) ? "" : message + Environment.NewLine) + "https://www.youtube.com/watch?v=" + id, r => { });
            }
            return id;
        }
    }
}
