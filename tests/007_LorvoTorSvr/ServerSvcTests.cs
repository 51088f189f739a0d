/*
 * Hosts a ServerSvc instance over NetTcp and drives it through a duplex client channel. The first
 * test checks that the timer calls switch the service timer, that quitVSS writes the quit flag to
 * the saved config file, and that ToQuitVSS reaches the subscribed client's Quit callback. The
 * second test loads the service into a separate AppDomain whose base folder has no trailing
 * separator and asks it to launch. It then finds the new process by reading /proc command lines,
 * so it depends on a Linux-style /proc.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using LorvoTorSvr;
using ServiceSharedInterface;
using Xunit;

namespace Tests.LorvoTorSvrTests
{
    public class ServerSvcTests
    {
        /// <summary>
        /// With UseSynchronizationContext off, WCF delivers callbacks on its own threads rather
        /// than through a captured context, so Quit is not held up behind the test thread blocked
        /// in WaitOne.
        /// </summary>
        [CallbackBehavior(UseSynchronizationContext = false)]
        class Client : IClientCallback
        {
            /// <summary>
            /// A ManualResetEvent stays set once signalled, so the later WaitOne succeeds even if
            /// Quit arrived before the wait began.
            /// </summary>
            public readonly ManualResetEvent QuitReceived = new ManualResetEvent(false);
            public void Quit(params object[] param) { QuitReceived.Set(); }
        }

        // ServerSvc hosted as LorvoTorSvr.CreateService hosts it (without launching LorvoTor.exe),
        // driven by a duplex client over the same NetTcp binding and address.
        [Fact]
        public void ClientCallsReachServerSvcAndQuitReachesTheSubscriber()
        {
            var svc = new ServerSvc();
            svc.settime();
            // Passing an instance makes the host serve this one object, so the test can read
            // svc.timer on the same object the channel calls reach.
            var host = new ServiceHost(svc, new Uri("net.tcp://127.0.0.1:8731"));
            host.AddServiceEndpoint(typeof(IServerCallback), new NetTcpBinding(SecurityMode.None), "VSSSVC");
            host.Open();
            try
            {
                var client = new Client();
                IServerCallback channel = new DuplexChannelFactory<IServerCallback>(new InstanceContext(client),
                    new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:8731/VSSSVC")).CreateChannel();
                // The flag is reset and saved first, so a true value read back later can only have
                // been written by quitVSS.
                Program.Conf.Isquitvss = false;
                Program.SaveConfig();

                // The client is registered here, before ToQuitVSS is called, so that the later
                // Quit callback has a subscriber to reach.
                channel.Subscribe();
                channel.timerstop();
                Assert.False(svc.timer.Enabled);
                channel.timerstart();
                Assert.True(svc.timer.Enabled);
                channel.quitVSS(true);
                // The flag is read back from the config file on disk rather than from
                // Program.Conf, so the test checks what was saved.
                var saved = (ProgramConfig)Program.ReadXml(typeof(ProgramConfig), Program.GetUserFilePath("", Program.XML_CONFPATH));
                Assert.True(saved.Isquitvss);

                svc.ToQuitVSS(); // what LorvoTorSvr.OnStop sends
                Assert.True(client.QuitReceived.WaitOne(10000));
            }
            finally
            {
                // The timer is stopped so it no longer fires after the test, and Abort tears the
                // host down at once without waiting on the open client session.
                svc.timerstop();
                host.Abort();
            }
        }

        /// <summary>
        /// This is a static method, so the delegate passed to DoCallBack carries no instance. It
        /// runs inside the "service" domain, under that domain's base folder.
        /// </summary>
        static void Launch()
        {
            new ServerSvc().ToLaunchVSS();
        }

        // The service runs, as under mono-service, with a base folder that has no trailing separator.
        [Fact]
        public void ServiceStartsLorvoTorFromItsOwnFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // The ids of the processes already running are recorded, so the search below only
            // matches a process that started after this point.
            var before = Process.GetProcesses().Select(p => p.Id).ToList();
            AppDomain service = AppDomain.CreateDomain("service", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                // The launched process outlives the AppDomain unload in the finally block, which
                // the search below relies on.
                service.DoCallBack(Launch);
            }
            finally
            {
                AppDomain.Unload(service);
            }
            Process started = null;
            // This polls up to 100 times, 50 ms apart (about 5 s). Sleep sits in the loop's
            // increment, so it runs only after a pass that found nothing.
            for (int i = 0; i < 100 && started == null; i++, Thread.Sleep(50))
                started = Process.GetProcesses().FirstOrDefault(p => !before.Contains(p.Id) && Args(p).Contains("/service"));
            Assert.NotNull(started);
            string[] args = Args(started);
            // The process is killed before the assertion, so a failing Equal does not leave it
            // running.
            started.Kill();
            // Skip(1) drops the first command-line entry. What remains must be exactly the exe
            // path joined to the trimmed folder, with a single separator, followed by the flag.
            Assert.Equal(new[] { Path.Combine(dir, "LorvoTor.exe"), "/service" }, args.Skip(1));
        }

        static string[] Args(Process p)
        {
            try
            {
                // /proc/<pid>/cmdline separates arguments with NUL bytes and ends with one.
                // Trimming that last NUL avoids an empty final element.
                return File.ReadAllText("/proc/" + p.Id + "/cmdline").TrimEnd('\0').Split('\0');
            }
            catch (IOException)
            {
                // A process that cannot be read, for example one that has already exited, yields
                // no arguments, so it never matches "/service".
                return new string[0];
            }
        }
    }
}
