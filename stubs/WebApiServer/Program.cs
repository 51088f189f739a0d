// Stand-in for the cloud web API (console program): serves ApiServer on 127.0.0.1 until Ctrl+C.
// Usage: WebApiServer.exe <port> <data folder>
using System;
using System.Threading;

namespace WebApiServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: WebApiServer.exe <port> <data folder>");
                return 2;
            }
            using (ApiServer server = new ApiServer(args[1], port))
            {
                server.Start();
                Console.WriteLine("Cloud web API stand-in on " + server.BaseUrl + ", data in " + args[1]);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
