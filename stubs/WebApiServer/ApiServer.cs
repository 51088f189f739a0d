// Stand-in for the cloud web API that TALRORO.APILibrary (006) calls: an HTTP server on 127.0.0.1 that does
// the work for real from its own data folder. It speaks the wire format of 006's APIBase: requests carry
// "sesID" and form values; replies are "RETURN_KEY=value&..." (percent-escaped), RETURN_STATUS "0" on
// success, repeated records suffixed "_1", "_2"... with a RETURN_<KEY>_NUM count, gzip when wellanozip=true.
// Data folder: users.xml (accounts, salted password hashes), objects.txt (ids of folders and files),
// shares.xml, settings.txt (service settings, written on first start), outbox\ (sent mail), dropbox\
// (uploads), users\<id>\files and users\<id>\cameras.
// Sign-in and billing answers are plain: every account is an unpaid free user, and nothing makes one paid.
// An account signs up inactive (logon answers status 21) until the link in its sign-up mail is opened.
// A computer is its client address. An account trusts the computer it signed up from; a logon from another answers
// status 22 until a device request from that computer (RequestWebDeviceAuthorization) is approved through the link
// mailed to the account.
// A camera's thumbnail (GetCameraThumbnail.ashx) is the newest picture in its camera folder at the asked size (a
// recording's first frame, read with the program's video reader), or a plain grey picture when the folder has none.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WebApiServer
{
    public sealed class ApiServer : IDisposable
    {
        // The free plan, the only plan this service sells here.
        const string UserType = "Free";
        const int FreeCameraLicences = 1;
        const string FreeResolution = "640x480";
        const string FreeRetentionDays = "1";
        const long FreeSpaceBytes = 5L * 1024 * 1024 * 1024;
        const string NeverExpires = "12/31/9999 11:59:59 PM";
        const string TimeFormat = "MM/dd/yyyy hh:mm:ss tt";

        readonly string data;
        readonly HttpListener listener = new HttpListener();
        readonly object sync = new object();
        readonly Dictionary<string, long> sessions = new Dictionary<string, long>();
        readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        // Ids of folders and files: key "user|root|path".
        readonly Dictionary<string, long> ids = new Dictionary<string, long>();
        readonly Dictionary<string, string[]> folderInfo = new Dictionary<string, string[]>();
        XDocument users, shares;
        Thread thread;

        public string BaseUrl { get; private set; }

        public ApiServer(string dataFolder, int port)
        {
            data = Path.GetFullPath(dataFolder);
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public void Start()
        {
            Directory.CreateDirectory(data);
            users = LoadXml("users.xml", "users");
            shares = LoadXml("shares.xml", "shares");
            LoadSettings();
            LoadObjects();
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            try
            {
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        // ---- request and reply ----

        sealed class Reply
        {
            public readonly List<KeyValuePair<string, string>> Pairs = new List<KeyValuePair<string, string>>();

            public Reply Set(string key, object value)
            {
                Pairs.Add(new KeyValuePair<string, string>("RETURN_" + key, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
                return this;
            }

            public static Reply Ok()
            {
                return new Reply().Set("STATUS", 0);
            }

            public static Reply Fail(int status, string descr)
            {
                return new Reply().Set("STATUS", status).Set("STATUSDESCR", descr);
            }

            public void AddRecords(List<Dictionary<string, object>> records)
            {
                for (int i = 0; i < records.Count; i++)
                {
                    foreach (var kv in records[i])
                        Set(i == 0 ? kv.Key : kv.Key + "_" + i, kv.Value);
                }
                if (records.Count > 0)
                {
                    foreach (string key in records[0].Keys)
                        Set(key + "_NUM", records.Count);
                }
            }
        }

        sealed class Request
        {
            public HttpListenerContext Ctx;
            public Dictionary<string, string> Q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public long User;

            public string this[string key]
            {
                get
                {
                    string v;
                    return Q.TryGetValue(key, out v) ? v : null;
                }
            }

            public bool Flag(string key)
            {
                return string.Equals(this[key], "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        static void ParseInto(Dictionary<string, string> q, string text)
        {
            foreach (string pair in (text ?? "").TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                q[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                Request r = new Request { Ctx = ctx };
                ParseInto(r.Q, ctx.Request.Url.Query);
                if (ctx.Request.HttpMethod == "POST" && (ctx.Request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                {
                    using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        ParseInto(r.Q, sr.ReadToEnd());
                }
                string path = ctx.Request.Url.AbsolutePath.ToLowerInvariant();
                Reply reply = path == "/api/file/uploaddropbox.aspx" ? Upload(r) : Dispatch(path, r);
                if (reply != null)
                    WriteReply(ctx, reply, r.Flag("wellanozip"));
            }
            catch (Exception ex)
            {
                try
                {
                    WriteText(ctx, 500, ex.Message);
                }
                catch (Exception)
                {
                }
            }
        }

        static void WriteReply(HttpListenerContext ctx, Reply reply, bool gzip)
        {
            string text = string.Join("&", reply.Pairs.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? "")).ToArray());
            byte[] body = Encoding.UTF8.GetBytes(text);
            if (gzip)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress, true))
                        gz.Write(body, 0, body.Length);
                    body = ms.ToArray();
                }
            }
            ctx.Response.ContentType = gzip ? "application/octet-stream" : "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static void WriteText(HttpListenerContext ctx, int code, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        Reply Dispatch(string path, Request r)
        {
            lock (sync)
            {
                switch (path)
                {
                    case "/api/logon.aspx":
                        return r.Flag("Logoff") ? WithSession(r, LogOff) : Logon(r);
                    case "/api/redirect.aspx":
                        return Reply.Ok().Set("WEBAPPURL", "http://" + r.Ctx.Request.Url.Authority);
                    case "/api/account/signup.aspx":
                        return SignUp(r);
                    case "/api/account/activate.aspx":
                        Activate(r);
                        return null;
                    case "/api/account/requestwebdeviceauthorization.aspx":
                        return RequestDevice(r);
                    case "/api/account/authorizewebdevice.aspx":
                        AuthorizeDevice(r);
                        return null;
                    case "/autologon.aspx":
                        AutoLogon(r);
                        return null;
                    case "/api/camera/getcamerathumbnail.ashx":
                        Thumbnail(r);
                        return null;
                    case "/api/camera/vssgetpreconfigxml.aspx":
                        PreConfig(r);
                        return null;
                    case "/api/software/getlatestversion.aspx":
                        // The update offered: LatestVersion and LatestVersionUrl (its zip) in settings.txt; none without them.
                        return Reply.Ok().Set("VERSION", Setting("LatestVersion")).Set("DOWNLOADURL", Setting("LatestVersionUrl"));
                }
                Func<Request, Reply> job;
                switch (path)
                {
                    case "/api/camera/settings.aspx": job = Settings; break;
                    case "/api/file/getfilefolderlist.aspx": job = q => FolderList(q, "files"); break;
                    case "/api/camera/getcameralist.aspx": job = q => FolderList(q, "cameras"); break;
                    case "/api/file/neweditfolder.aspx": job = NewEditFolder; break;
                    case "/api/file/deletefolder.aspx": job = DeleteFolder; break;
                    case "/api/account/getencryptkey.aspx": job = EncryptKeys; break;
                    case "/api/file/publish.aspx": job = q => Publish(q, "files", q["Path"]); break;
                    case "/api/camera/getpublishurl.aspx": job = q => Publish(q, "cameras", CameraPath(q.User, q["path"])); break;
                    case "/api/account/getaccountbalance.aspx": job = Balance; break;
                    case "/api/camera/getaccountbalance.aspx": job = CameraBalance; break;
                    case "/api/account/updatepassword.aspx": job = UpdatePassword; break;
                    case "/api/account/sendemail.aspx": job = SendEmail; break;
                    case "/api/account/donestorecomments.aspx": job = StoreComments; break;
                    case "/api/share/getsharelist.aspx": job = ShareList; break;
                    case "/api/share/getdefaultcategory.aspx": job = q => Reply.Ok().Set("CATEGORYID", settings["DefaultCategoryID"]); break;
                    case "/api/share/getsharedetails.aspx": job = ShareDetails; break;
                    case "/api/share/editshare.aspx": job = EditShare; break;
                    case "/api/share/deleteshare.aspx": job = DeleteShare; break;
                    default:
                        WriteText(r.Ctx, 404, "Not found");
                        return null;
                }
                return WithSession(r, job);
            }
        }

        Reply WithSession(Request r, Func<Request, Reply> job)
        {
            long uid;
            string sid = r["sesID"];
            if (sid == null || !sessions.TryGetValue(sid, out uid) || FindUser(uid) == null)
                return Reply.Fail(1, "Not logged on.");
            r.User = uid;
            return job(r);
        }

        // ---- accounts ----

        XDocument LoadXml(string file, string root)
        {
            string p = Path.Combine(data, file);
            return File.Exists(p) ? XDocument.Load(p) : new XDocument(new XElement(root));
        }

        void Save(XDocument doc, string file)
        {
            doc.Save(Path.Combine(data, file));
        }

        XElement FindUser(string name)
        {
            return users.Root.Elements("user").FirstOrDefault(u => string.Equals((string)u.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        XElement FindUser(long id)
        {
            return users.Root.Elements("user").FirstOrDefault(u => (long)u.Attribute("id") == id);
        }

        static string Hash(string salt, string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + password)));
        }

        static bool PasswordMatches(XElement u, string attr, string password)
        {
            return (string)u.Attribute(attr) == Hash((string)u.Attribute("salt"), password ?? "");
        }

        /// <summary>The FTP host's log-in on the accounts of a data folder as they are now: the account's camera
        /// folder when the password is its current one, else null (also while users.xml is being written).</summary>
        public static string CameraFolder(string dataFolder, string name, string password)
        {
            try
            {
                string file = Path.Combine(dataFolder, "users.xml");
                XElement u = File.Exists(file) ? XDocument.Load(file).Root.Elements("user")
                    .FirstOrDefault(x => string.Equals((string)x.Attribute("name"), name, StringComparison.OrdinalIgnoreCase)) : null;
                if (u == null || !PasswordMatches(u, "hash", password))
                    return null;
                return Directory.CreateDirectory(Path.Combine(dataFolder, "users", (string)u.Attribute("id"), "cameras")).FullName;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        Reply Logon(Request r)
        {
            XElement u = FindUser(r["username"] ?? r["user"] ?? "");
            if (u == null || !PasswordMatches(u, "hash", r["password"]))
                return Reply.Fail(2, "The username or password is incorrect.");
            if (!(bool)u.Attribute("activated"))
                return Reply.Fail(21, "The account is not activated.");
            string address = Address(r);
            if (!u.Elements("computer").Any(c => (string)c.Attribute("address") == address))
                return Reply.Fail(22, u.Elements("request").Any(q => (string)q.Attribute("address") == address)
                    ? "The authorization request for this computer has not been approved yet." : "No device authorization request found.");
            string sid = Guid.NewGuid().ToString("N");
            sessions[sid] = (long)u.Attribute("id");
            return Reply.Ok().Set("SESSIONID", sid).Set("CUSTOMERID", (long)u.Attribute("id")).Set("PARENTID", 0)
                .Set("USERTYPE", UserType).Set("EMAIL", (string)u.Attribute("email"))
                .Set("FIRSTNAME", (string)u.Attribute("first")).Set("LASTNAME", (string)u.Attribute("last"));
        }

        Reply LogOff(Request r)
        {
            sessions.Remove(r["sesID"]);
            return Reply.Ok();
        }

        Reply SignUp(Request r)
        {
            string name = (r["username"] ?? "").Trim(), email = (r["email"] ?? "").Trim(), password = r["password"] ?? "";
            if (name.Length == 0 || name.Any(c => !char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '.'))
                return Reply.Fail(4, "The username may hold letters, digits, '_', '-' and '.' only.");
            if (password.Length == 0 || email.IndexOf('@') <= 0)
                return Reply.Fail(4, "A password and a valid email address are needed.");
            if (FindUser(name) != null)
                return Reply.Fail(2, "The username is already taken.");
            if (users.Root.Elements("user").Any(u => string.Equals((string)u.Attribute("email"), email, StringComparison.OrdinalIgnoreCase)))
                return Reply.Fail(3, "The email address is already registered.");
            long id = users.Root.Elements("user").Select(u => (long)u.Attribute("id")).DefaultIfEmpty(0).Max() + 1;
            string salt = Guid.NewGuid().ToString("N"), code = Guid.NewGuid().ToString("N");
            users.Root.Add(new XElement("user", new XAttribute("id", id), new XAttribute("name", name),
                new XAttribute("email", email), new XAttribute("first", r["firstname"] ?? ""), new XAttribute("last", r["lastname"] ?? ""),
                new XAttribute("salt", salt), new XAttribute("hash", Hash(salt, password)),
                new XAttribute("activated", false), new XAttribute("code", code), new XElement("computer", new XAttribute("address", Address(r)))));
            Save(users, "users.xml");
            string link = "http://" + r.Ctx.Request.Url.Authority + "/API/Account/Activate.aspx?user="
                + Uri.EscapeDataString(name) + "&code=" + code;
            WriteMail("noreply@" + r.Ctx.Request.Url.Host, email, "Activate your account",
                "Welcome, " + name + "." + Environment.NewLine + "Open this link to activate your account:" + Environment.NewLine + link);
            return Reply.Ok();
        }

        void Activate(Request r)
        {
            XElement u = FindUser(r["user"] ?? "");
            if (u == null || (string)u.Attribute("code") != r["code"])
            {
                WriteText(r.Ctx, 400, "This activation link is not valid.");
                return;
            }
            u.SetAttributeValue("activated", true);
            Save(users, "users.xml");
            WriteText(r.Ctx, 200, "Your account is activated. You can sign in now.");
        }

        void AutoLogon(Request r)
        {
            long uid;
            string target = r["returnurl"] ?? "/";
            if (r["sesID"] == null || !sessions.TryGetValue(r["sesID"], out uid))
            {
                WriteText(r.Ctx, 403, "Not logged on.");
                return;
            }
            r.Ctx.Response.Redirect(target.StartsWith("/") ? "http://" + r.Ctx.Request.Url.Authority + target : target);
            r.Ctx.Response.Close();
        }

        static string Address(Request r)
        {
            return r.Ctx.Request.RemoteEndPoint.Address.ToString();
        }

        Reply RequestDevice(Request r)
        {
            XElement u = FindUser(r["username"] ?? "");
            if (u == null || string.IsNullOrEmpty(r["deviceid"]))
                return Reply.Fail(2, "Unknown user or device.");
            u.Add(new XElement("request", new XAttribute("device", r["deviceid"]), new XAttribute("address", Address(r))));
            Save(users, "users.xml");
            string link = "http://" + r.Ctx.Request.Url.Authority + "/API/Account/AuthorizeWebDevice.aspx?user="
                + Uri.EscapeDataString((string)u.Attribute("name")) + "&deviceid=" + Uri.EscapeDataString(r["deviceid"]);
            WriteMail("noreply@" + r.Ctx.Request.Url.Host, (string)u.Attribute("email"), "Authorize a computer",
                "The computer at " + Address(r) + " asks to sign in to your account." + Environment.NewLine
                + "Open this link to authorize it:" + Environment.NewLine + link);
            return Reply.Ok();
        }

        void AuthorizeDevice(Request r)
        {
            XElement u = FindUser(r["user"] ?? "");
            XElement q = u == null ? null : u.Elements("request").FirstOrDefault(e => (string)e.Attribute("device") == r["deviceid"]);
            if (q == null)
            {
                WriteText(r.Ctx, 400, "This authorization link is not valid.");
                return;
            }
            string address = (string)q.Attribute("address");
            u.Elements("request").Where(e => (string)e.Attribute("address") == address).Remove();
            u.Add(new XElement("computer", new XAttribute("address", address)));
            Save(users, "users.xml");
            WriteText(r.Ctx, 200, "The computer at " + address + " is authorized. You can sign in from it now.");
        }

        Reply UpdatePassword(Request r)
        {
            XElement u = FindUser(r.User);
            string type = r["type"] ?? "", newPassword = r["newpassword"] ?? "", oldPassword = r["oldpassword"] ?? "";
            string attr = type == "SelneTorPassword" ? "hash" : type == "LogonPassword" ? "logonHash" : type == "TeamPassword" ? "teamHash" : null;
            if (attr == null || newPassword.Length == 0)
                return Reply.Fail(4, "Unknown password type or empty password.");
            // The account password needs the current one; a secure password only when one is set and given.
            bool check = attr == "hash" || (u.Attribute(attr) != null && oldPassword.Length > 0);
            if (check && !PasswordMatches(u, attr, oldPassword))
                return Reply.Fail(2, "The current password is incorrect.");
            u.SetAttributeValue(attr, Hash((string)u.Attribute("salt"), newPassword));
            Save(users, "users.xml");
            return Reply.Ok();
        }

        Reply StoreComments(Request r)
        {
            FindUser(r.User).SetAttributeValue("storeComments", r["version"] ?? "");
            Save(users, "users.xml");
            return Reply.Ok();
        }

        void WriteMail(string from, string to, string subject, string body)
        {
            string dir = Path.Combine(data, "outbox");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fffffff") + ".eml");
            File.WriteAllText(file, "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\nDate: "
                + DateTime.UtcNow.ToString("r") + "\r\n\r\n" + body, Encoding.UTF8);
        }

        Reply SendEmail(Request r)
        {
            string to = (r["to"] ?? "").Trim();
            if (to.IndexOf('@') <= 0)
                return Reply.Fail(4, "The recipient address is not valid.");
            WriteMail((string)FindUser(r.User).Attribute("email"), to, r["subject"] ?? "", r["body"] ?? "");
            return Reply.Ok();
        }

        Reply EncryptKeys(Request r)
        {
            string file = Path.Combine(UserDir(r.User), "keys.xml");
            if (!File.Exists(file))
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048))
                    File.WriteAllText(file, rsa.ToXmlString(true));
            }
            string privateKey = File.ReadAllText(file), publicKey;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                publicKey = rsa.ToXmlString(false);
            }
            // The key names are spelled as the client reads them.
            return Reply.Ok().Set("PRIVATEKEY", Convert.ToBase64String(Encoding.UTF8.GetBytes(privateKey)))
                .Set("PUUBLICKEY", Convert.ToBase64String(Encoding.UTF8.GetBytes(publicKey)));
        }

        Reply Balance(Request r)
        {
            return Reply.Ok().Set("CASHBALANCE", "0.00").Set("FILESPACEUSED", UsedBytes(UserDir(r.User))).Set("MAXSPACE", FreeSpaceBytes);
        }

        Reply CameraBalance(Request r)
        {
            XElement u = FindUser(r.User);
            string cameras = Root(r.User, "cameras");
            int used = r["cameraType"] == "Camera" ? Directory.GetDirectories(cameras).Length : 0;
            return Reply.Ok().Set("NAME", (string)u.Attribute("name"))
                .Set("EMAIL", (string)u.Attribute("email")).Set("USERTYPE", UserType).Set("USERTYPEWITHTRIAL", "0")
                .Set("EXPIRATIONDATE", NeverExpires).Set("PASTDUE", "false").Set("LICENCESUM", FreeCameraLicences)
                .Set("LICENCEUSED", used).Set("RESOLUTION", FreeResolution).Set("RETENTION", FreeRetentionDays)
                .Set("CASHBALANCE", "0.00");
        }

        static long UsedBytes(string dir)
        {
            return Directory.Exists(dir) ? new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
        }

        void PreConfig(Request r)
        {
            long uid;
            string file = r["sesID"] != null && sessions.TryGetValue(r["sesID"], out uid) ? Path.Combine(UserDir(uid), "preconfig.xml") : null;
            if (file == null || !File.Exists(file))
            {
                WriteText(r.Ctx, 404, "No pre-configured cameras.");
                return;
            }
            WriteText(r.Ctx, 200, File.ReadAllText(file));
        }

        void Thumbnail(Request r)
        {
            long uid;
            string canon = Canon(r["objPath"]);
            if (r["sesID"] == null || !sessions.TryGetValue(r["sesID"], out uid) || canon == null || canon == "\\"
                || !Directory.Exists(Disk(uid, "cameras", canon)))
            {
                WriteText(r.Ctx, 404, "No such camera.");
                return;
            }
            FileInfo newest = new DirectoryInfo(Disk(uid, "cameras", canon)).GetFiles("*", SearchOption.AllDirectories)
                .Where(f => new[] { ".jpg", ".png", ".mp4" }.Contains(f.Extension.ToLowerInvariant()))
                .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
            using (Bitmap thumb = new Bitmap(Math.Max(1, ParseInt(r["width"], 144)), Math.Max(1, ParseInt(r["height"], 108))))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(thumb))
                {
                    g.Clear(Color.Gray);
                    using (Image picture = newest != null ? Picture(newest.FullName) : null)
                    {
                        if (picture != null)
                            g.DrawImage(picture, 0, 0, thumb.Width, thumb.Height);
                    }
                }
                thumb.Save(ms, ImageFormat.Jpeg);
                r.Ctx.Response.ContentType = "image/jpeg";
                r.Ctx.Response.ContentLength64 = ms.Length;
                ms.WriteTo(r.Ctx.Response.OutputStream);
                r.Ctx.Response.Close();
            }
        }

        /// <summary>A picture file, or the first frame of a recording; null when it cannot be read.</summary>
        static Image Picture(string file)
        {
            try
            {
                if (!file.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase))
                    return Image.FromFile(file);
                using (AForge.Video.FFMPEG.VideoFileReader reader = new AForge.Video.FFMPEG.VideoFileReader())
                {
                    reader.Open(file, false, 0, 0, false);
                    return reader.ReadVideoFrame();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // ---- settings ----

        void LoadSettings()
        {
            string file = Path.Combine(data, "settings.txt");
            if (!File.Exists(file))
            {
                File.WriteAllText(file, string.Join(Environment.NewLine, new[] {
                    "# Service settings handed to the program (key=value).",
                    "FtpHosting=127.0.0.1", "Port=21", "StreamingApi=http://127.0.0.1/stream", "ThumbnailApi=http://127.0.0.1/thumbnail",
                    "AutoDetectCamera=true", "TurnServer=127.0.0.1", "FreeUserP2PLiveDuration=300", "PaidUserP2PLiveDuration=600",
                    "FreeUserLiveDuration=60", "PaidUserLiveDuration=300", "UserLicenseBound=true", "DefaultCategoryID=197" }) + Environment.NewLine);
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (!line.StartsWith("#") && eq > 0)
                    settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        string Setting(string key)
        {
            string v;
            return settings.TryGetValue(key, out v) ? v : "";
        }

        Reply Settings(Request r)
        {
            return Reply.Ok().Set("FTPHOSTING", Setting("FtpHosting")).Set("PORT", Setting("Port"))
                .Set("STEAMINGAPI", Setting("StreamingApi")).Set("THUMBNAILAPI", Setting("ThumbnailApi"))
                .Set("AUTODETECTCAMERA", Setting("AutoDetectCamera")).Set("TURNSERVERIPADDRESS", Setting("TurnServer"))
                .Set("FREEUSERP2PLIVEDURATION", Setting("FreeUserP2PLiveDuration")).Set("PAIDUSERP2PLIVEDURATION", Setting("PaidUserP2PLiveDuration"))
                .Set("FREEUSERLIVEDURATION", Setting("FreeUserLiveDuration")).Set("PAIDUSERLIVEDURATION", Setting("PaidUserLiveDuration"))
                .Set("USERLICENSEBOUND", Setting("UserLicenseBound"));
        }

        // ---- folders and files ----

        string UserDir(long uid)
        {
            string dir = Path.Combine(Path.Combine(data, "users"), uid.ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        string Root(long uid, string root)
        {
            string dir = Path.Combine(UserDir(uid), root);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>"\A\B" ("\" the root) from any spelling, or null when a name is not allowed.</summary>
        static string Canon(string path)
        {
            if (path == null)
                return null;
            string[] parts = path.Replace('/', '\\').Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string p in parts)
            {
                if (p.Trim().Length == 0 || p == "." || p == ".." || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || p.IndexOfAny(new[] { ':', '*', '?', '"', '<', '>', '|', '\t', '\n', '\r' }) >= 0)
                    return null;
            }
            return "\\" + string.Join("\\", parts);
        }

        string Disk(long uid, string root, string canon)
        {
            string dir = Root(uid, root);
            foreach (string p in canon.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                dir = Path.Combine(dir, p);
            return dir;
        }

        static string Key(long uid, string root, string canon)
        {
            return uid + "|" + root + "|" + canon;
        }

        void LoadObjects()
        {
            string file = Path.Combine(data, "objects.txt");
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('\t');
                if (f.Length >= 6)
                {
                    ids[f[1] + "|" + f[2] + "|" + f[3]] = long.Parse(f[0]);
                    folderInfo[f[1] + "|" + f[2] + "|" + f[3]] = new[] { f[4], f[5] };
                }
            }
        }

        void SaveObjects()
        {
            File.WriteAllLines(Path.Combine(data, "objects.txt"), ids.Select(kv =>
            {
                string[] k = kv.Key.Split(new[] { '|' }, 3);
                string[] info;
                folderInfo.TryGetValue(kv.Key, out info);
                return kv.Value + "\t" + k[0] + "\t" + k[1] + "\t" + k[2] + "\t" + (info != null ? info[0] : "") + "\t" + (info != null ? info[1] : "");
            }).ToArray());
        }

        long IdOf(long uid, string root, string canon)
        {
            long id;
            string key = Key(uid, root, canon);
            if (!ids.TryGetValue(key, out id))
            {
                id = ids.Values.DefaultIfEmpty(0).Max() + 1;
                ids[key] = id;
                SaveObjects();
            }
            return id;
        }

        /// <summary>Moves (to non-null) or drops the ids and folder texts of canon and all below it.</summary>
        void MoveIds(long uid, string root, string canon, string to)
        {
            string prefix = Key(uid, root, canon);
            foreach (string key in ids.Keys.Where(k => k == prefix || k.StartsWith(prefix + "\\")).ToList())
            {
                long id = ids[key];
                string[] info;
                folderInfo.TryGetValue(key, out info);
                ids.Remove(key);
                folderInfo.Remove(key);
                if (to != null)
                {
                    string moved = Key(uid, root, to) + key.Substring(prefix.Length);
                    ids[moved] = id;
                    if (info != null)
                        folderInfo[moved] = info;
                }
            }
            SaveObjects();
        }

        static string Utc(DateTime t)
        {
            return t.ToUniversalTime().ToString(TimeFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        Reply FolderList(Request r, string root)
        {
            string parent = Canon(r["parentpath"]);
            if (parent == null || !Directory.Exists(Disk(r.User, root, parent)))
                return Reply.Fail(3, "The parent folder does not exist.");
            int levels = Math.Max(0, ParseInt(r["recursive"], 0));
            int max = ParseInt(r["fetchNumber"], int.MaxValue);
            List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
            DateTime newest = DateTime.MinValue;
            AddChildren(r.User, root, parent, levels, max, records, ref newest);
            DateTime since;
            if (r["lastModifyTimeInUTC"] != null && DateTime.TryParseExact(r["lastModifyTimeInUTC"], "MM/dd/yyyy HH:mm:ss",
                System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out since)
                && newest <= since)
                return Reply.Fail(5, "Folder not modified.");
            Reply reply = Reply.Ok();
            reply.AddRecords(records);
            return reply;
        }

        static int ParseInt(string s, int dflt)
        {
            int v;
            return int.TryParse(s, out v) ? v : dflt;
        }

        void AddChildren(long uid, string root, string parent, int levels, int max, List<Dictionary<string, object>> records, ref DateTime newest)
        {
            DirectoryInfo dir = new DirectoryInfo(Disk(uid, root, parent));
            foreach (FileSystemInfo fi in dir.GetFileSystemInfos().OrderBy(f => f.Name, StringComparer.Ordinal))
            {
                if (records.Count >= max)
                    return;
                string canon = (parent == "\\" ? "" : parent) + "\\" + fi.Name;
                DirectoryInfo sub = fi as DirectoryInfo;
                XElement share = sub != null ? FindShareByFolder(uid, root, canon) : null;
                long size = sub == null ? ((FileInfo)fi).Length : root == "cameras" ? UsedBytes(sub.FullName) : -1;
                newest = fi.LastWriteTimeUtc > newest ? fi.LastWriteTimeUtc : newest;
                records.Add(new Dictionary<string, object> {
                    { "OBJNAME", fi.Name }, { "OBJID", IdOf(uid, root, canon) }, { "OBJPATH", canon },
                    { "OBJTYPE", sub != null ? 1 : 0 }, { "OBJSIZE", size },
                    { "SUBFILESCOUNT", sub != null ? sub.GetFiles().Length : 0 }, { "SUBFOLDERSCOUNT", sub != null ? sub.GetDirectories().Length : 0 },
                    { "MODIFYTIME", Utc(fi.LastWriteTimeUtc) }, { "SHAREID", share != null ? (long)share.Attribute("id") : 0 },
                    { "PERMISSIONID", share != null ? (string)share.Attribute("permissionID") : "0" },
                    { "MD5CODE", sub == null ? Md5(fi.FullName) : "" }, { "CREATEID", uid }, { "CREATETIME", Utc(fi.CreationTimeUtc) } });
                if (sub != null && levels > 0)
                    AddChildren(uid, root, canon, levels - 1, max, records, ref newest);
            }
        }

        static string Md5(string file)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLowerInvariant();
        }

        Reply NewEditFolder(Request r)
        {
            string folder = Canon(r["folderPath"]);
            string newName = r["newFolderName"];
            if (folder == null || folder == "\\")
                return Reply.Fail(folder == null ? 4 : 7, folder == null ? "The folder name is not allowed." : "The root folder cannot be changed.");
            string target = folder;
            if (newName != null)
            {
                if (!Directory.Exists(Disk(r.User, "files", folder)))
                    return Reply.Fail(9, "The folder to edit does not exist.");
                target = Canon(folder.Substring(0, folder.LastIndexOf('\\')) + "\\" + newName);
                if (target == null || newName.IndexOf('\\') >= 0 || newName.IndexOf('/') >= 0)
                    return Reply.Fail(4, "The folder name is not allowed.");
                if (target != folder)
                {
                    if (Directory.Exists(Disk(r.User, "files", target)) || File.Exists(Disk(r.User, "files", target)))
                        return Reply.Fail(11, "A folder of that name already exists.");
                    Directory.Move(Disk(r.User, "files", folder), Disk(r.User, "files", target));
                    MoveIds(r.User, "files", folder, target);
                    MoveShares(r.User, "files", folder, target);
                }
            }
            else
            {
                string parent = folder.Substring(0, folder.LastIndexOf('\\'));
                if (!Directory.Exists(Disk(r.User, "files", parent == "" ? "\\" : parent)))
                    return Reply.Fail(2, "The parent folder does not exist.");
                string disk = Disk(r.User, "files", folder);
                if (Directory.Exists(disk) || File.Exists(disk))
                    return Reply.Fail(11, "A folder of that name already exists.");
                Directory.CreateDirectory(disk);
            }
            string key = Key(r.User, "files", target);
            IdOf(r.User, "files", target);
            string[] info;
            if (!folderInfo.TryGetValue(key, out info))
                folderInfo[key] = info = new[] { "", "" };
            if (r["folderDescr"] != null)
                info[0] = r["folderDescr"].Replace('\t', ' ').Replace('\n', ' ');
            if (r["folderCaption"] != null)
                info[1] = r["folderCaption"].Replace('\t', ' ').Replace('\n', ' ');
            SaveObjects();
            return Reply.Ok();
        }

        Reply DeleteFolder(Request r)
        {
            string root = r.Flag("camera") ? "cameras" : "files";
            string canon = Canon(r["path"]);
            if (canon == null || canon == "\\")
                return Reply.Fail(7, "This folder cannot be deleted.");
            string disk = Disk(r.User, root, canon);
            if (Directory.Exists(disk))
                Directory.Delete(disk, true);
            else if (File.Exists(disk))
                File.Delete(disk);
            else
                return Reply.Fail(3, "The folder does not exist.");
            MoveIds(r.User, root, canon, null);
            MoveShares(r.User, root, canon, null);
            return Reply.Ok();
        }

        /// <summary>The camera folder a camera id or name names ("" when none).</summary>
        string CameraPath(long uid, string idOrName)
        {
            long id;
            if (long.TryParse(idOrName, out id))
            {
                string prefix = uid + "|cameras|";
                string key = ids.Where(kv => kv.Value == id && kv.Key.StartsWith(prefix)).Select(kv => kv.Key).FirstOrDefault();
                if (key != null)
                    return key.Substring(prefix.Length);
            }
            return Canon(idOrName) ?? "";
        }

        Reply Upload(Request r)
        {
            lock (sync)
            {
                Reply fail = WithSession(r, q => null);
                if (fail != null)
                {
                    r.Ctx.Request.InputStream.CopyTo(Stream.Null);
                    return fail;
                }
            }
            string folder = Canon(r["path"]), name = r["filename"];
            if (folder == null || string.IsNullOrEmpty(name) || Canon(name) == null || name.IndexOfAny(new[] { '\\', '/' }) >= 0)
            {
                r.Ctx.Request.InputStream.CopyTo(Stream.Null);
                return Reply.Fail(4, "The path or file name is not allowed.");
            }
            string dir = Path.Combine(data, "dropbox");
            foreach (string p in folder.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                dir = Path.Combine(dir, p);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            for (int n = 1; File.Exists(file) && !r.Flag("overwrite"); n++)
                file = Path.Combine(dir, Path.GetFileNameWithoutExtension(name) + " (" + n + ")" + Path.GetExtension(name));
            // The body goes to a part file first: only a whole body becomes the file.
            string part = file + "." + Guid.NewGuid().ToString("N") + ".part";
            long length = 0;
            try
            {
                using (FileStream fs = File.Create(part))
                {
                    r.Ctx.Request.InputStream.CopyTo(fs);
                    length = fs.Length;
                }
            }
            catch (Exception)
            {
                length = -1;
            }
            if (length != r.Ctx.Request.ContentLength64)
            {
                File.Delete(part);
                return Reply.Fail(6, "The upload was not complete.");
            }
            if (r.Flag("compressed"))
            {
                using (GZipStream input = new GZipStream(File.OpenRead(part), CompressionMode.Decompress))
                using (FileStream fs = File.Create(file))
                    input.CopyTo(fs);
                File.Delete(part);
            }
            else
            {
                File.Delete(file);
                File.Move(part, file);
            }
            return Reply.Ok();
        }

        // ---- shares ----

        XElement FindShare(long uid, string id)
        {
            return shares.Root.Elements("share").FirstOrDefault(s => (string)s.Attribute("id") == id && (long)s.Attribute("owner") == uid);
        }

        XElement FindShareByFolder(long uid, string root, string canon)
        {
            return shares.Root.Elements("share").FirstOrDefault(s => (long)s.Attribute("owner") == uid
                && (string)s.Attribute("root") == root && (string)s.Attribute("path") == canon);
        }

        void MoveShares(long uid, string root, string canon, string to)
        {
            foreach (XElement s in shares.Root.Elements("share").Where(s => (long)s.Attribute("owner") == uid && (string)s.Attribute("root") == root).ToList())
            {
                string p = (string)s.Attribute("path");
                if (p != canon && !p.StartsWith(canon + "\\"))
                    continue;
                if (to == null)
                    s.Remove();
                else
                    s.SetAttributeValue("path", to + p.Substring(canon.Length));
            }
            Save(shares, "shares.xml");
        }

        static readonly string[] ShareFields = { "folderID", "shareName", "shareDescr", "catID", "subCatID", "searchable", "permissionID",
            "Enablecomment", "isShareToAllMembers", "users", "pricePerFile", "SendChgNotification", "sharepassword" };

        XElement NewShare(long uid, string root, string canon)
        {
            long id = shares.Root.Elements("share").Select(s => (long)s.Attribute("id")).DefaultIfEmpty(0).Max() + 1;
            string name = canon.Substring(canon.LastIndexOf('\\') + 1);
            XElement share = new XElement("share", new XAttribute("id", id), new XAttribute("owner", uid),
                new XAttribute("root", root), new XAttribute("path", canon), new XAttribute("folderID", IdOf(uid, root, canon)),
                new XAttribute("shareName", name), new XAttribute("shareDescr", name), new XAttribute("catID", Setting("DefaultCategoryID")),
                new XAttribute("subCatID", "-1"), new XAttribute("searchable", "N"), new XAttribute("permissionID", "4"),
                new XAttribute("Enablecomment", "0"), new XAttribute("isShareToAllMembers", "Y"), new XAttribute("users", ""),
                new XAttribute("pricePerFile", "0"), new XAttribute("SendChgNotification", "false"), new XAttribute("sharepassword", ""));
            shares.Root.Add(share);
            return share;
        }

        string PublicUrl(XElement s)
        {
            return BaseUrl + "/camera/live/parentID" + (string)s.Attribute("folderID") + "/shareID" + (string)s.Attribute("id")
                + "/modelive/name" + (string)s.Attribute("shareName");
        }

        Reply Publish(Request r, string root, string path)
        {
            string canon = Canon(path);
            if (canon == null || canon == "\\" || !(Directory.Exists(Disk(r.User, root, canon)) || File.Exists(Disk(r.User, root, canon))))
                return Reply.Fail(3, "The folder or file to publish does not exist.");
            XElement share = FindShareByFolder(r.User, root, canon) ?? NewShare(r.User, root, canon);
            Save(shares, "shares.xml");
            return Reply.Ok().Set("SHAREID", (string)share.Attribute("id")).Set("PUBLISHURL", PublicUrl(share));
        }

        Reply EditShare(Request r)
        {
            string canon = Canon(r["folderPath"]);
            if (canon == null || canon == "\\" || !Directory.Exists(Disk(r.User, "cameras", canon)))
                return Reply.Fail(3, "The camera folder does not exist.");
            XElement share;
            if (r["shareID"] == null || r["shareID"] == "0")
                share = FindShareByFolder(r.User, "cameras", canon) ?? NewShare(r.User, "cameras", canon);
            else if ((share = FindShare(r.User, r["shareID"])) == null)
                return Reply.Fail(3, "The share does not exist.");
            share.SetAttributeValue("path", canon);
            foreach (string f in ShareFields)
            {
                if (r[f] != null && (f != "folderID" || r[f] != "0"))
                    share.SetAttributeValue(f, r[f]);
            }
            Save(shares, "shares.xml");
            return Reply.Ok().Set("SHAREID", (string)share.Attribute("id"));
        }

        Reply ShareList(Request r)
        {
            string under = Canon(r["path"]) ?? "\\";
            List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
            foreach (XElement s in shares.Root.Elements("share").Where(s => (long)s.Attribute("owner") == r.User))
            {
                string p = (string)s.Attribute("path");
                if (under != "\\" && p != under && !p.StartsWith(under + "\\"))
                    continue;
                records.Add(new Dictionary<string, object> {
                    { "SHAREID", (string)s.Attribute("id") }, { "OBJID", (string)s.Attribute("folderID") }, { "OBJPATH", p + "\\" },
                    { "SHARENAME", (string)s.Attribute("shareName") }, { "SHAREDESCR", (string)s.Attribute("shareDescr") },
                    { "PERMISSIONID", (string)s.Attribute("permissionID") } });
            }
            Reply reply = Reply.Ok();
            reply.AddRecords(records);
            return reply;
        }

        Reply ShareDetails(Request r)
        {
            XElement s = FindShare(r.User, r["shareID"]);
            if (s == null)
                return Reply.Fail(3, "The share does not exist.");
            return Reply.Ok().Set("CATID", (string)s.Attribute("catID")).Set("SUBCATID", (string)s.Attribute("subCatID"))
                .Set("FOLDERID", (string)s.Attribute("folderID")).Set("FOLDERPATH", (string)s.Attribute("path"))
                .Set("SHARENAME", (string)s.Attribute("shareName")).Set("SHAREPASSWORD", (string)s.Attribute("sharepassword"))
                .Set("SEARCHABLE", (string)s.Attribute("searchable")).Set("ENABLECOMMENT", (string)s.Attribute("Enablecomment"))
                .Set("ISSHARETOALLMEMBERS", (string)s.Attribute("isShareToAllMembers")).Set("USERS", (string)s.Attribute("users"))
                .Set("PERMISSIONID", (string)s.Attribute("permissionID")).Set("PRICEPERFILE", (string)s.Attribute("pricePerFile"))
                .Set("SENDCHGNOTIFICATION", (string)s.Attribute("SendChgNotification"));
        }

        Reply DeleteShare(Request r)
        {
            XElement s = FindShare(r.User, r["shareID"]);
            if (s == null)
                return Reply.Fail(3, "The share does not exist.");
            s.Remove();
            Save(shares, "shares.xml");
            return Reply.Ok();
        }
    }
}
