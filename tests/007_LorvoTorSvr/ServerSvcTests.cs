using System;
using System.ServiceModel;
using System.Threading;
using LorvoTorSvr;
using ServiceSharedInterface;
using Xunit;

namespace Tests.LorvoTorSvrTests
{
    public class ServerSvcTests
    {
        [CallbackBehavior(UseSynchronizationContext = false)]
        class Client : IClientCallback
        {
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
            var host = new ServiceHost(svc, new Uri("net.tcp://127.0.0.1:8731"));
            host.AddServiceEndpoint(typeof(IServerCallback), new NetTcpBinding(SecurityMode.None), "VSSSVC");
            host.Open();
            try
            {
                var client = new Client();
                IServerCallback channel = new DuplexChannelFactory<IServerCallback>(new InstanceContext(client),
                    new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:8731/VSSSVC")).CreateChannel();
                Program.Conf.Isquitvss = false;
                Program.SaveConfig();

                channel.Subscribe();
                channel.timerstop();
                Assert.False(svc.timer.Enabled);
                channel.timerstart();
                Assert.True(svc.timer.Enabled);
                channel.quitVSS(true);
                var saved = (ProgramConfig)Program.ReadXml(typeof(ProgramConfig), Program.GetUserFilePath("", Program.XML_CONFPATH));
                Assert.True(saved.Isquitvss);

                svc.ToQuitVSS(); // what LorvoTorSvr.OnStop sends
                Assert.True(client.QuitReceived.WaitOne(10000));
            }
            finally
            {
                svc.timerstop();
                host.Abort();
            }
        }
    }
}
