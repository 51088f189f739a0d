namespace LorvoTorSvr
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LorvoTorSvrServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.LorvoTorSvr = new System.ServiceProcess.ServiceInstaller();
            // 
            // LorvoTorSvrServiceProcessInstaller
            // 
            this.LorvoTorSvrServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.LorvoTorSvrServiceProcessInstaller.Password = null;
            this.LorvoTorSvrServiceProcessInstaller.Username = null;
            // 
            // LorvoTorSvr
            // 
            this.LorvoTorSvr.DelayedAutoStart = true;
            this.LorvoTorSvr.Description = "SelneTor VSS is a powerful video surveillance program that can turn a PC/Laptop " +
    "into a CCTV / DVR security system";
            this.LorvoTorSvr.DisplayName = "SelneTor VSS Service";
            this.LorvoTorSvr.ServiceName = "LorvoTorSvr";
            this.LorvoTorSvr.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.LorvoTorSvrServiceProcessInstaller,
            this.LorvoTorSvr});

        }

        #endregion
    }
}
