// Stand-in for the cloud's FTP host (console program): serves FtpServer on 127.0.0.1 until Ctrl+C.
// Usage: FtpServer.exe <port> <web API stand-in's data folder>
// The cloud keeps one store: an account logs in with its name and current password of the web API stand-in
// (its users.xml, read at each log-in) and its root is that account's camera folder there.
using System;
using System.Threading;
using WebApiServer;

namespace FtpServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: FtpServer.exe <port> <web API data folder>");
                return 2;
            }
            using (var server = new FtpServer(int.Parse(args[0]), (user, password) => ApiServer.CameraFolder(args[1], user, password)))
            {
                server.Start();
                Console.WriteLine("FTP stand-in at 127.0.0.1:" + server.Port + ", the accounts and camera folders of " + args[1]);
                var quit = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
                quit.WaitOne();
            }
            return 0;
        }
    }
}
