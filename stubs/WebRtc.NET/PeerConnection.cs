// Stand-in for the native WebRTC peer (WebRtc.NET, not served on NuGet). One peer connection: the caller
// passes its offer/answer and candidates through its own signalling; media travel over a loopback TCP
// link instead of ICE/SRTP. The offerer listens on 127.0.0.1 and announces that address as a host
// candidate; the answerer dials the candidates it is given and proves it saw the offer by sending the
// offer's ice-ufrag first. Frames pushed on one side reach OnRenderRemote / OnAudioRenderRemote on the other.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace WebRtc.NET
{
    public unsafe delegate void OnCallbackRender(byte* yuv, uint w, uint h);

    public unsafe delegate void OnCallbackAudio(byte* audio, int bitsPerSample, int sampleRate, uint channels, uint frames);

    public unsafe class PeerConnection : IDisposable
    {
        private const byte KindHello = 0, KindVideo = 1, KindAudio = 2;

        /// <summary>The local offer (offerer) or answer (answerer) SDP, to send to the other side.</summary>
        public Action<string> OnSuccessOffer;
        public Action<string> OnSuccessAnswer;
        /// <summary>A local candidate line, to send to the other side.</summary>
        public Action<string> OnIceCandidate;
        public Action OnConnected;
        /// <summary>Raised once when the connection ends or is closed, connected or not.</summary>
        public Action OnClosed;
        public OnCallbackRender OnRenderRemote;
        public OnCallbackAudio OnAudioRenderRemote;

        private readonly string user;
        private readonly int width, height, minPort, maxPort;
        private readonly string localUfrag = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly List<string> candidates = new List<string>();
        private readonly object sync = new object();
        private string remoteUfrag;
        private bool offerer, dialing, closed;
        private TcpListener listener;
        private TcpClient link;
        private Stream stream;

        private byte[] capture = new byte[0];
        private GCHandle captureHandle;
        private uint captureW, captureH;

        /// <param name="user">name written in the SDP origin line</param>
        /// <param name="width">size of the video this side sends</param>
        /// <param name="minPort">lowest local port to listen on; 0 with maxPort 0 lets the system choose</param>
        public PeerConnection(string user, int width, int height, int minPort, int maxPort)
        {
            this.user = string.IsNullOrEmpty(user) ? "-" : user.Replace(' ', '_');
            this.width = width;
            this.height = height;
            this.minPort = minPort;
            this.maxPort = maxPort;
        }

        public bool IsConnected
        {
            get { return link != null && !closed; }
        }

        /// <summary>Offerer: listens on 127.0.0.1, then raises OnSuccessOffer and OnIceCandidate.</summary>
        public void CreateOffer()
        {
            offerer = true;
            listener = Listen();
            listener.BeginAcceptTcpClient(Accepted, null);
            OnSuccessOffer?.Invoke(Sdp());
            OnIceCandidate?.Invoke("candidate:1 1 tcp 2122260223 127.0.0.1 " + ((IPEndPoint)listener.LocalEndpoint).Port + " typ host");
        }

        /// <summary>Answerer: takes the remote offer, raises OnSuccessAnswer and dials the candidates.</summary>
        public void OnOfferRequest(string sdp)
        {
            string ufrag = Ufrag(sdp);
            if (ufrag == null)
                throw new ArgumentException("not an offer: no ice-ufrag");
            lock (sync)
                remoteUfrag = ufrag;
            OnSuccessAnswer?.Invoke(Sdp());
            Task.Run(() => Dial());
        }

        /// <summary>Offerer: takes the remote answer.</summary>
        public void OnOfferReply(string type, string sdp)
        {
            if (type != "answer" || Ufrag(sdp) == null)
                throw new ArgumentException("not an answer");
            lock (sync)
                remoteUfrag = Ufrag(sdp);
        }

        public void AddIceCandidate(string candidate)
        {
            lock (sync)
                candidates.Add(candidate);
            if (!offerer && remoteUfrag != null)
                Task.Run(() => Dial());
        }

        /// <summary>The I420 buffer of the next outgoing frame (w x h), sent by PushFrame.</summary>
        public byte* VideoCapturerI420Buffer(uint w, uint h)
        {
            lock (sync)
            {
                int size = YUVEncoder.I420Size(w, h);
                if (capture.Length != size)
                {
                    if (captureHandle.IsAllocated)
                        captureHandle.Free();
                    capture = new byte[size];
                    captureHandle = GCHandle.Alloc(capture, GCHandleType.Pinned);
                }
                captureW = w;
                captureH = h;
                return (byte*)captureHandle.AddrOfPinnedObject();
            }
        }

        /// <summary>Sends the frame in the capture buffer; before the link is up the frame is dropped.</summary>
        public void PushFrame()
        {
            byte[] frame;
            uint w, h;
            lock (sync)
            {
                frame = (byte[])capture.Clone();
                w = captureW;
                h = captureH;
            }
            if (frame.Length > 0)
                Send(KindVideo, bw => { bw.Write(w); bw.Write(h); bw.Write(frame); });
        }

        /// <param name="bits">bits of one sample frame over all channels</param>
        /// <param name="frames">sample frames in data</param>
        public void PushAudioFrame(byte* data, int bits, int sampleRate, int channels, int frames)
        {
            byte[] pcm = new byte[frames * bits / 8];
            Marshal.Copy((IntPtr)data, pcm, 0, pcm.Length);
            Send(KindAudio, bw => { bw.Write(bits); bw.Write(sampleRate); bw.Write(channels); bw.Write(frames); bw.Write(pcm); });
        }

        public void Close()
        {
            lock (sync)
            {
                if (closed)
                    return;
                closed = true;
                if (listener != null)
                    listener.Stop();
                if (link != null)
                    link.Close();
            }
            OnClosed?.Invoke();
        }

        public void Dispose()
        {
            Close();
            lock (sync)
            {
                if (captureHandle.IsAllocated)
                    captureHandle.Free();
            }
        }

        private string Sdp()
        {
            return "v=0\r\no=" + user + " " + DateTime.UtcNow.Ticks + " 2 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\n"
                + "a=ice-ufrag:" + localUfrag + "\r\nm=video 9 TCP 96\r\na=framesize:96 " + width + "-" + height + "\r\nm=audio 9 TCP 0\r\n";
        }

        private static string Ufrag(string sdp)
        {
            foreach (string line in (sdp ?? "").Split('\n'))
            {
                if (line.StartsWith("a=ice-ufrag:"))
                    return line.Substring(12).Trim();
            }
            return null;
        }

        private TcpListener Listen()
        {
            if (minPort <= 0 && maxPort <= 0)
            {
                TcpListener any = new TcpListener(IPAddress.Loopback, 0);
                any.Start();
                return any;
            }
            for (int port = minPort; port <= maxPort; port++)
            {
                try
                {
                    TcpListener l = new TcpListener(IPAddress.Loopback, port);
                    l.Start();
                    return l;
                }
                catch (SocketException)
                {
                    // port taken: try the next one
                }
            }
            throw new IOException("no free port in " + minPort + "-" + maxPort);
        }

        private void Accepted(IAsyncResult ar)
        {
            TcpClient client;
            try
            {
                client = listener.EndAcceptTcpClient(ar);
            }
            catch (Exception)
            {
                return; // listener stopped
            }
            try
            {
                BinaryReader br = new BinaryReader(client.GetStream());
                if (br.ReadByte() == KindHello && br.ReadInt32() > 0 && br.ReadString() == localUfrag && Attach(client))
                    return;
            }
            catch (Exception)
            {
                // no valid hello: drop this client
            }
            client.Close();
            if (!closed)
                listener.BeginAcceptTcpClient(Accepted, null);
        }

        private void Dial()
        {
            lock (sync)
            {
                if (dialing || link != null || closed)
                    return;
                dialing = true;
            }
            try
            {
                for (int i = 0; ; i++)
                {
                    string candidate;
                    lock (sync)
                    {
                        if (i >= candidates.Count || link != null || closed)
                            return;
                        candidate = candidates[i];
                    }
                    // "candidate:1 1 tcp 2122260223 127.0.0.1 5000 typ host"
                    string[] f = candidate.Split(' ');
                    IPAddress ip;
                    int port;
                    if (f.Length < 6 || !IPAddress.TryParse(f[4], out ip) || !IPAddress.IsLoopback(ip) || !int.TryParse(f[5], out port))
                        continue;
                    TcpClient client = new TcpClient();
                    try
                    {
                        if (!client.ConnectAsync(ip, port).Wait(2000))
                            throw new IOException("timeout");
                        Send(client.GetStream(), KindHello, bw => bw.Write(remoteUfrag));
                        if (Attach(client))
                            return;
                    }
                    catch (Exception)
                    {
                        // unreachable: try the next candidate
                    }
                    client.Close();
                }
            }
            finally
            {
                lock (sync)
                    dialing = false;
            }
        }

        private bool Attach(TcpClient client)
        {
            lock (sync)
            {
                if (closed || link != null)
                    return false;
                link = client;
                stream = client.GetStream();
                if (listener != null)
                    listener.Stop();
            }
            new Thread(Read) { IsBackground = true, Name = "PeerConnection" }.Start();
            OnConnected?.Invoke();
            return true;
        }

        private void Read()
        {
            byte[] buf = new byte[0];
            try
            {
                BinaryReader br = new BinaryReader(stream);
                while (!closed)
                {
                    byte kind = br.ReadByte();
                    br.ReadInt32();
                    if (kind == KindVideo)
                    {
                        uint w = br.ReadUInt32(), h = br.ReadUInt32();
                        buf = br.ReadBytes(br.ReadInt32());
                        fixed (byte* p = buf)
                            OnRenderRemote?.Invoke(p, w, h);
                    }
                    else if (kind == KindAudio)
                    {
                        int bits = br.ReadInt32(), rate = br.ReadInt32(), channels = br.ReadInt32(), frames = br.ReadInt32();
                        buf = br.ReadBytes(br.ReadInt32());
                        fixed (byte* p = buf)
                            OnAudioRenderRemote?.Invoke(p, bits / Math.Max(channels, 1), rate, (uint)channels, (uint)frames);
                    }
                }
            }
            catch (Exception)
            {
                // the other side went away
            }
            Close();
        }

        private void Send(byte kind, Action<BinaryWriter> body)
        {
            Stream s = stream;
            if (s == null || closed)
                return;
            try
            {
                Send(s, kind, body);
            }
            catch (Exception)
            {
                Close();
            }
        }

        // A record: kind byte, body length, body. Byte arrays in a body carry their length first.
        private void Send(Stream s, byte kind, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new ArrayWriter(ms);
            body(bw);
            bw.Flush();
            lock (s)
            {
                BinaryWriter w = new BinaryWriter(s);
                w.Write(kind);
                w.Write((int)ms.Length);
                ms.WriteTo(s);
                s.Flush();
            }
        }

        private sealed class ArrayWriter : BinaryWriter
        {
            public ArrayWriter(Stream s) : base(s)
            {
            }

            public override void Write(byte[] buffer)
            {
                base.Write(buffer.Length);
                base.Write(buffer);
            }
        }
    }
}
