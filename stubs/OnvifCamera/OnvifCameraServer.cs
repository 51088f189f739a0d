// Stand-in for an ONVIF camera on the LAN: a SOAP 1.2 responder on 127.0.0.1 that answers GetCapabilities,
// GetProfiles and GetStreamUri from the profiles it is given. Every request must carry a WS-Security
// UsernameToken whose PasswordDigest, Base64(SHA1(nonce + created + password)), matches the camera's user and
// password; otherwise it replies HTTP 400 with an env:Sender / ter:NotAuthorized fault, as an ONVIF device does.
// It also takes the PTZ commands of the program's PTZ model "Generic CGI" (XML\PTZ2.xml): GET /ptz.cgi?move=...|zoom=...
// &channel=N with the camera's login (HTTP Basic, 401 without it), and prints what it was asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace OnvifCamera
{
    /// <summary>One media profile the camera offers.</summary>
    public class CameraProfile
    {
        public string Token;
        public int Width, Height, Framerate, Bitrate;
        public string StreamUri;

        /// <summary>Reads lines "token width height framerate bitrate stream-uri"; '#' starts a comment.</summary>
        public static List<CameraProfile> Parse(IEnumerable<string> lines)
        {
            var list = new List<CameraProfile>();
            foreach (var raw in lines)
            {
                var line = raw.Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;
                var f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length != 6)
                    throw new FormatException("profile line needs 6 fields: " + raw);
                list.Add(new CameraProfile { Token = f[0], Width = int.Parse(f[1]), Height = int.Parse(f[2]), Framerate = int.Parse(f[3]), Bitrate = int.Parse(f[4]), StreamUri = f[5] });
            }
            return list;
        }
    }

    /// <summary>The camera's device and media services on http://127.0.0.1:port/onvif/.</summary>
    public class OnvifCameraServer : IDisposable
    {
        const string NsEnv = "http://www.w3.org/2003/05/soap-envelope";
        const string NsWsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        const string NsWsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        const string NsTds = "http://www.onvif.org/ver10/device/wsdl";
        const string NsTrt = "http://www.onvif.org/ver10/media/wsdl";
        const string NsTt = "http://www.onvif.org/ver10/schema";
        const string NsTer = "http://www.onvif.org/ver10/error";

        readonly HttpListener listener = new HttpListener();
        readonly string username, password;
        readonly List<CameraProfile> profiles;

        public int Port { get; }
        public string DeviceServiceUrl { get { return "http://127.0.0.1:" + Port + "/onvif/device_service"; } }

        /// <summary>Port 0 takes a free port.</summary>
        public OnvifCameraServer(int port, string username, string password, List<CameraProfile> profiles)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            this.username = username;
            this.password = password;
            this.profiles = profiles;
        }

        public void Start()
        {
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Listen()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            if (ctx.Request.Url.AbsolutePath == "/ptz.cgi")
            {
                Ptz(ctx);
                return;
            }
            int status;
            string reply;
            try
            {
                string request;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    request = reader.ReadToEnd();
                reply = Answer(request, ctx.Request.Url.GetLeftPart(UriPartial.Authority), out status);
            }
            catch (Exception ex)
            {
                status = 500;
                reply = Fault("env:Receiver", ex.Message);
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/soap+xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        void Ptz(HttpListenerContext ctx)
        {
            bool authorized = ctx.Request.Headers["Authorization"] == "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            if (authorized)
                Console.WriteLine("PTZ " + ctx.Request.Url.Query.TrimStart('?') + " (" + username + ")");
            else
                ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
            ctx.Response.StatusCode = authorized ? 200 : 401;
            ctx.Response.Close();
        }

        string Answer(string request, string root, out int status)
        {
            var doc = new XmlDocument();
            try { doc.LoadXml(request); }
            catch (XmlException ex)
            {
                status = 400;
                return Fault("env:Sender", ex.Message, "ter:WellFormed");
            }
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("env", NsEnv);
            ns.AddNamespace("wsse", NsWsse);
            ns.AddNamespace("wsu", NsWsu);
            ns.AddNamespace("tds", NsTds);
            ns.AddNamespace("trt", NsTrt);
            ns.AddNamespace("tt", NsTt);

            var op = doc.SelectSingleNode("/env:Envelope/env:Body/*", ns);
            if (op == null)
            {
                status = 400;
                return Fault("env:Sender", "No SOAP 1.2 body", "ter:InvalidArgs");
            }
            if (!Authorized(doc, ns))
            {
                status = 400;
                return Fault("env:Sender", "Sender not Authorized", "ter:NotAuthorized");
            }
            status = 200;
            if (op.NamespaceURI == NsTds && op.LocalName == "GetCapabilities")
            {
                var category = op.SelectSingleNode("tds:Category", ns);
                return Capabilities(category == null ? "All" : category.InnerText.Trim(), root, out status);
            }
            if (op.NamespaceURI == NsTrt && op.LocalName == "GetProfiles")
                return Envelope("<trt:GetProfilesResponse>" + string.Concat(profiles.Select(ProfileXml)) + "</trt:GetProfilesResponse>");
            if (op.NamespaceURI == NsTrt && op.LocalName == "GetStreamUri")
            {
                var token = op.SelectSingleNode("trt:ProfileToken", ns);
                var profile = token == null ? null : profiles.FirstOrDefault(p => p.Token == token.InnerText.Trim());
                if (profile == null)
                {
                    status = 400;
                    return Fault("env:Sender", "The requested profile token does not exist", "ter:InvalidArgVal", "ter:NoProfile");
                }
                // Any StreamSetup in the request is ignored, and the profile's one URI comes back
                // with fixed validity values, whereas an ONVIF device answers with a URI for the
                // requested stream type and transport protocol.
                return Envelope("<trt:GetStreamUriResponse><trt:MediaUri><tt:Uri>" + SecurityElement.Escape(profile.StreamUri)
                    + "</tt:Uri><tt:InvalidAfterConnect>false</tt:InvalidAfterConnect><tt:InvalidAfterReboot>false</tt:InvalidAfterReboot>"
                    + "<tt:Timeout>PT0S</tt:Timeout></trt:MediaUri></trt:GetStreamUriResponse>");
            }
            status = 500;
            return Fault("env:Receiver", "Action not supported: " + op.LocalName, "ter:ActionNotSupported");
        }

        /// <summary>
        /// Checks the WS-Security UsernameToken: the user name, and the password digest computed
        /// here from the sent nonce, the sent created time and the camera's own password.
        /// </summary>
        bool Authorized(XmlDocument doc, XmlNamespaceManager ns)
        {
            var token = doc.SelectSingleNode("/env:Envelope/env:Header/wsse:Security/wsse:UsernameToken", ns);
            if (token == null)
                return false;
            var user = token.SelectSingleNode("wsse:Username", ns);
            var pass = token.SelectSingleNode("wsse:Password", ns) as XmlElement;
            var nonce = token.SelectSingleNode("wsse:Nonce", ns);
            var created = token.SelectSingleNode("wsu:Created", ns);
            if (user == null || pass == null || nonce == null || created == null || user.InnerText != username)
                return false;
            if (!pass.GetAttribute("Type").EndsWith("#PasswordDigest"))
                return false;
            byte[] nonceBytes;
            try { nonceBytes = Convert.FromBase64String(nonce.InnerText.Trim()); }
            catch (FormatException) { return false; }
            var createdBytes = Encoding.UTF8.GetBytes(created.InnerText.Trim());
            var passwordBytes = Encoding.UTF8.GetBytes(password);
            var all = nonceBytes.Concat(createdBytes).Concat(passwordBytes).ToArray();
            string expected;
            using (var sha1 = SHA1.Create())
                expected = Convert.ToBase64String(sha1.ComputeHash(all));
            return expected == pass.InnerText.Trim();
        }

        string Capabilities(string category, string root, out int status)
        {
            bool all = category == "All";
            if (!all && category != "Device" && category != "Media")
            {
                status = 500;
                return Fault("env:Receiver", "The device has no " + category + " service", "ter:ActionNotSupported", "ter:NoSuchService");
            }
            status = 200;
            var sb = new StringBuilder("<tds:GetCapabilitiesResponse><tds:Capabilities>");
            if (all || category == "Device")
                sb.Append("<tt:Device><tt:XAddr>" + root + "/onvif/device_service</tt:XAddr></tt:Device>");
            if (all || category == "Media")
                sb.Append("<tt:Media><tt:XAddr>" + root + "/onvif/media_service</tt:XAddr><tt:StreamingCapabilities>"
                    + "<tt:RTPMulticast>false</tt:RTPMulticast><tt:RTP_TCP>true</tt:RTP_TCP><tt:RTP_RTSP_TCP>true</tt:RTP_RTSP_TCP>"
                    + "</tt:StreamingCapabilities></tt:Media>");
            sb.Append("</tds:Capabilities></tds:GetCapabilitiesResponse>");
            return Envelope(sb.ToString());
        }

        static string ProfileXml(CameraProfile p)
        {
            string t = SecurityElement.Escape(p.Token);
            // Every profile reports H264, quality 5, a use count of 1 and an encoding interval of
            // 1 whatever it is given, and its name is its token; an ONVIF device reports its
            // encoder's actual configuration.
            return "<trt:Profiles token=\"" + t + "\" fixed=\"true\"><tt:Name>" + t + "</tt:Name>"
                + "<tt:VideoEncoderConfiguration token=\"enc_" + t + "\"><tt:Name>enc_" + t + "</tt:Name><tt:UseCount>1</tt:UseCount>"
                + "<tt:Encoding>H264</tt:Encoding><tt:Resolution><tt:Width>" + p.Width + "</tt:Width><tt:Height>" + p.Height
                + "</tt:Height></tt:Resolution><tt:Quality>5</tt:Quality><tt:RateControl><tt:FrameRateLimit>" + p.Framerate
                + "</tt:FrameRateLimit><tt:EncodingInterval>1</tt:EncodingInterval><tt:BitrateLimit>" + p.Bitrate
                + "</tt:BitrateLimit></tt:RateControl></tt:VideoEncoderConfiguration></trt:Profiles>";
        }

        static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><env:Envelope xmlns:env=\"" + NsEnv + "\" xmlns:tds=\"" + NsTds
                + "\" xmlns:trt=\"" + NsTrt + "\" xmlns:tt=\"" + NsTt + "\" xmlns:ter=\"" + NsTer + "\"><env:Body>" + body + "</env:Body></env:Envelope>";
        }

        /// <summary>A SOAP 1.2 fault with its code, nested subcodes and reason.</summary>
        static string Fault(string code, string reason, params string[] subcodes)
        {
            string sub = "";
            for (int i = subcodes.Length - 1; i >= 0; i--)
                sub = "<env:Subcode><env:Value>" + subcodes[i] + "</env:Value>" + sub + "</env:Subcode>";
            return Envelope("<env:Fault><env:Code><env:Value>" + code + "</env:Value>" + sub + "</env:Code><env:Reason><env:Text xml:lang=\"en\">"
                + SecurityElement.Escape(reason) + "</env:Text></env:Reason></env:Fault>");
        }
    }
}
