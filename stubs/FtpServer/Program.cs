// Stand-in for the cloud's FTP host (console program): serves FtpServer on 127.0.0.1 until Ctrl+C.
// Usage: FtpServer.exe <port> <root folder> <users file>
// The users file has one account a line: name:password ('#' starts a comment).
using System;
using System.IO;
using System.Threading;

namespace FtpServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: FtpServer.exe <port> <root folder> <users file>");
                return 2;
            }
            Directory.CreateDirectory(args[1]);
            using (var server = new FtpServer(int.Parse(args[0]), args[1], FtpServer.ReadUsers(args[2])))
            {
                server.Start();
                Console.WriteLine("FTP stand-in at 127.0.0.1:" + server.Port + ", root " + args[1]);
                var quit = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
                quit.WaitOne();
            }
            return 0;
        }
    }
}
