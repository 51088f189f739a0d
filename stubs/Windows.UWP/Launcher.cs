// Stand-in for Windows.System.Launcher (UWP). The program launches only Windows protocols (ms-settings:,
// ms-windows-store:), which no handler serves outside Windows: the launch fails and answers false.
using System;
using System.Threading.Tasks;

namespace Windows.System
{
    public static class Launcher
    {
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            return Task.FromResult(false);
        }
    }
}
