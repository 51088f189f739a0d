// Stand-in for the RTSP side of the ONVIF camera: on 127.0.0.1:<port> it answers OPTIONS, and DESCRIBE for the
// stream addresses of its profiles (an SDP of the profile's H.264 video) once the request carries the camera's
// user and password (Basic); a wrong or missing login gets 401, an unknown address 404. There is no media: the
// program's FFMPEGStream stand-in only asks DESCRIBE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OnvifCamera
{
    public class RtspServer : IDisposable
    {
        readonly TcpListener listener;
        readonly string username, password;
        readonly List<CameraProfile> profiles;

        public int Port { get; }

        public RtspServer(int port, string username, string password, List<CameraProfile> profiles)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.username = username;
            this.password = password;
            this.profiles = profiles;
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        void Listen()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        // No request body is read: the line after the blank line is taken as the
                        // next request line, whatever Content-Length says, whereas RTSP requests
                        // may carry a body of that length.
                        for (string h = reader.ReadLine(); !string.IsNullOrEmpty(h); h = reader.ReadLine())
                        {
                            int colon = h.IndexOf(':');
                            if (colon > 0)
                                headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                        }
                        byte[] reply = Encoding.ASCII.GetBytes(Answer(line.Split(' '), headers));
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        string Answer(string[] request, Dictionary<string, string> headers)
        {
            string cseq;
            headers.TryGetValue("CSeq", out cseq);
            string head = "CSeq: " + cseq + "\r\n";
            if (request.Length < 3)
                return "RTSP/1.0 400 Bad Request\r\n" + head + "\r\n";
            if (request[0] == "OPTIONS")
                return "RTSP/1.0 200 OK\r\n" + head + "Public: OPTIONS, DESCRIBE\r\n\r\n";
            // Every method other than OPTIONS and DESCRIBE gets 405 here, SETUP and PLAY included,
            // so no session is ever set up; an RTSP server that streams media, as RFC 2326
            // describes, accepts SETUP and PLAY.
            if (request[0] != "DESCRIBE")
                return "RTSP/1.0 405 Method Not Allowed\r\n" + head + "Allow: OPTIONS, DESCRIBE\r\n\r\n";
            Uri uri;
            var profile = Uri.TryCreate(request[1], UriKind.Absolute, out uri)
                ? profiles.FirstOrDefault(p => new Uri(p.StreamUri).AbsolutePath == uri.AbsolutePath) : null;
            if (profile == null)
                return "RTSP/1.0 404 Not Found\r\n" + head + "\r\n";
            string auth;
            if (!headers.TryGetValue("Authorization", out auth) || auth != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)))
                return "RTSP/1.0 401 Unauthorized\r\n" + head + "WWW-Authenticate: Basic realm=\"camera\"\r\n\r\n";
            Console.WriteLine("DESCRIBE " + uri.AbsolutePath + " (" + profile.Token + ")");
            string sdp = "v=0\r\no=- 0 0 IN IP4 127.0.0.1\r\ns=" + profile.Token + "\r\nc=IN IP4 0.0.0.0\r\nt=0 0\r\n"
                + "m=video 0 RTP/AVP 96\r\na=rtpmap:96 H264/90000\r\na=framerate:" + profile.Framerate
                + "\r\na=x-dimensions:" + profile.Width + "," + profile.Height + "\r\na=control:track1\r\n";
            return "RTSP/1.0 200 OK\r\n" + head + "Content-Base: " + request[1] + "/\r\nContent-Type: application/sdp\r\nContent-Length: "
                + Encoding.ASCII.GetByteCount(sdp) + "\r\n\r\n" + sdp;
        }
    }
}
