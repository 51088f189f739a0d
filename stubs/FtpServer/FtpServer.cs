// Stand-in for the cloud's FTP host: a plain FTP server (no TLS) on 127.0.0.1 that keeps the
// uploaded files in a folder of its own. An account's log-in gives its root folder. It answers the commands
// the program's upload client sends: login, folders, passive transfers (STOR, LIST,
// NLST), SIZE, MDTM and MFMT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FtpServer
{
    public class FtpServer : IDisposable
    {
        private readonly Func<string, string, string> login;
        private readonly TcpListener listener;
        private volatile bool stopped;

        /// <param name="port">0 picks a free port (see Port).</param>
        /// <param name="login">The root folder of an account from its name and password; null refuses the log-in.</param>
        public FtpServer(int port, Func<string, string, string> login)
        {
            this.login = login;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            var t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var t = new Thread(() => new Session(this, client).Run());
                t.IsBackground = true;
                t.Start();
            }
        }

        /// <summary>One control connection.</summary>
        private class Session
        {
            private readonly FtpServer server;
            private readonly TcpClient client;
            private StreamReader reader;
            private StreamWriter writer;
            private string user;
            private string root;
            private bool loggedIn;
            private string cwd = "/";
            private TcpListener passive;

            public Session(FtpServer server, TcpClient client)
            {
                this.server = server;
                this.client = client;
            }

            public void Run()
            {
                try
                {
                    using (client)
                    {
                        var stream = client.GetStream();
                        reader = new StreamReader(stream, new UTF8Encoding(false));
                        writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                        Reply(220, "FTP stand-in ready");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int space = line.IndexOf(' ');
                            string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                            string arg = space < 0 ? "" : line.Substring(space + 1);
                            if (!Handle(cmd, arg))
                            {
                                break;
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                finally
                {
                    ClosePassive();
                }
            }

            private void Reply(int code, string text)
            {
                writer.WriteLine(code.ToString(CultureInfo.InvariantCulture) + " " + text);
            }

            /// <summary>Returns false when the session ends.</summary>
            private bool Handle(string cmd, string arg)
            {
                switch (cmd)
                {
                    case "USER":
                        user = arg;
                        loggedIn = false;
                        Reply(331, "Password required");
                        return true;
                    case "PASS":
                        root = user != null ? server.login(user, arg) : null;
                        loggedIn = root != null;
                        if (loggedIn) Reply(230, "Logged in"); else Reply(530, "Login incorrect");
                        return true;
                    case "QUIT":
                        Reply(221, "Bye");
                        return false;
                    case "NOOP":
                        Reply(200, "OK");
                        return true;
                    case "SYST":
                        Reply(215, "UNIX Type: L8");
                        return true;
                    case "FEAT":
                        writer.WriteLine("211-Features:");
                        foreach (string f in new[] { "UTF8", "SIZE", "MDTM", "MFMT", "EPSV", "PASV" })
                        {
                            writer.WriteLine(" " + f);
                        }
                        Reply(211, "End");
                        return true;
                    case "OPTS":
                        Reply(200, "OK");
                        return true;
                }

                if (!loggedIn)
                {
                    Reply(530, "Not logged in");
                    return true;
                }

                try
                {
                    Command(cmd, arg);
                }
                catch (UnauthorizedAccessException)
                {
                    Reply(550, "Permission denied");
                }
                catch (IOException e)
                {
                    Reply(550, e.Message);
                }
                return true;
            }

            private void Command(string cmd, string arg)
            {
                switch (cmd)
                {
                    case "TYPE":
                    case "MODE":
                    case "STRU":
                        // TYPE, MODE and STRU are acknowledged but have no effect: every transfer
                        // and every SIZE count raw bytes, whereas under RFC 959 a TYPE A transfer
                        // converts line ends to CRLF.
                        Reply(200, "OK");
                        break;
                    case "PWD":
                    case "XPWD":
                        Reply(257, "\"" + cwd + "\" is the current directory");
                        break;
                    case "CWD":
                    case "XCWD":
                    case "CDUP":
                        string target = Combine(cmd == "CDUP" ? ".." : arg);
                        if (Directory.Exists(Local(target)))
                        {
                            cwd = target;
                            Reply(250, "Directory changed to " + cwd);
                        }
                        else
                        {
                            Reply(550, "No such directory");
                        }
                        break;
                    case "MKD":
                    case "XMKD":
                        string dir = Combine(arg);
                        if (Directory.Exists(Local(dir)) || !Directory.Exists(Path.GetDirectoryName(Local(dir))))
                        {
                            Reply(550, "Cannot create " + dir);
                        }
                        else
                        {
                            Directory.CreateDirectory(Local(dir));
                            Reply(257, "\"" + dir + "\" created");
                        }
                        break;
                    case "DELE":
                        string del = Local(Combine(arg));
                        if (!File.Exists(del)) { Reply(550, "No such file"); break; }
                        File.Delete(del);
                        Reply(250, "Deleted");
                        break;
                    case "SIZE":
                        string sized = Local(Combine(arg));
                        if (File.Exists(sized)) Reply(213, new FileInfo(sized).Length.ToString(CultureInfo.InvariantCulture));
                        else Reply(550, "No such file");
                        break;
                    case "MDTM":
                    case "MFMT":
                        ModifyTime(cmd, arg);
                        break;
                    case "PASV":
                    case "EPSV":
                        OpenPassive();
                        int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                        if (cmd == "EPSV") Reply(229, "Entering Extended Passive Mode (|||" + port + "|)");
                        else Reply(227, "Entering Passive Mode (127,0,0,1," + (port >> 8) + "," + (port & 255) + ")");
                        break;
                    case "STOR":
                        Store(Local(Combine(arg)));
                        break;
                    case "LIST":
                    case "NLST":
                        string listed = Local(Combine(arg.StartsWith("-") ? "" : arg));
                        if (!Directory.Exists(listed)) { Reply(550, "No such directory"); break; }
                        var lines = new DirectoryInfo(listed).GetFileSystemInfos().Select(i => cmd == "NLST" ? i.Name : ListLine(i)).ToList();
                        Transfer(data =>
                        {
                            byte[] text = Encoding.UTF8.GetBytes(string.Concat(lines.Select(l => l + "\r\n")));
                            data.Write(text, 0, text.Length);
                        });
                        break;
                    default:
                        // RETR, PORT, EPRT and any other command not named above get 502 here, so
                        // files can be uploaded and listed but not downloaded, and only passive
                        // data connections work; RFC 959 counts RETR and PORT in the minimum
                        // implementation of every FTP server.
                        Reply(502, "Command not implemented");
                        break;
                }
            }

            /// <summary>MDTM path (query), MDTM time path and MFMT time path (set).</summary>
            private void ModifyTime(string cmd, string arg)
            {
                DateTime time = DateTime.MinValue;
                int space = arg.IndexOf(' ');
                bool set = space == 14 && DateTime.TryParseExact(arg.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);
                if (cmd == "MFMT" && !set)
                {
                    Reply(501, "Syntax: MFMT yyyyMMddHHmmss path");
                    return;
                }
                string file = Local(Combine(set ? arg.Substring(15) : arg));
                if (!File.Exists(file))
                {
                    Reply(550, "No such file");
                    return;
                }
                if (set)
                {
                    File.SetLastWriteTimeUtc(file, time);
                }
                string stamp = File.GetLastWriteTimeUtc(file).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                Reply(213, cmd == "MFMT" ? "Modify=" + stamp + "; " + arg.Substring(15) : stamp);
            }

            private void Store(string file)
            {
                if (!Directory.Exists(Path.GetDirectoryName(file)))
                {
                    Reply(553, "No such directory");
                    return;
                }
                Transfer(data =>
                {
                    using (var f = new FileStream(file, FileMode.Create, FileAccess.Write))
                    {
                        data.CopyTo(f);
                    }
                });
            }

            private void Transfer(Action<NetworkStream> work)
            {
                if (passive == null)
                {
                    Reply(425, "Use PASV or EPSV first");
                    return;
                }
                Reply(150, "Opening data connection");
                try
                {
                    if (!passive.Server.Poll(30000000, SelectMode.SelectRead))
                    {
                        Reply(425, "No data connection");
                        return;
                    }
                    using (TcpClient data = passive.AcceptTcpClient())
                    {
                        work(data.GetStream());
                    }
                    Reply(226, "Transfer complete");
                }
                finally
                {
                    ClosePassive();
                }
            }

            private void OpenPassive()
            {
                ClosePassive();
                passive = new TcpListener(IPAddress.Loopback, 0);
                passive.Start();
            }

            private void ClosePassive()
            {
                if (passive != null)
                {
                    passive.Stop();
                    passive = null;
                }
            }

            private static string ListLine(FileSystemInfo info)
            {
                bool isDir = info is DirectoryInfo;
                long size = isDir ? 0 : ((FileInfo)info).Length;
                return (isDir ? "drwxr-xr-x" : "-rw-r--r--") + " 1 ftp ftp " + size.ToString(CultureInfo.InvariantCulture).PadLeft(12) + " "
                    + info.LastWriteTime.ToString("MMM dd HH:mm", CultureInfo.InvariantCulture) + " " + info.Name;
            }

            /// <summary>The virtual path of <paramref name="path"/> seen from the working directory, never above "/".</summary>
            private string Combine(string path)
            {
                string full = path.StartsWith("/") ? path : cwd.TrimEnd('/') + "/" + path;
                var parts = new List<string>();
                foreach (string part in full.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part == ".") continue;
                    if (part == "..") { if (parts.Count > 0) parts.RemoveAt(parts.Count - 1); continue; }
                    parts.Add(part);
                }
                return "/" + string.Join("/", parts);
            }

            private string Local(string virtualPath)
            {
                return Path.Combine(Path.GetFullPath(root), virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            }
        }
    }
}
