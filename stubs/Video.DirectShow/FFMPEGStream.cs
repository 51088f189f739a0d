// Stand-in for the Video.DirectShow capture library (not served on NuGet): the FFmpeg stream of an
// IP camera. An http(s) address is read for real (JPEG snapshots or MJPEG). For an rtsp address it
// asks the camera for its stream (RTSP DESCRIBE over TCP); there is no video decoder here, so a
// camera that answers 200 OK is shown as the test pattern, and any other answer is a VideoSourceError.
using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AForge.Video.DirectShow
{
    public class FFMPEGStream : VideoStreamBase
    {
        private readonly string source;

        public FFMPEGStream(string source)
        {
            this.source = source;
        }

        protected override void Run(WaitHandle stop)
        {
            Uri uri;
            if (!Uri.TryCreate(source, UriKind.Absolute, out uri))
            {
                OnVideoSourceError("Not a stream address: " + source);
                return;
            }
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                PollHttpPictures(stop, source, 40);
                return;
            }
            if (uri.Scheme != "rtsp")
            {
                OnVideoSourceError("Unsupported stream address: " + source);
                return;
            }
            string status;
            try
            {
                status = Describe(uri);
            }
            catch (Exception ex)
            {
                OnVideoSourceError(ex.Message);
                return;
            }
            if (!status.StartsWith("RTSP/1.0 200", StringComparison.Ordinal))
            {
                OnVideoSourceError(status);
                return;
            }
            tcpConnect = true;
            PlayTestPattern(stop, "RTSP " + uri.Host + uri.AbsolutePath, new Size(640, 480), 25);
        }

        /// <summary>Sends DESCRIBE for the address and returns the status line of the answer.</summary>
        private static string Describe(Uri uri)
        {
            using (TcpClient client = new TcpClient())
            {
                IAsyncResult connecting = client.BeginConnect(uri.Host, uri.Port > 0 ? uri.Port : 554, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(5000))
                {
                    throw new TimeoutException("No answer from " + uri.Host);
                }
                client.EndConnect(connecting);
                client.ReceiveTimeout = 5000;
                client.SendTimeout = 5000;
                StringBuilder request = new StringBuilder();
                request.Append("DESCRIBE ").Append(uri.GetComponents(UriComponents.HttpRequestUrl, UriFormat.UriEscaped)).Append(" RTSP/1.0\r\n");
                request.Append("CSeq: 1\r\nAccept: application/sdp\r\n");
                if (!string.IsNullOrEmpty(uri.UserInfo))
                {
                    string user = Uri.UnescapeDataString(uri.UserInfo);
                    request.Append("Authorization: Basic ").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(user))).Append("\r\n");
                }
                request.Append("\r\n");
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.ASCII.GetBytes(request.ToString());
                stream.Write(bytes, 0, bytes.Length);
                using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
                {
                    return reader.ReadLine() ?? "No answer from " + uri.Host;
                }
            }
        }
    }
}
