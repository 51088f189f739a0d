// Stand-in for an ONVIF camera (console program): serves OnvifCameraServer on 127.0.0.1 until Ctrl+C.
// Usage: OnvifCamera.exe <port> <username> <password> <profiles file>
// The profiles file has one profile a line: token width height framerate bitrate stream-uri ('#' starts a comment).
using System;
using System.IO;
using System.Threading;

namespace OnvifCamera
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: OnvifCamera.exe <port> <username> <password> <profiles file>");
                return 2;
            }
            var profiles = CameraProfile.Parse(File.ReadAllLines(args[3]));
            using (var server = new OnvifCameraServer(int.Parse(args[0]), args[1], args[2], profiles))
            {
                server.Start();
                Console.WriteLine("ONVIF camera stand-in at " + server.DeviceServiceUrl);
                var quit = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
                quit.WaitOne();
            }
            return 0;
        }
    }
}
