// Stand-in for an ONVIF camera (console program): serves OnvifCameraServer on 127.0.0.1 until Ctrl+C, and with
// an RTSP port also its RtspServer there (stream addresses rtsp://127.0.0.1:<rtsp port>/... in the profiles file).
// Usage: OnvifCamera.exe <port> <username> <password> <profiles file> [<rtsp port>]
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
                Console.Error.WriteLine("usage: OnvifCamera.exe <port> <username> <password> <profiles file> [<rtsp port>]");
                return 2;
            }
            var profiles = CameraProfile.Parse(File.ReadAllLines(args[3]));
            using (var server = new OnvifCameraServer(int.Parse(args[0]), args[1], args[2], profiles))
            using (var rtsp = args.Length > 4 ? new RtspServer(int.Parse(args[4]), args[1], args[2], profiles) : null)
            {
                server.Start();
                Console.WriteLine("ONVIF camera stand-in at " + server.DeviceServiceUrl + (rtsp != null ? ", RTSP on port " + rtsp.Port : ""));
                var quit = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
                quit.WaitOne();
            }
            return 0;
        }
    }
}
