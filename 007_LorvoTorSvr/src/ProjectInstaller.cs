/*
 * Registers the service at install time through the designer-built installers, running as
 * LocalSystem with automatic, delayed start under the name LorvoTorSvr.
 */
namespace LorvoTorSvr
{
    using System.Configuration.Install;
    using System.ServiceProcess;
    using System.ComponentModel;

    [RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        private ServiceProcessInstaller LorvoTorSvrServiceProcessInstaller;
        private ServiceInstaller LorvoTorSvr;
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
