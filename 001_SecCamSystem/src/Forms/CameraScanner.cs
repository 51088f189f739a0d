/*
 * Finds a working video stream address for an IP camera and grabs one frame from it as a preview.
 * Scan takes one of two paths. For ONVIF cameras it asks the device for its profiles and tries
 * their stream URIs. For other cameras scanSourceUrls expands URL templates from MainForm.Sources
 * into candidate addresses, and checkListUrl probes them in parallel batches, the FFMPEG and audio
 * group first. The outcome is left in CameraURL, Preview, VideoSourceType and Unauthorized, and
 * interCancellation lets the first decisive probe stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using ONVIF;
using ONVIF.Data;
using TALRORO.Common.Util;
using TALRORO.Common.Enums;
using System.Drawing;
using AForge.Video.DirectShow;
using Video.DirectShow.Internals;

namespace SecCamSystem.Forms
{

    class CameraScanner
    {
        /// <summary>
        /// Supplied by the caller through Scan. It is checked before each probe is queued and is
        /// passed to Task.Factory.StartNew, so cancelling it stops further probes.
        /// </summary>
        public CancellationTokenSource cancellation;
        /// <summary>
        /// Cancelled by a probe that either gets a frame or is refused as unauthorized. It is only
        /// created in the constructor, so once it is cancelled, every later probe by this instance
        /// returns at once.
        /// </summary>
        private CancellationTokenSource interCancellation;

        public string CameraURL;
        public EnumVideoSourceType VideoSourceType;
        public Bitmap Preview;
        /// <summary>
        /// Called after each non-ONVIF probe that gets a response other than unauthorized. Its
        /// arguments are the probe's sequence number and the total number of distinct addresses.
        /// </summary>
        public Action<int, int> actProgress;
        public bool Unauthorized;

        public string streamurl;

        private readonly object previewLock = new object();

        /// <summary>
        /// Set by scanSourceUrls to the number of distinct addresses in both lists, not the raw
        /// template count.
        /// </summary>
        int totalUrltoScan = 1;
        int step = 1;

        public CameraScanner()
        {
            interCancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Returns true when a stream yielded a frame. When it returns false, Unauthorized tells a
        /// credential refusal apart from a plain miss.
        /// </summary>
        public bool Scan(IPCamera ipcamera, CancellationTokenSource _cancellation)
        {
            bool isUnauthorized = false;
            List<CameraUrlInfo> lstUrl = new List<CameraUrlInfo>();

            List<ONVIF.Data.Profile> lstProfiles = null;
            cancellation = _cancellation;

            if (ipcamera.ProtocalType == "onvif")
            {
                try
                {
                    lstProfiles = ONVIFManager.GetIPCameraProfiles(ipcamera, out isUnauthorized);
                    if (lstProfiles != null && lstProfiles.Count > 0)
                    {
                        // A profile is tried only if its area is strictly larger than that of
                        // every profile before it, even if those produced no frame. For example,
                        // with profiles 1920x1080 then 640x480, the second (307200 pixels) is
                        // never tried, because 2073600 is already recorded.
                        double currentResolution = 0;

                        for (int i = 0; i < lstProfiles.Count; i++)
                        {
                            var profile = lstProfiles[i];

                            streamurl = new OnvifIPCameraOperator(ipcamera).GetStreamUri(profile.ProfileToken);
                            if (!string.IsNullOrEmpty(streamurl))
                            {
                                string _streamUrl = streamurl;
                                if (_streamUrl.IndexOf("@") < 0)
                                {
                                    _streamUrl = streamurl.Replace("://", "://" + ipcamera.Username + ":" + ipcamera.Password + "@");
                                }
                                if (profile.ResolutionWidth * profile.ResolutionHeight > currentResolution)
                                {
                                    currentResolution = profile.ResolutionWidth * profile.ResolutionHeight;
                                    Bitmap bmp = GetCameraContent(_streamUrl);
                                    if (bmp != null)
                                    {
                                        CameraURL = _streamUrl;
                                        Preview = bmp;
                                        VideoSourceType = EnumVideoSourceType.ONVIF;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    // Reached only when no profile produced a frame.
                    if (isUnauthorized)
                    {
                        Unauthorized = true;
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                return false;
            }
            else
            {
                return scanSourceUrls(ipcamera);
            }
        }
        /// <summary>
        /// RTSP addresses are read through FFMPEG and anything else as a JPEG stream. The method
        /// waits up to 10 seconds for the first frame and returns null if none arrives or starting
        /// the stream throws.
        /// </summary>
        private Bitmap GetCameraContent(string url)
        {
            VideoStreamBase mediaStream = null;
            if (url.StartsWith("rtsp"))
            {
                mediaStream = new FFMPEGStream(url);
            }
            else
            {
                mediaStream = new JPEGStream2(url);
            }

            Bitmap bitmap = null;

            AutoResetEvent shotStream = new AutoResetEvent(false);
            try
            {
                mediaStream.NewFrame += (object sender, NewSafeFrameEventArgs eventArgs) =>
                {
                    try
                    {
                        Bitmap img = eventArgs.Frame.UnSafeBitmap;
                        if (img != null)
                        {
                            // The frame is cloned before the event's bitmap is disposed, so the
                            // returned image outlives the stream.
                            bitmap = (Bitmap)img.Clone();
                            img.Dispose();
                            shotStream.Set();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                };
                mediaStream.Start();
                shotStream.WaitOne(10000);

            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            // The stream is stopped and waited for on every path, including after an exception or
            // a timeout.
            mediaStream.Stop();
            mediaStream.WaitForStop();
            return bitmap;
        }
        
        /// <summary>
        /// Returns true if any candidate address produced a frame. The FFMPEG/audio list is probed
        /// first, and the other list is probed only if that one fails.
        /// </summary>
        public bool scanSourceUrls(IPCamera ipcamera)
        {
            List<ManufacturersManufacturerUrl> lstSourceUrl = new List<ManufacturersManufacturerUrl>();
            foreach (var m in MainForm.Sources)
            {
                // Within each manufacturer, URLs are ordered by Source. Manufacturers keep the
                // order of MainForm.Sources.
                var re = from p in m.url orderby p.Source select p;

                lstSourceUrl.AddRange(re);
            }
            List<UrlMaps> lstFFMPEGMaps = new List<UrlMaps>();
            List<UrlMaps> lstOtherMaps = new List<UrlMaps>();

            foreach (var u in lstSourceUrl)
            {
                // Sources named FFMPEG or starting with AUDIO_ go into the first list.
                if (u.Source == "FFMPEG" || u.Source.StartsWith("AUDIO_"))
                {
                    addToList(lstFFMPEGMaps, u, ipcamera);
                }
                else
                {
                    addToList(lstOtherMaps, u, ipcamera);
                }
            }

            totalUrltoScan = lstFFMPEGMaps.Count + lstOtherMaps.Count;
            if (checkListUrl(lstFFMPEGMaps, ipcamera))
            {
                return true;
            }
            return checkListUrl(lstOtherMaps, ipcamera);
        }
        /// <summary>
        /// Templates that expand to the same address with the same cookies share one UrlMaps entry,
        /// so that address is probed only once. Null cookies count as an empty string for this
        /// match.
        /// </summary>
        private void addToList(List<UrlMaps> lstMaps, ManufacturersManufacturerUrl u, IPCamera ipcamera)
        {
            string addr = GetAddr(u, ipcamera);
            string cookies = u.cookies == null ? "" : u.cookies;
            string source = u.Source;

            UrlMaps map = lstMaps.FirstOrDefault(p => p.Url == addr && p.Cookies == cookies);
            if (map == null)
            {
                map = new UrlMaps();
                lstMaps.Add(map);

                map.Url = addr;
                map.Cookies = cookies;
            }
            map.ListManufactureUrl.Add(u);
        }
        private string GetAddr(ManufacturersManufacturerUrl s, IPCamera ipcamera)
        {
            var port = ipcamera.Port;
            string username = ipcamera.Username;
            string password = ipcamera.Password;
            string ip = ipcamera.IPAddress;

            string channel = "";
            if (s.Port > 0)
            {
                port = s.Port;
            }
            String addr = s.prefix;
            if (!string.IsNullOrEmpty(username))
            {
                addr += username;
                addr = addr + ":" + password;
                addr += "@";
            }

            addr = addr + ip + ":" + port.ToString() + "/";
            string url = s.url;
            url = url.Replace("[USERNAME]", username).Replace("[PASSWORD]", password);
            // [CHANNEL] is always replaced with an empty string.
            url = url.Replace("[CHANNEL]", channel);
            url = url.Replace("[WIDTH]", "320");
            url = url.Replace("[HEIGHT]", "240");
            if (url.IndexOf("[AUTH]", StringComparison.Ordinal) != -1)
            {
                // [AUTH] becomes the Base64 of the ASCII text "username:password".
                string authorization = String.Format("{0}:{1}", username, password);
                byte[] textBytes = Encoding.ASCII.GetBytes(authorization);
                url = url.Replace("[AUTH]", Convert.ToBase64String(textBytes));
            }

            addr += url;

            return addr;
        }

        /// <summary>
        /// Starts one task per address. After each start it waits until the running count is back
        /// to maxItem or fewer. It stops launching once a preview exists, access was refused, or
        /// interCancellation fired, then waits for every started task before reporting.
        /// </summary>
        private bool checkListUrl(List<UrlMaps> lstmaps, IPCamera ipcamera)
        {
            // maximum number of addresses probed at the same time
            int maxItem = 5;

            int runningThread = 0;

            for (int i = 0; i < lstmaps.Count; i++)
            {

                if (cancellation.Token.IsCancellationRequested)
                {
                    break;
                }
                // Copies the loop index so that each task reads its own entry.
                int j = i;
                // The counter is raised before the task starts, and ContinueWith lowers it after
                // the task ends. ContinueWith runs whether the task ran, returned early or was
                // cancelled before starting, so the count drops back to zero.
                Interlocked.Increment(ref runningThread);
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var map = lstmaps[j];
                        var addr = map.Url;
                        if (cancellation.Token.IsCancellationRequested)
                        {
                            return;
                        }
                        // Lets tasks that were queued before another probe succeeded exit without
                        // contacting the camera.
                        if (interCancellation.IsCancellationRequested)
                        {
                            return;
                        }

                        EnumVideoSourceType _videosource = EnumVideoSourceType.IPCAMERA;
                        EnumResponseType response = EnumResponseType.TIMEOUT;
                        try
                        {
                            response = FormAddIPCamera.getResponse(out _videosource, ipcamera.ProtocalType, addr, ipcamera.Username, ipcamera.Password, true, map.Cookies, "");
                        }
                        catch (Exception ex)
                        {
                            LogUtil.LogError(ex);
                        }
                        // The password is replaced by *** in the console line.
                        string logAddr = string.IsNullOrEmpty(ipcamera.Password) ? addr : addr.Replace(ipcamera.Password, "***");
                        System.Console.WriteLine(logAddr + " : " + response.ToString());

                        // NOT_FOUND, TIMEOUT and any other non-decisive response fall through to
                        // the progress report.
                        if (response == EnumResponseType.NOT_FOUND)
                        {
                            //Do nothing, continue next
                        }
                        else if (response == EnumResponseType.UNAUTHORIZED)
                        {
                            // A refusal ends the whole scan. This task returns before reporting
                            // progress.
                            Unauthorized = true;
                            interCancellation.Cancel();
                            return;
                        }
                        else if (response == EnumResponseType.OK)
                        {
                            Bitmap bmp = GetCameraContent(addr);
                            if (bmp != null)
                            {
                                // The lock and the null check make only the first probe that gets
                                // a frame set the results. Frames from later successes are
                                // discarded.
                                lock (previewLock)
                                {
                                    if (Preview == null)
                                    {
                                        VideoSourceType = _videosource;
                                        interCancellation.Cancel();
                                        CameraURL = addr;
                                        Preview = bmp;
                                    }
                                }
                            }
                        }
                        if (actProgress != null)
                        {
                            actProgress(step, totalUrltoScan);
                            step++;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                    }
                }, cancellation.Token).ContinueWith(o =>
                {
                    Interlocked.Decrement(ref runningThread);
                });
                // Throttles launches so that only a handful of probes run against the camera at
                // once.
                SpinWait.SpinUntil(() => runningThread <= maxItem);

                if (Preview != null || Unauthorized || interCancellation.IsCancellationRequested)
                {
                    break;
                }
            }
            // Waiting for all tasks makes Preview and Unauthorized final before the caller reads
            // them.
            SpinWait.SpinUntil(() => runningThread == 0);
            if (Preview != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
