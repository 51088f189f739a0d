/*
 * Lets the user add or change a network camera, either by checking one address or by scanning the
 * local network for cameras to pick from. A Connect click checks the typed address on a worker
 * thread, through getResponse for a URL or CameraScanner for an ONVIF or searched address. A
 * working result is kept in the found fields, and only then can OK copy it into Camobject. A scan
 * builds its address list with ScanTargets and probes each address in parallel (PortOpen, then
 * Identify). ProbeHost reports the best find through addDevice, which drops repeats through
 * IfCotainSameCamera before listing the device. Worker threads touch controls only through
 * mUISync, and each background job checks its own CancellationTokenSource so that a newer job or a
 * closing form silences it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AForge.Video.DirectShow;
using ONVIF;
using ONVIF.Data;
using SecCamSystem.AppCode;
using SecCamSystem.Resources;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using Video.DirectShow.Internals;

namespace SecCamSystem.Forms
{
    /// <summary>
    /// Adds (or changes) a network camera by its address: an ONVIF camera or an IP camera whose
    /// stream address is searched (CameraScanner), or a stream URL typed in. Connect checks the
    /// camera and shows a picture; OK writes the camera into Camobject. The network scan
    /// (ScanNetwork) looks for cameras on the local subnets and reports each through addDevice;
    /// FormAutoScanandAdd builds its list of cameras on it.
    /// </summary>
    public partial class FormAddIPCamera : FormBase
    {
        /// <summary>The camera being added or changed.</summary>
        public objectsCamera Camobject;

        /// <summary>Ports asked on each address by the scan: Dict.xml "ScanPorts" (comma list) or the usual camera ports.</summary>
        public List<int> ScanPorts;

        /// <summary>The subnets the scan covers (Dict.xml "ScanSubnet"); empty: those of this computer's adapters.</summary>
        public string ScanSubnet;

        /// <summary>
        /// Stream address of the camera being changed, never null; OK compares against it so that
        /// saving a camera under its own unchanged address is not refused as already added.
        /// </summary>
        private readonly string cameraSourceString;
        /// <summary>
        /// Non-null while a scan runs, which is how btnScan_Click decides between starting and
        /// stopping; it is cleared by stopScanNetwork or, on the UI thread, when the scan ends.
        /// </summary>
        private CancellationTokenSource scanCancellation;
        /// <summary>
        /// Token of the latest Connect check; a new click cancels the previous one so that its late
        /// result is dropped.
        /// </summary>
        private CancellationTokenSource connectCancellation;
        /// <summary>
        /// IP address and MAC address pairs already reported in the current scan; parallel workers
        /// read and add to it, so every access holds its lock.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> foundCameras = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Devices listed in lbFound during this scan, changed only on the UI thread; ScanFinsied
        /// uses it to choose the finished message.
        /// </summary>
        private int foundCount;

        // The result of the last successful Connect.
        private string foundUrl;
        /// <summary>
        /// Written together with foundUrl on the UI thread after a check that returned both a URL
        /// and a picture.
        /// </summary>
        private EnumVideoSourceType foundType;
        /// <summary>
        /// Host of a typed URL or the typed address itself; OK uses it for the ARP lookup of the
        /// MAC address.
        /// </summary>
        private string foundIP = "";
        private int foundPort;
        private string foundName = "";

        /// <summary>
        /// Indexes into cbType, so the order of the combo box items must match these values.
        /// </summary>
        private const int TypeOnvif = 0;
        private const int TypeSearch = 1;
        private const int TypeUrl = 2;

        /// <summary>
        /// sourceindex and camerasourcestring describe the camera being changed (its source type
        /// and stream address); a new camera has UnKNown and "".
        /// </summary>
        public FormAddIPCamera(objectsCamera oc, EnumVideoSourceType sourceindex = EnumVideoSourceType.UnKNown, string camerasourcestring = "")
        {
            // Must run before any control below is touched.
            InitializeComponent();
            Camobject = oc;
            cameraSourceString = camerasourcestring ?? "";
            // ReadPorts returns null when the setting is empty or holds no usable port, and the
            // built-in list is used instead.
            ScanPorts = ReadPorts(DictUtil.GetValue("ScanPorts")) ?? new List<int> { 80, 8080, 8000, 8899, 554 };
            // May be null or empty, in which case ScanTargets falls back to this computer's
            // adapters.
            ScanSubnet = DictUtil.GetValue("ScanSubnet");
            cbType.SelectedIndex = TypeOnvif;
            tbUsername.Text = "admin";
            // Only a camera being changed (non-empty source string) brings its saved credentials;
            // a new camera starts with user "admin" and no password.
            if (!string.IsNullOrEmpty(cameraSourceString))
            {
                tbUsername.Text = oc.settings.login;
                tbPassword.Text = oc.settings.password;
                if (sourceindex == EnumVideoSourceType.ONVIF && !string.IsNullOrEmpty(oc.settings.IP))
                {
                    tbAddress.Text = oc.settings.IP;
                    // A stored port outside 1–65535 falls back to 80.
                    numPort.Value = oc.settings.IPPort > 0 && oc.settings.IPPort < 65536 ? oc.settings.IPPort : 80;
                }
                else
                {
                    cbType.SelectedIndex = TypeUrl;
                    // User info is stripped so the password is not shown in the address box;
                    // Connect adds the credentials back from the fields through WithUserInfo.
                    tbAddress.Text = WithoutUserInfo(cameraSourceString);
                }
            }
        }

        #region Probing an address

        /// <summary>
        /// Asks an address whether a camera answers there. An http(s) address must answer with a
        /// picture or a stream (image/*, multipart/*, video/*); one of an ONVIF camera (protocolType
        /// "onvif" or a path with /onvif/) is sent GetCapabilities signed with the user name and
        /// password; an rtsp address is sent DESCRIBE. quick shortens the wait (5 instead of 15
        /// seconds). videoSourceType: ONVIF, IP for rtsp, IPCAMERA for http pictures.
        /// </summary>
        public static EnumResponseType getResponse(out EnumVideoSourceType videoSourceType, string protocolType, string url, string username, string password,
            bool quick, string cookies, string userAgent)
        {
            videoSourceType = EnumVideoSourceType.IPCAMERA;
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return EnumResponseType.NOT_FOUND;
            }
            // Applies to connecting and to each read or write, not to the whole exchange.
            int timeout = quick ? 5000 : 15000;
            username = username ?? "";
            password = password ?? "";
            if (string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(uri.UserInfo))
            {
                string[] user = Uri.UnescapeDataString(uri.UserInfo).Split(new[] { ':' }, 2);
                username = user[0];
                password = user.Length > 1 ? user[1] : "";
            }
            // An rtsp address never goes through HTTP; RtspResponse handles it over a raw TCP
            // connection.
            if (uri.Scheme == "rtsp")
            {
                videoSourceType = EnumVideoSourceType.IP;
                return RtspResponse(uri, username, password, timeout);
            }
            // Schemes other than rtsp, http and https, such as file or ftp, are not probed.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return EnumResponseType.NOT_FOUND;
            }
            // ONVIF handling is chosen by the caller's protocolType or by the path, so a typed
            // ".../onvif/device_service" URL is treated as ONVIF as well.
            bool onvif = string.Equals(protocolType, "onvif", StringComparison.OrdinalIgnoreCase)
                || uri.AbsolutePath.IndexOf("/onvif/", StringComparison.OrdinalIgnoreCase) >= 0;
            try
            {
                // User info is removed from the request URI; the credentials travel through
                // request.Credentials instead.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri) { UserName = "", Password = "" }.Uri);
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                request.UserAgent = string.IsNullOrEmpty(userAgent) ? "Mozilla/5.0" : userAgent;
                // Caching is turned off so that the answer comes from the camera now, not from an
                // earlier request.
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                if (!string.IsNullOrEmpty(username))
                {
                    // A NetworkCredential lets HttpWebRequest answer the server's own sign-in
                    // challenge with these credentials.
                    request.Credentials = new NetworkCredential(username, password);
                }
                if (!string.IsNullOrEmpty(cookies))
                {
                    request.Headers[HttpRequestHeader.Cookie] = cookies;
                }
                if (onvif)
                {
                    // The SOAP body is built by OnvifIPCameraOperator from these credentials,
                    // giving a GetCapabilities request with a security header.
                    var camera = new IPCamera { Username = username, Password = password, PresentantionUrl = url };
                    byte[] body = Encoding.UTF8.GetBytes(new OnvifIPCameraOperator(camera).GetSoapStringWithSecurityHeader(OnvifIPCameraOperator.BODY_GetCapabilities));
                    request.Method = "POST";
                    request.ContentType = "application/soap+xml; charset=utf-8";
                    // Without Expect: 100-continue the body is sent at once instead of waiting for
                    // the camera to approve it first.
                    request.ServicePoint.Expect100Continue = false;
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(body, 0, body.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (onvif)
                    {
                        string text = ReadText(response);
                        // A camera can answer HTTP 200 and still carry a NotAuthorized fault in
                        // the body, so the text is checked before success is reported.
                        if (text.IndexOf("NotAuthorized", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return EnumResponseType.UNAUTHORIZED;
                        }
                        videoSourceType = EnumVideoSourceType.ONVIF;
                        // Any SOAP envelope in the answer counts as an ONVIF camera answering.
                        return text.IndexOf("Envelope", StringComparison.Ordinal) >= 0 ? EnumResponseType.OK : EnumResponseType.NOT_FOUND;
                    }
                    // For example "image/jpeg" or "multipart/x-mixed-replace" gives OK, while
                    // "text/html" gives NOT_FOUND.
                    string type = (response.ContentType ?? "").ToLowerInvariant();
                    // Only the headers matter: an MJPEG answer never ends, so it is cut off.
                    request.Abort();
                    return type.StartsWith("image/") || type.StartsWith("multipart/") || type.StartsWith("video/")
                        ? EnumResponseType.OK : EnumResponseType.NOT_FOUND;
                }
            }
            catch (WebException ex)
            {
                // Only a timeout status maps to TIMEOUT; a refused or unreachable connection has
                // no response and becomes NOT_FOUND.
                if (ex.Status == WebExceptionStatus.Timeout)
                {
                    return EnumResponseType.TIMEOUT;
                }
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response == null)
                {
                    return EnumResponseType.NOT_FOUND;
                }
                using (response)
                {
                    // HTTP 401 and 403 both mean the credentials were wrong or missing.
                    if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return EnumResponseType.UNAUTHORIZED;
                    }
                    // ONVIF cameras refuse a wrong password with a SOAP fault (HTTP 400 or 500).
                    if (onvif && ReadText(response).IndexOf("NotAuthorized", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return EnumResponseType.UNAUTHORIZED;
                    }
                    return EnumResponseType.NOT_FOUND;
                }
            }
            catch (Exception ex)
            {
                // Anything that is not a WebException, such as a malformed request or SOAP body,
                // is logged and treated as no camera.
                LogUtil.LogError(ex);
                return EnumResponseType.NOT_FOUND;
            }
        }

        /// <summary>
        /// Reads the whole body as UTF-8, so it is used only on answers that end, such as SOAP
        /// replies, and never on a stream.
        /// </summary>
        private static string ReadText(WebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>RTSP DESCRIBE, with Basic and, when the camera asks for it, Digest sign-in.</summary>
        private static EnumResponseType RtspResponse(Uri uri, string username, string password, int timeout)
        {
            // Scheme, host, port, path and query without user info; the same string is sent as the
            // request URI and hashed into the Digest answer, and the two must match.
            string address = new UriBuilder(uri) { UserName = "", Password = "" }.Uri.GetComponents(UriComponents.HttpRequestUrl, UriFormat.UriEscaped);
            // Basic credentials go with the first request when there is a user name, so a camera
            // that accepts Basic needs only one round trip.
            string authorization = string.IsNullOrEmpty(username) ? null
                : "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            try
            {
                // At most two DESCRIBE requests: the first with Basic or no credentials, the
                // second with a Digest answer built from the first reply's challenge.
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    Dictionary<string, string> headers;
                    int status = RtspDescribe(uri, address, authorization, timeout, out headers);
                    if (status == 200)
                    {
                        return EnumResponseType.OK;
                    }
                    // Any status other than 200 or 401 gives NOT_FOUND, including 0 for a reply
                    // that is not RTSP.
                    if (status != 401)
                    {
                        return EnumResponseType.NOT_FOUND;
                    }
                    string challenge;
                    // Gives up on a second 401, or when there is no user name, no WWW-Authenticate
                    // header, or a challenge that is not Digest.
                    if (attempt > 0 || string.IsNullOrEmpty(username) || !headers.TryGetValue("www-authenticate", out challenge)
                        || !challenge.StartsWith("Digest", StringComparison.OrdinalIgnoreCase))
                    {
                        return EnumResponseType.UNAUTHORIZED;
                    }
                    string realm = DigestField(challenge, "realm"), nonce = DigestField(challenge, "nonce");
                    // Digest without qop: MD5 of "user:realm:password", then MD5 of
                    // "DESCRIBE:address", then MD5 of "first:nonce:second", all in lowercase hex.
                    string response = Md5(Md5(username + ":" + realm + ":" + password) + ":" + nonce + ":" + Md5("DESCRIBE:" + address));
                    authorization = string.Format("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\"",
                        username, realm, nonce, address, response);
                }
                return EnumResponseType.UNAUTHORIZED;
            }
            catch (TimeoutException)
            {
                // Raised by RtspDescribe when the TCP connection does not complete within the
                // timeout.
                return EnumResponseType.TIMEOUT;
            }
            catch (IOException ex) when (ex.InnerException is SocketException && ((SocketException)ex.InnerException).SocketErrorCode == SocketError.TimedOut)
            {
                // A read or write that runs past ReceiveTimeout or SendTimeout surfaces as an
                // IOException wrapping a TimedOut SocketException.
                return EnumResponseType.TIMEOUT;
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
                return EnumResponseType.NOT_FOUND;
            }
        }

        private static int RtspDescribe(Uri uri, string address, string authorization, int timeout, out Dictionary<string, string> headers)
        {
            // Assigned first so that it is set on every return path.
            headers = new Dictionary<string, string>();
            using (TcpClient client = new TcpClient())
            {
                // Uri reports -1 when the address carries no port, and RTSP's usual port 554 is
                // used then.
                IAsyncResult connecting = client.BeginConnect(uri.Host, uri.Port > 0 ? uri.Port : 554, null, null);
                // TcpClient.Connect takes no timeout, so the asynchronous connect is waited on for
                // at most the given time.
                if (!connecting.AsyncWaitHandle.WaitOne(timeout))
                {
                    throw new TimeoutException();
                }
                client.EndConnect(connecting);
                // Bounds each later read and write, so a silent server ends in an IOException
                // instead of hanging.
                client.ReceiveTimeout = timeout;
                client.SendTimeout = timeout;
                string request = "DESCRIBE " + address + " RTSP/1.0\r\nCSeq: 1\r\nAccept: application/sdp\r\n"
                    + (authorization == null ? "" : "Authorization: " + authorization + "\r\n") + "\r\n";
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                // Reads the status line, then header lines up to the blank line; any SDP body
                // after them is left unread.
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string statusLine = reader.ReadLine() ?? "";
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        // Names are lowercased so that "WWW-Authenticate" is found under
                        // "www-authenticate"; a header that appears twice keeps its last value.
                        headers[line.Substring(0, colon).Trim().ToLowerInvariant()] = line.Substring(colon + 1).Trim();
                    }
                }
                // "RTSP/1.0 200 OK"
                string[] parts = statusLine.Split(' ');
                int status;
                // For example "RTSP/1.0 401 Unauthorized" gives 401; an empty or non-RTSP line
                // gives 0.
                return parts.Length > 1 && parts[0].StartsWith("RTSP/") && int.TryParse(parts[1], out status) ? status : 0;
            }
        }

        /// <summary>
        /// Returns the quoted value of one challenge field, or "" when it is missing; for `Digest
        /// realm="cam", nonce="abc"` with "nonce" it finds `nonce="`, skips its seven characters
        /// and returns "abc". Unquoted values are not found.
        /// </summary>
        private static string DigestField(string challenge, string name)
        {
            int i = challenge.IndexOf(name + "=\"", StringComparison.OrdinalIgnoreCase);
            if (i < 0)
            {
                return "";
            }
            i += name.Length + 2;
            int end = challenge.IndexOf('"', i);
            // Without a closing quote the rest of the challenge is taken.
            return end < 0 ? challenge.Substring(i) : challenge.Substring(i, end - i);
        }

        /// <summary>
        /// Lowercase hex of the MD5 of the UTF-8 bytes, 32 characters, which is the form a Digest
        /// answer uses.
        /// </summary>
        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        #endregion

        #region Network scan

        /// <summary>
        /// Starts looking for cameras on the local network (ScanSubnet, e.g. "192.168.1.0/24",
        /// or else the IPv4 subnets of this computer's network adapters, at most
        /// 254 addresses each): every address is asked on ScanPorts; an ONVIF device service, an
        /// HTTP server or an RTSP server found there is reported through addDevice, with progress
        /// through ScanningProcess and, when all addresses are done, ScanFinsied on the UI thread.
        /// </summary>
        public void ScanNetwork()
        {
            // A scan already running is cancelled first, so only one scan reports at a time.
            stopScanNetwork();
            // Locked because workers of an earlier scan may still be using the list.
            lock (foundCameras)
            {
                foundCameras.Clear();
            }
            // Held in a local so that the task keeps checking its own token even after a newer
            // scan replaces the field.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            scanCancellation = cancellation;
            // Built on the calling thread before the task starts; an empty list ends the scan at
            // once with ScanFinsied.
            List<IPAddress> targets = ScanTargets(ScanSubnet);
            // Copied so that later changes to ScanPorts do not reach a running scan.
            int[] ports = ScanPorts.ToArray();
            Task.Factory.StartNew(() =>
            {
                int done = 0;
                try
                {
                    // At most 32 addresses are probed at a time; cancelling stops new addresses
                    // from starting and ends ForEach with an OperationCanceledException.
                    Parallel.ForEach(targets, new ParallelOptions { MaxDegreeOfParallelism = 32, CancellationToken = cancellation.Token }, ip =>
                    {
                        ProbeHost(ip, ports, cancellation.Token);
                        // Counted atomically because addresses finish on many threads; 127 done
                        // out of 254 reports 0.5.
                        int n = Interlocked.Increment(ref done);
                        if (!cancellation.IsCancellationRequested)
                        {
                            ScanningProcess((float)n / targets.Count);
                        }
                    });
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
                // A cancelled scan reports no end, so the caller that cancelled it sets the screen
                // itself.
                if (!cancellation.IsCancellationRequested)
                {
                    mUISync.Execute(() =>
                    {
                        // The scan is over: the next ScanNetwork or Scan click starts a new one.
                        if (scanCancellation == cancellation)
                        {
                            scanCancellation = null;
                        }
                        ScanFinsied();
                    });
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>Stops the scan; addresses being asked finish, but nothing more is reported.</summary>
        public void stopScanNetwork()
        {
            // Does nothing when no scan runs.
            if (scanCancellation != null)
            {
                scanCancellation.Cancel();
                scanCancellation = null;
            }
        }

        /// <summary>
        /// The addresses to scan: the subnets written in <paramref name="subnets"/> ("a.b.c.d/nn",
        /// separated by commas), or when empty those of this computer's IPv4 adapters.
        /// </summary>
        public static List<IPAddress> ScanTargets(string subnets)
        {
            List<IPAddress> targets = new List<IPAddress>();
            if (!string.IsNullOrWhiteSpace(subnets))
            {
                foreach (string part in subnets.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = part.Split('/');
                    IPAddress address;
                    int prefix = 32;
                    // IPv4 only; an entry without a prefix is one address (/32), the prefix is
                    // clamped to 0–32, and entries that do not parse are skipped without a
                    // message.
                    if (IPAddress.TryParse(p[0], out address) && address.AddressFamily == AddressFamily.InterNetwork
                        && (p.Length == 1 || int.TryParse(p[1], out prefix)))
                    {
                        AddHosts(targets, address, Math.Min(Math.Max(prefix, 0), 32));
                    }
                }
                // A written subnet list replaces the adapter lookup entirely.
                return targets;
            }
            // Only adapters that are up and not loopback are used.
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus != OperationalStatus.Up || adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (info.Address.AddressFamily == AddressFamily.InterNetwork && info.IPv4Mask != null)
                    {
                        int prefix = info.IPv4Mask.GetAddressBytes().Sum(b => Convert.ToString(b, 2).Count(c => c == '1'));
                        // A wide network is scanned only around this computer's own address.
                        AddHosts(targets, info.Address, Math.Max(prefix, 24));
                    }
                }
            }
            return targets;
        }

        private static void AddHosts(List<IPAddress> targets, IPAddress address, int prefix)
        {
            // Bytes are in network order, so they are packed most significant first into one
            // 32-bit value.
            byte[] b = address.GetAddressBytes();
            uint value = (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
            // Prefix 0 needs its own case because C# masks a uint shift count to five bits, so a
            // shift by 32 would leave all ones instead of zero.
            uint mask = prefix == 0 ? 0 : uint.MaxValue << (32 - prefix);
            uint first = value & mask, last = first | ~mask;
            // A /31 or /32 has no network or broadcast address, so its two or one addresses are
            // all kept.
            if (prefix < 31)
            {
                // Not the network and broadcast addresses.
                first++;
                last--;
            }
            // The second condition ends the loop if v wraps around to zero.
            for (uint v = first; v <= last && v >= first; v++)
            {
                IPAddress ip = new IPAddress(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
                // Overlapping subnets or adapters on the same network add each address only once;
                // IPAddress equality compares the address value.
                if (!targets.Contains(ip))
                {
                    targets.Add(ip);
                }
                // The cap counts all subnets together, so a /16 entry stops after 4096 addresses
                // in total.
                if (targets.Count >= 4096 || v == uint.MaxValue)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Asks one address on each port and reports the best find: an ONVIF device service before
        /// an HTTP server before an RTSP server.
        /// </summary>
        private void ProbeHost(IPAddress ip, int[] ports, CancellationToken token)
        {
            string ipText = ip.ToString();
            // Ports are tried in parallel, and none is tried once the scan is cancelled.
            var open = ports.AsParallel().Where(port => !token.IsCancellationRequested && PortOpen(ip, port)).ToList();
            string protocol = null, url = null;
            int foundAt = 0;
            // Open ports are checked in ScanPorts order, and a later find replaces the current one
            // only if it ranks strictly better, so the first port wins among equals.
            foreach (int port in ports.Where(open.Contains))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                string kind = Identify(ipText, port);
                // For example, http on 80, onvif on 8000 and rtsp on 554 end with onvif on 8000.
                if (kind == null || (protocol != null && Rank(kind) >= Rank(protocol)))
                {
                    continue;
                }
                protocol = kind;
                foundAt = port;
                url = kind == "onvif" ? "http://" + ipText + ":" + port + "/onvif/device_service" : kind + "://" + ipText + ":" + port + "/";
            }
            if (protocol == null || token.IsCancellationRequested)
            {
                return;
            }
            string hostname = ipText;
            try
            {
                // Reverse DNS lookup on the worker thread; it may take some time on a network
                // without name service.
                hostname = Dns.GetHostEntry(ip).HostName;
            }
            catch (Exception)
            {
                // No name: the address stands for it.
            }
            // No credentials or camera type are known yet; addDevice is virtual, so a derived form
            // decides what to do with the find.
            addDevice(ipText, foundAt, hostname, "", "", protocol, url, "");
        }

        /// <summary>
        /// Lower is better; any kind other than onvif or http ranks 2.
        /// </summary>
        private static int Rank(string kind)
        {
            return kind == "onvif" ? 0 : kind == "http" ? 1 : 2;
        }

        /// <summary>
        /// Whether a TCP connection to the port succeeds within 700 ms. The socket is polled on
        /// this thread, so a busy thread pool cannot delay the answer.
        /// </summary>
        private static bool PortOpen(IPAddress ip, int port)
        {
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Non-blocking, so Connect returns at once instead of waiting for the system's
                    // connect timeout.
                    socket.Blocking = false;
                    try
                    {
                        // A connection can complete at once, for example to a local address.
                        socket.Connect(ip, port);
                        return true;
                    }
                    catch (SocketException ex) when (ex.SocketErrorCode == SocketError.WouldBlock || ex.SocketErrorCode == SocketError.InProgress)
                    {
                        // Connecting: wait below.
                    }
                    // Poll takes microseconds (700 × 1000 = 700 ms); a writable socket means the
                    // attempt ended, and SO_ERROR 0 tells success from a refused connection.
                    return socket.Poll(700 * 1000, SelectMode.SelectWrite)
                        && (int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error) == 0;
                }
            }
            catch (Exception)
            {
                // Any other failure counts as a closed port.
                return false;
            }
        }

        /// <summary>"onvif", "http", "rtsp" or null: what answers on the port.</summary>
        private static string Identify(string ip, int port)
        {
            try
            {
                // ONVIF devices answer a SOAP request at their device service, also with a fault
                // when they want a sign-in first.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + ip + ":" + port + "/onvif/device_service");
                request.Method = "POST";
                request.Timeout = 3000;
                request.ReadWriteTimeout = 3000;
                request.ContentType = "application/soap+xml; charset=utf-8";
                request.ServicePoint.Expect100Continue = false;
                // Built without credentials, so the request needs no sign-in to be sent.
                byte[] body = Encoding.UTF8.GetBytes(new OnvifIPCameraOperator().GetSoapString(OnvifIPCameraOperator.BODY_GetSystemDateAndTime));
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
                WebResponse response;
                try
                {
                    response = request.GetResponse();
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    response = ex.Response;
                }
                using (response)
                {
                    // A SOAP envelope, fault or not, means onvif; any other HTTP answer means
                    // http.
                    return ReadText(response).IndexOf("Envelope", StringComparison.Ordinal) >= 0 ? "onvif" : "http";
                }
            }
            catch (WebException)
            {
                // Not HTTP: perhaps an RTSP server.
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
                return null;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.ReceiveTimeout = 3000;
                    client.SendTimeout = 3000;
                    // A new connection for the RTSP test; the timeouts above bound the write and
                    // the status line read.
                    client.Connect(ip, port);
                    byte[] options = Encoding.ASCII.GetBytes("OPTIONS rtsp://" + ip + ":" + port + "/ RTSP/1.0\r\nCSeq: 1\r\n\r\n");
                    NetworkStream stream = client.GetStream();
                    stream.Write(options, 0, options.Length);
                    string status = new StreamReader(stream, Encoding.ASCII).ReadLine() ?? "";
                    // A status line starting with "RTSP/", whatever its code, shows an RTSP
                    // server.
                    return status.StartsWith("RTSP/", StringComparison.Ordinal) ? "rtsp" : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Whether this scan already reported the camera at this address or with this MAC address
        /// (a camera answering on several addresses); a camera not seen yet is remembered.
        /// </summary>
        public bool IfCotainSameCamera(string ipaddress, string macAddr)
        {
            // Check and add happen under one lock, so two workers cannot both report the same
            // camera; an empty MAC address is never matched.
            lock (foundCameras)
            {
                if (foundCameras.Any(c => c.Key == ipaddress || (!string.IsNullOrEmpty(macAddr) && c.Value == macAddr)))
                {
                    return true;
                }
                foundCameras.Add(new KeyValuePair<string, string>(ipaddress, macAddr ?? ""));
                return false;
            }
        }

        /// <summary>A camera the scan found: listed in this form's list of found cameras.</summary>
        protected virtual void addDevice(string ipaddress, int iport, string hostname, string authUsername, string authPassword, string protocolType, string url = "", string cameraType = "")
        {
            // The MAC address comes from an ARP lookup, so one camera seen on two addresses is
            // listed once.
            if (IfCotainSameCamera(ipaddress, ARPUtil.GetMacAddress(ipaddress)))
            {
                return;
            }
            // Built on the worker thread; only the list box change runs on the UI thread.
            var device = new FoundDevice { IP = ipaddress, Port = iport, Name = hostname, Protocol = protocolType, Url = url };
            mUISync.Execute(() =>
            {
                foundCount++;
                lbFound.Items.Add(device);
            });
        }

        /// <summary>The share of addresses done, from 0 to 1.</summary>
        protected virtual void ScanningProcess(float precentage)
        {
            // Rounded to a whole percent; 0.504 shows 50.
            int percent = Convert.ToInt32(precentage * 100f);
            mUISync.Execute(() => lblScan.Text = AppResource.Scanning + " " + percent + "%");
        }

        /// <summary>
        /// Runs on the UI thread through mUISync after a scan that was not cancelled.
        /// </summary>
        protected virtual void ScanFinsied()
        {
            btnScan.Text = AppResource.ScanLocalNetwork;
            lblScan.Text = foundCount > 0 ? AppResource.Finishscan : AppResource.ScanedNoCamera;
        }

        private class FoundDevice
        {
            public string IP, Name, Protocol, Url;
            public int Port;

            public override string ToString()
            {
                return Name + " (" + IP + ":" + Port + ", " + Protocol + ")";
            }
        }

        #endregion

        /// <summary>Shows a notice over the form, or changes the one shown.</summary>
        public void UpdateMessage(string message)
        {
            ShowMessage(message);
        }

        #region The form's own screen

        private void btnScan_Click(object sender, EventArgs e)
        {
            // The same button starts and stops a scan, depending on whether one is running.
            if (scanCancellation != null)
            {
                stopScanNetwork();
                btnScan.Text = AppResource.ScanLocalNetwork;
                lblScan.Text = "";
                return;
            }
            // List and count are reset before the new scan reports anything.
            lbFound.Items.Clear();
            foundCount = 0;
            btnScan.Text = "Stop";
            lblScan.Text = AppResource.Scanning;
            ScanNetwork();
        }

        private void lbFound_SelectedIndexChanged(object sender, EventArgs e)
        {
            FoundDevice device = lbFound.SelectedItem as FoundDevice;
            if (device == null)
            {
                return;
            }
            // An RTSP server found has no ONVIF or search path, so its stream URL is filled in as
            // a URL.
            if (device.Protocol == "rtsp")
            {
                cbType.SelectedIndex = TypeUrl;
                tbAddress.Text = device.Url;
                return;
            }
            // An http find is handed to the stream address search.
            cbType.SelectedIndex = device.Protocol == "onvif" ? TypeOnvif : TypeSearch;
            tbAddress.Text = device.IP;
            numPort.Value = device.Port;
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A URL carries its own port.
            numPort.Enabled = cbType.SelectedIndex != TypeUrl;
            // Only the wording changes; the typed text is kept.
            lblAddress.Text = cbType.SelectedIndex == TypeUrl ? "URL:" : "IP address:";
        }

        /// <summary>Checks the camera on a worker thread and shows its picture.</summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Checks the input, then runs the check on a worker thread; only a URL together with a
            // first picture enables OK.
            string address = tbAddress.Text.Trim();
            if (address.Length == 0)
            {
                MessageBoxGalriTra.Show(this, cbType.SelectedIndex == TypeUrl ? AppResource.RemindUrlerror : AppResource.InputIP);
                return;
            }
            IPAddress ip;
            // For ONVIF and search, an IP address or a valid host name is accepted.
            if (cbType.SelectedIndex != TypeUrl && !IPAddress.TryParse(address, out ip) && Uri.CheckHostName(address) == UriHostNameType.Unknown)
            {
                MessageBoxGalriTra.Show(this, AppResource.InputIPOnly);
                return;
            }
            Uri uri = null;
            // file: URIs are refused even though they are absolute.
            if (cbType.SelectedIndex == TypeUrl && (!Uri.TryCreate(address, UriKind.Absolute, out uri) || uri.Scheme == Uri.UriSchemeFile))
            {
                MessageBoxGalriTra.Show(this, AppResource.RemindUrlerror);
                return;
            }
            // A check still running is cancelled, and its result is ignored when it arrives.
            if (connectCancellation != null)
            {
                connectCancellation.Cancel();
            }
            CancellationTokenSource cancellation = new CancellationTokenSource();
            connectCancellation = cancellation;
            // Clearing the result and disabling OK keeps an earlier result from being saved while
            // the new check runs.
            foundUrl = null;
            btnOK.Enabled = false;
            btnConnect.Enabled = false;
            picPreview.Image = null;
            lblStatus.Text = AppResource.CameraAdd_Verifying;
            // Control values are read here on the UI thread; the task works only on these copies.
            int type = cbType.SelectedIndex, port = (int)numPort.Value;
            string username = tbUsername.Text.Trim(), password = tbPassword.Text;
            Task.Factory.StartNew(() =>
            {
                string message;
                Bitmap preview = null;
                string url = null;
                EnumVideoSourceType videoType = EnumVideoSourceType.IPCAMERA;
                if (type == TypeUrl)
                {
                    // The full 15-second wait is used, not the quick one.
                    EnumResponseType response = getResponse(out videoType, "", address, username, password, false, "", "");
                    message = Message(response);
                    if (response == EnumResponseType.OK)
                    {
                        // Credentials are put into the URL so that the stream reader can sign in,
                        // and the URL is saved that way.
                        url = WithUserInfo(address, username, password);
                        preview = GrabFrame(url);
                    }
                }
                else
                {
                    var camera = new IPCamera
                    {
                        IPAddress = address,
                        Port = port,
                        PresentantionUrl = "",
                        ProtocalType = type == TypeOnvif ? "onvif" : "http",
                        ModelName = address,
                        Username = username,
                        Password = password
                    };
                    CameraScanner scanner = new CameraScanner();
                    // CameraScanner receives the cancellation source, so a newer click or a
                    // closing form can stop its search.
                    if (scanner.Scan(camera, cancellation))
                    {
                        url = scanner.CameraURL;
                        preview = scanner.Preview;
                        videoType = scanner.VideoSourceType;
                    }
                    // The message is shown only when no picture was obtained.
                    message = scanner.Unauthorized ? AppResource.Connecting_Unauthorized : AppResource.Failtofindurl;
                }
                mUISync.Execute(() =>
                {
                    btnConnect.Enabled = true;
                    // A cancelled check changes nothing on screen except re-enabling Connect.
                    if (cancellation.IsCancellationRequested)
                    {
                        return;
                    }
                    connectCancellation = null;
                    // Success needs both a URL and a picture; a URL without a picture shows that
                    // the stream failed.
                    if (url != null && preview != null)
                    {
                        foundUrl = url;
                        foundType = videoType;
                        foundIP = type == TypeUrl ? new Uri(address).Host : address;
                        foundPort = type == TypeUrl ? new Uri(address).Port : port;
                        foundName = address;
                        picPreview.Image = preview;
                        lblStatus.Text = "The camera works. Click OK to add it.";
                        btnOK.Enabled = true;
                    }
                    else
                    {
                        lblStatus.Text = url != null ? AppResource.ResponseStreamFailed : message;
                    }
                });
            }, TaskCreationOptions.LongRunning);
        }

        private static string Message(EnumResponseType response)
        {
            switch (response)
            {
                case EnumResponseType.UNAUTHORIZED: return AppResource.Connecting_Unauthorized;
                case EnumResponseType.TIMEOUT: return AppResource.Connecting_Timedout;
                // OK has no message, since success shows its own text.
                case EnumResponseType.OK: return "";
                default: return AppResource.CameraAdd_URLNotWork;
            }
        }

        /// <summary>The first picture of a stream address, or null after 10 seconds.</summary>
        private static Bitmap GrabFrame(string url)
        {
            // rtsp addresses are read with FFMPEGStream, all others with JPEGStream2.
            VideoStreamBase stream = url.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase)
                ? (VideoStreamBase)new FFMPEGStream(url) : new JPEGStream2(url);
            Bitmap frame = null;
            using (AutoResetEvent got = new AutoResetEvent(false))
            {
                // May run for several frames; only the first is copied, inside LockandExecute, so
                // that the copy outlives the event.
                EventHandler<NewSafeFrameEventArgs> handler = (s, e) =>
                {
                    e.Frame.LockandExecute(() =>
                    {
                        if (frame == null)
                        {
                            frame = (Bitmap)e.Frame.Bitmap.Clone();
                        }
                    });
                    got.Set();
                };
                stream.NewFrame += handler;
                stream.Start();
                // Waits up to 10 seconds; if no frame arrives, frame stays null.
                got.WaitOne(10000);
                // The handler is removed and the stream fully stopped before the wait handle is
                // disposed at the end of the using block.
                stream.NewFrame -= handler;
                stream.Stop();
                stream.WaitForStop();
            }
            return frame;
        }

        /// <summary>Puts user:password@ into an address that has no user part yet.</summary>
        private static string WithUserInfo(string url, string username, string password)
        {
            Uri uri = new Uri(url);
            if (string.IsNullOrEmpty(username) || !string.IsNullOrEmpty(uri.UserInfo))
            {
                return url;
            }
            return url.Replace("://", "://" + username + ":" + password + "@");
        }

        private static string WithoutUserInfo(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || string.IsNullOrEmpty(uri.UserInfo))
            {
                return url;
            }
            return url.Replace(uri.UserInfo + "@", "");
        }

        private static List<int> ReadPorts(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            // Entries that are not numbers become 0 and are dropped with those outside 1–65535;
            // "80, x, 70000" gives [80].
            var ports = text.Split(',').Select(p => StringUtil.StrToInt(p.Trim(), 0)).Where(p => p > 0 && p < 65536).ToList();
            return ports.Count > 0 ? ports : null;
        }

        /// <summary>Writes the camera that Connect found into Camobject.</summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // foundUrl is set only by a successful Connect.
            if (string.IsNullOrEmpty(foundUrl))
            {
                MessageBoxGalriTra.Show(this, AppResource.RemindSetupIPCamera);
                return;
            }
            // The unchanged address of the camera being edited passes; any other address already
            // in use is refused.
            if (foundUrl != cameraSourceString && MainForm.CurrentMainForm != null && MainForm.CurrentMainForm.ExistCameraByUrl(foundUrl))
            {
                MessageBoxGalriTra.Show(this, AppResource.Alreadyadded);
                return;
            }
            Camobject.settings.IP = foundIP;
            Camobject.settings.IPPort = foundPort;
            Camobject.settings.IsNeedCreatFtpFolder = true;
            Camobject.settings.login = tbUsername.Text.Trim();
            Camobject.settings.password = tbPassword.Text;
            // Looked up by ARP from the found address.
            Camobject.settings.MacAddress = ARPUtil.GetMacAddress(foundIP);
            Camobject.settings.RecordAudio = true;
            Camobject.settings.ManufactureName = foundName;
            Camobject.settings.videosourcestring = foundUrl;
            Camobject.settings.LocalCameraName = "IPCamera";
            // Stores the enum as its integer value.
            Camobject.settings.sourceindex = (int)foundType;
            Camobject.screen = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormAddIPCamera_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the scan and any pending Connect so that no worker reports to a closed form.
            stopScanNetwork();
            if (connectCancellation != null)
            {
                connectCancellation.Cancel();
            }
        }

        #endregion
    }
}
