using Xunit;

// The parts share process-wide state (WellaNoSystem, Program.Conf, MainForm's statics, fixed local ports):
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestRun
    {
        // Mono closes its netlink socket when the last NetworkChange.NetworkAddressChanged handler goes, and then
        // again from a finalizer, over whatever socket or file has taken that descriptor since (requests to the web
        // API stand-in then fail, a recording cannot be read). The program adds its handler once for its life; the
        // tests make and end many main windows: one handler for the whole run keeps that socket open.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void KeepTheNetworkChangeSocket()
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += (s, e) => { };
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // Not in .NET Framework 4.8; the compiler needs only its name.
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
