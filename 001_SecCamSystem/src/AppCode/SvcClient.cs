using ServiceSharedInterface;
using System;
using System.ServiceModel;
using System.Windows.Forms;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// The program's client of the LorvoTorSvr service: a duplex channel of IServerCallback whose
    /// callback (IClientCallback.Quit) ends the program. Every call that fails (no service
    /// running) is only logged, so the program still starts.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class SvcClient : IClientCallback
    {
        private DuplexChannelFactory<IServerCallback> factory;
        private IServerCallback channel;

        public SvcClient()
        {
            // Same binding and address as LorvoTorSvr's host (NetTcp on 127.0.0.1, see README).
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            factory = new DuplexChannelFactory<IServerCallback>(new InstanceContext(this), binding, new EndpointAddress("net.tcp://127.0.0.1:8731/VSSSVC"));
        }

        /// <summary>
        /// Only the instance started by the service (/service or /monitor) subscribes: the service
        /// sends Quit to its latest subscriber, and a program started by the user asks the service
        /// (ToQuitServiceVSS) to quit the one running in service.
        /// </summary>
        public void Subscribe()
        {
            if (Program.RunningInService)
                Call(c => c.Subscribe(), "Subscribe");
        }

        public void ToLaunchServiceVSS()
        {
            Call(c => c.ToLaunchVSS(), "ToLaunchVSS");
        }

        public void ToQuitServiceVSS()
        {
            Call(c => c.ToQuitVSS(), "ToQuitVSS");
        }

        /// <summary>True tells the service not to restart the program (saved in its config.xml).</summary>
        public void ToquitVSS(bool quit)
        {
            Call(c => c.quitVSS(quit), "quitVSS");
        }

        public void TostopServicetimer()
        {
            Call(c => c.timerstop(), "timerstop");
        }

        /// <summary>Sent by the service when it stops or another instance takes over.</summary>
        public void Quit(params object[] param)
        {
            LogUtil.LogInfo("LorvoTorSvr asked the program to quit.");
            MainForm main = MainForm.CurrentMainForm;
            if (main != null && main.IsHandleCreated)
                main.BeginInvoke(new Action(main.QuitApp));
            else
                Application.Exit();
        }

        private void Call(Action<IServerCallback> call, string name)
        {
            try
            {
                // A faulted channel (service stopped or not started) is replaced by a new one.
                if (channel == null || ((ICommunicationObject)channel).State != CommunicationState.Opened)
                {
                    if (channel != null)
                        ((ICommunicationObject)channel).Abort();
                    channel = factory.CreateChannel();
                    ((ICommunicationObject)channel).Open();
                }
                call(channel);
            }
            catch (Exception ex)
            {
                LogUtil.LogError("SvcClient." + name + ": " + ex.Message);
                if (channel != null)
                    ((ICommunicationObject)channel).Abort();
                channel = null;
            }
        }
    }
}
