using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using ServiceSharedInterface;
using System.ComponentModel;

namespace LorvoTorSvr
{
    /// <summary>
    /// Windows service that hosts one ServerSvc on a local TCP port (127.0.0.1) and keeps LorvoTor.exe
    /// running through it.
    /// </summary>
    public class LorvoTorSvr : ServiceBase
    {
        private ServiceHost _host;
        private IContainer components;
        /// <summary>
        /// The single ServerSvc object that the WCF host serves; it is created with the service so
        /// the constructor can start its timer.
        /// </summary>
        private ServerSvc svc = new ServerSvc();
        public System.Timers.Timer timer = new System.Timers.Timer();
        public LorvoTorSvr()
        {
            InitializeComponent();
            var currenttime = System.DateTime.Now;
            // The time is kept in memory only, not saved; ServerSvc measures its 60-second wait
            // from it.
            Program.Conf.servicestarttime = currenttime;
            svc.settime();
        }

        protected override void OnStart(string[] args)
        {
            // Setup runs on a pool thread so OnStart returns promptly to the service control
            // manager; a failure there is only logged.
            ThreadPool.QueueUserWorkItem(obj =>
            {
                try
                {
                    WindowsLog.WriteInfoLog("Started LorvoTorSvr service");
                    CreateService();
                }
                catch (System.Exception exc)
                {
                    WindowsLog.WriteErrorLog(exc.Message + " - " + exc.StackTrace);
                }
            });
        }

        protected override void OnStop()
        {
            try
            {
                WindowsLog.WriteInfoLog("Stopped LorvoTorSvr service");

                if (svc != null)
                {
                    svc.ToQuitVSS();
                    WindowsLog.WriteInfoLog("LorvoTor.exe Running in service closed");
                }
                _host.Close();

                timer.Stop();
            }
            catch (System.Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " - " + exc.StackTrace);
            }
        }

        private void CreateService()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            // With no receive timeout, an idle session is not dropped, so the program's
            // callback channel stays usable.
            binding.ReceiveTimeout = System.TimeSpan.MaxValue;
            _host = new ServiceHost(svc, new System.Uri("net.tcp://127.0.0.1:8731"));
            _host.AddServiceEndpoint(typeof(IServerCallback), binding, "VSSSVC");
            _host.Open();

            // The host is opened first, so the endpoint is already listening when LorvoTor.exe
            // starts.
            svc.ToLaunchVSS();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "SelneTor VSS Service";
        }
    }
}
