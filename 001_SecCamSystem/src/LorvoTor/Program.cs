/*
 * Program start-up for a camera recording application that runs as a visible GUI, as a "/service"
 * or "/monitor" background instance, or in the store edition as a local video player for a file
 * passed on the command line. Main first wires the WellaNoSystem session callback and crash dump
 * handlers. It reads the command-line switches into static flags, and if another instance is
 * already running it wakes that instance and does nothing more. Otherwise it prepares folders,
 * registry and network settings and hands control to login, which runs the WinForms message loop.
 * Most other members share lazily built statics: AppPath, then AppDataPath, then Conf (read from
 * XML under AppDataPath). SaveConfig is what writes Conf back to disk.
 */
using AForge.Video.DirectShow;
using TALRORO.APILibrary;
using TALRORO.Common;
using TALRORO.Common.Util;
using SecCamSystem;
using SecCamSystem.AppCode;
using SecCamSystem.AppCode.Services;
using SecCamSystem.Forms;
using static SecCamSystem.ViewModels.StaticViewModels;
using ServiceSharedInterface;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
namespace SecCamSystem
{
    static class Program
    {
        #region Const Variable
        /// <summary>
        /// Not constant: EnsureInstall appends "x64" or "x86" to this name, so any
        /// RegisterInStartup call after that uses the suffixed name.
        /// </summary>
        public static string REGISTRYNAME = "Virtual Security System";
        public static string AssemName = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// The path caches keep their initial value until the matching property getter first runs;
        /// each getter compares against that value to decide whether to build the path.
        /// </summary>
        private static string _apppath = "";
        private static string _appdatapath = "";
        /// <summary>
        /// Set only inside the AppDataPath getter; it is the per-user roaming folder whose files
        /// are copied into the shared folder.
        /// </summary>
        private static string _oldappdatapath = "";
        #region command Variable
        /// <summary>
        /// ReStartApplication builds these prefixes with the process id appended, and Main checks
        /// args[0] with Contains, so the trailing id does not affect the match.
        /// </summary>
        private const string CMDRESTART = "/restart";
        private const string CMDLOGOFF = "/logoff";
        private const string CMDTFMONITOR = "/chgturnoffmonitor";
        private const string CMDSERVICE = "/service";
        private const string SYSYTEM = "/system";
        private const string CMDMONITOR = "/monitor";
        #endregion
        /// <summary>
        /// Process name that SendMessageToMonitor searches for.
        /// </summary>
        public const string MONITORPROCESSNAME = "VSSMonitor";
        public const string Screencontrol = "Screencontrol";
        #endregion


        #region xml use Variable
        public const string XML_FOLDER = "XML";
        public const string XML_CONFPATH = "config.xml";
        public const string XML_OBJECTS = "objects.xml";
        /// <summary>
        /// Relative paths resolved against both AppPath and AppDataPath when compareFile checks
        /// whether the installed copy and the data-folder copy differ.
        /// </summary>
        public const string XML_SOURCES = "XML\\Sources.xml";
        public const string XML_PTZ2 = "XML\\PTZ2.xml";

        public const string MEDIAPATH = "WebServerRoot\\Media\\"; //in appdata path

        public const string WEBSERVERROOTFOLDER = "WebServerRoot"; //in appdata path
        #endregion
        /// <summary>
        /// Main compares Environment.OSVersion.Version.Major with this value; a smaller major
        /// version selects the ERSvc handling.
        /// </summary>
        public const int VISTAMAJORVERSION = 6;
        public const int WIN8MINORVERSION = 2;
        #region Config
        /// <summary>
        /// Cache behind the Conf property; it stays null until Conf is first read.
        /// </summary>
        static ProgramConfig _conf = null;
        #endregion
        public static Mutex WriterMutex;
        public static LoginForm LogForm;
        public static SecCamSystem.Forms.FormLocalPlayer LocalPlayer;
        // Kept out of Main so that starting the program does not load the WPF player's types
        // (Mono has no WindowsFormsIntegration; only the local player needs it).
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void RunLocalPlayer(string file)
        {
            // Application.Run is called without a main form, so closing the player window does not
            // end the loop; it runs until Application.Exit is called.
            SecCamSystem.Forms.FormLocalPlayer form = new SecCamSystem.Forms.FormLocalPlayer(file);
            form.Show();
            Application.Run();
        }
        static void SS_NewFrame(object sender, AForge.Video.NewFrameEventArgs eventArgs)
        {

        }
        ///
        /// 应用程序的主入口点。
        ///
        [STAThread]
        static void Main(string[] args)
        {
            // The default host applies only when DictUtil has no "host" entry.
            string host = DictUtil.GetValueWithDefault("host", "www.service.example");
            WellaNoSystem.Instance.StartApp("", host, "APP_PUBLIC_KEY_PLACEHOLDER", "102", true, true);
            WellaNoSystem.Instance.Language = "en";
            // A logon hands its account over: the FTP uploads log on with it, and "remember me" keeps it.
            WellaNoSystem.Instance.UpdateCustomSessionHandler = (customer, sessionID) =>
            {
                CurrentUserName = customer.Username;
                CurretnPassword = customer.Password;
                // When remember-password is on, the username and the AES-encrypted password go
                // into Conf; otherwise both are blanked. Either way only the in-memory Conf
                // changes, and SaveConfig must run to persist it.
                if (Conf.IsSavePasswordSelneTor)
                {
                    Conf.UsernameSelneTor = customer.Username;
                    EncryptPassword(customer.Password);
                }
                else
                {
                    Conf.UsernameSelneTor = string.Empty;
                    Conf.PasswordSelneTor = string.Empty;
                }
            };
            WindowsLog.WindowsLogSource = "LorvoTor";
            //======================== for service mode start =======================
            bool serviceMode = false;
            // Unlike args, GetCommandLineArgs includes the executable path as element 0. Every
            // element is checked by substring, so "/service" and " autorun" both match here.
            // serviceMode only picks the log prefix.
            string[] arguments = Environment.GetCommandLineArgs();
            for (int i = 0; i < arguments.Length; ++i)
            {
                if (arguments[i].Contains("autorun"))
                {
                    if (Conf.Enablemin)
                        RunningInmin = true;
                }
                else if (arguments[i].Contains("service"))
                {
                    serviceMode = true;
                }
            }

            if (serviceMode)
            {
                LogUtil.Prefix = "Service";
            }
            else
            {
                LogUtil.Prefix = "GUI";
            }

            // This first handler writes a minidump named crash.dmp. The GUI path adds a second
            // handler further down that logs the error and exits.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((obj, e) =>
            {
                Setdump.TryDump("crash.dmp", Setdump.Option.MiniDumpNormal);
            });

            //======================== for service mode end =======================


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                mutex.WaitOne();
                string cmd = "";
                // Only the first argument is treated as a command. For example "/logoff4120"
                // matches CMDLOGOFF and makes this start wait 2 s, giving the process that
                // launched it time to finish killing itself.
                if (args != null && args.Length != 0)
                    cmd = args[0];
                if (cmd.Contains(CMDRESTART))
                {
                    Thread.Sleep(5000);
                }
                else if (cmd.Contains(CMDLOGOFF))
                {
                    Thread.Sleep(2000);
                }
                else
                {
                    // Turns standby on only when the second argument is exactly "1", then returns
                    // before any UI or service work.
                    if (cmd.Contains(CMDTFMONITOR))
                    {
                        ControllerSettings.EnableStandbyState((args[1] ?? "") == "1");
                        return;
                    }
                    else if (cmd.Contains(CMDSERVICE))
                    {
                        // "/monitor" also sets RunningInService, so the service-only branches
                        // below apply to the monitor as well; RunningInMonitor exempts it from the
                        // early-exit checks.
                        RunningInService = true;
                    }
                    else if (cmd.Contains(CMDMONITOR))
                    {
                        RunningInService = true;
                        RunningInMonitor = true;
                    }
                    else if (cmd.Contains("autorun"))
                    {
                        if (Conf.Enablemin)
                            RunningInmin = true;
                    }
                }
                FFMPEGHelper.StartFFMPEGLog();

                // Store edition only: the install XML folder is copied into the data folder, and
                // the working directory is reset to AppPath before checking whether args[0] names
                // a media file.
                if (StoreHelper.IsRunningAsUwp())
                {
                    FileSystemUtil.CopyAllFiles(AppPath + XML_FOLDER, AppDataPath + XML_FOLDER, true, false, true, default(FileAttributes));
                    Directory.SetCurrentDirectory(AppPath);
                    IsRunningAsLocalPlaer(args);
                    if (IsVideoPlayer)
                    {
                        WriterMutex = new Mutex();
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        ResourceCulture.SetCurrentCulture("en-US");

                        systemVersion = Environment.OSVersion.Version;
                        LogUtil.LogInfo("VSS Local Player. " + "Environment OSVersion:" + systemVersion.ToString() + " Application Version:" + GetVersion() + Application.ProductName);

                        if (StoreHelper.IsRunningAsUwp())
                        {
                            LogUtil.LogInfo("VSS Local Player. " + "Application Name: SelneTor Virtual Security System - Store Edition.");
                            RunningInStore = true;
                        }
                        APIUtil.SetUserAgent(new AssemblyInfomation(AssemName), RunningInStore);
                        FTPSever = DictUtil.GetValueWithDefault("FtpServer", "ftp.service.example");

                        // An open player window, or else the main store window, receives the file
                        // as "toLocalPlay:<path>" and plays it. A new player is started only when
                        // neither window exists.
                        string myFormName = "VSSLocalPlayer";
                        if (Win32APIUtil.FormRunning(myFormName))
                        {
                            Win32APIUtil.SendMessage_CODEC(myFormName, "toLocalPlay:" + args[0]);
                        }
                        else
                        {
                            myFormName = "SelneTor Virtual Security System - Microsoft Store Edition";
                            if (Win32APIUtil.FormRunning(myFormName))
                            {
                                Win32APIUtil.SendMessage_CODEC(myFormName, "toLocalPlay:" + args[0]);
                            }
                            else
                            {
                                RunLocalPlayer(args[0]);
                            }
                        }

                        WriterMutex.Close();
                        WriterMutex.Dispose();
                        return;
                    }

                    // Keeps the store startup task in step with the AutoRun setting on each normal
                    // store-edition start.
                    UWPAutoRun.UpdateStartupTaskState(Conf.AutoRun, "SelneTor Virtual Security System");
                }

                // A second launch does not start a new UI. It sends the fixed message 39172 to the
                // running main window, shows that process's window, and falls through to the end
                // of Main.
                if (Win32APIUtil.IsProgramRuning(Application.ProductName))
                {
                    Process[] myProcess = Process.GetProcessesByName(AssemName);
                    if (myProcess.Length > 0)
                    {
                        string myFormName = "SelneTor Virtual Security System";
                        if (StoreHelper.IsRunningAsUwp())
                        {
                            myFormName += " - Microsoft Store Edition";
                        }
                        SendMessageToProcess.sendmessage(myFormName, 39172u);
                        Win32APIUtil.ShowWindow(myProcess[0].MainWindowHandle);
                    }
                }
                else
                {
                    // The service client subscribes first. A plain GUI start asks the background
                    // service instance to quit. A "/service" start returns early if background
                    // running is on but ServiceRun is off, or if another process with this
                    // assembly name already exists.
                    ServiceClient = new SvcClient();
                    ServiceClient.Subscribe();
                    if (!RunningInService)
                    {
                        ServiceClient.ToQuitServiceVSS();
                    }
                    else if (!RunningInMonitor)
                    {

                        if (!Conf.ServiceRun && Conf.RunningInBack)
                            return;

                        if (Process.GetProcessesByName(AssemName).Length > 1 && Conf.RunningInBack)
                            return;
                    }

                    // RunningInBack is written to the config file the first time any instance gets
                    // this far, so later service starts take the checks above.
                    if (!Conf.RunningInBack)
                    {
                        Conf.RunningInBack = true;
                        SaveConfig();
                    }
                    ServiceClient.ToquitVSS(false);

                    WriterMutex = new Mutex();
                    WindowsLog.WriteInfoLog("Start to open VSS.");

                    // Logs the exception to the app log and the Windows event log, waits 2 s, then
                    // exits the application. Any error raised inside the handler is swallowed so
                    // it cannot throw again.
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler((object sender, UnhandledExceptionEventArgs e) =>
                    {
                        try
                        {
                            Exception ex = (Exception)e.ExceptionObject;
                            if (ex != null)
                            {
                                LogUtil.LogError("AppDomain.CurrentDomain.UnhandledException " + ex.Message + "  " + ex.StackTrace);
                                WindowsLog.WriteInfoLog("AppDomain.CurrentDomain.UnhandledException " + ex.Message);
                                Thread.Sleep(2000);
                            }
                            Application.Exit();
                        }
                        catch
                        {

                        }
                    });
                    // Runs in the background so start-up is not delayed. Only on systems older
                    // than Vista does it stop the ERSvc service if it is running, and any failure
                    // is only logged.
                    Task.Factory.StartNew(() =>
                    {
                        if (Environment.OSVersion.Version.Major < VISTAMAJORVERSION)
                        {
                            try
                            {
                                ServiceController serviceController = new ServiceController("ERSvc");
                                if (serviceController != null && serviceController.Status == ServiceControllerStatus.Running)
                                {
                                    serviceController.Stop();
                                }
                            }
                            catch (Exception exx)
                            {
                                LogUtil.LogError(exx);
                            }
                        }
                    });

                    // Raises the per-host HTTP connection limit to 1000. The added certificate
                    // callback returns true only when SslPolicyErrors is None.
                    ServicePointManager.DefaultConnectionLimit = 1000;
                    ServicePointManager.ServerCertificateValidationCallback += delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; };
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    ResourceCulture.SetCurrentCulture("en-US");

                    systemVersion = Environment.OSVersion.Version;
                    LogUtil.LogInfo("VSS Recording. " + "Environment OSVersion:" + systemVersion.ToString() + " Application Version:" + GetVersion() + Application.ProductName);

                    if (StoreHelper.IsRunningAsUwp())
                    {
                        LogUtil.LogInfo("VSS Recording. " + "Application Name: SelneTor Virtual Security System - Store Edition.");
                        RunningInStore = true;
                    }

                    for (int i = 0; i < args.Length; i++)
                    {
                        LogUtil.LogInfo(args[i]);
                    }
                    // The folder and both XML files must exist before comparing. PTZ2.xml is
                    // compared only when Sources.xml matches, so a changed Sources.xml skips the
                    // second check.
                    if (Directory.Exists(AppDataPath) && Directory.Exists(AppDataPath + "XML\\") && File.Exists(AppDataPath + XML_SOURCES) && File.Exists(AppDataPath + XML_PTZ2))
                    {
                        if (compareFile(XML_SOURCES))
                        {
                            compareFile(XML_PTZ2);
                        }
                    }
                    // Registry start-up entries and the XML copy are handled here only for
                    // non-store builds; the store path did its own copy earlier.
                    if (!RunningInStore)
                        EnsureInstall();


                    // Raises the thread pool minimum to 512 worker and 512 I/O threads so pool
                    // work starts without the pool's gradual thread injection delay.
                    ThreadPool.SetMinThreads(512, 512);
                    APIUtil.SetUserAgent(new AssemblyInfomation(AssemName), RunningInStore);
                    FTPSever = DictUtil.GetValueWithDefault("FtpServer", "ftp.service.example");
                    // login does not return until the WinForms message loop ends, so WriterMutex
                    // is closed only at application shutdown.
                    login(cmd);

                    WriterMutex.Close();
                    WriterMutex.Dispose();
                }


                mutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                LogUtil.LogError(e);
            }
        }
        /// <summary>
        /// Normalised to lower case with a trailing backslash, e.g. "C:\Apps\Cam" becomes
        /// "c:\apps\cam\". The first read also sets the process working directory to this folder.
        /// </summary>
        public static string AppPath
        {
            get
            {
                if (_apppath != "")
                {
                    return _apppath;
                }
                _apppath = Application.StartupPath.ToLower();
                if (!_apppath.EndsWith("\\"))
                {
                    _apppath = _apppath + "\\";
                }
                Directory.SetCurrentDirectory(_apppath);
                return _apppath;
            }
        }
        /// <summary>
        /// IsVideoPlayer becomes true only if args[0] is an existing file. With no arguments the
        /// flag keeps its previous value, and an exception from the file check is logged and also
        /// leaves it unchanged.
        /// </summary>
        public static void IsRunningAsLocalPlaer(string[] args)
        {
            if (args != null && args.Length != 0)
            {
                try
                {
                    if (File.Exists(args[0]))
                    {
                        IsVideoPlayer = true;
                    }
                    else
                    {
                        IsVideoPlayer = false;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Built once as CommonApplicationData\WellaNo\&lt;assembly name&gt;\, e.g.
        /// "C:\ProgramData\WellaNo\&lt;assembly name&gt;\". The first read also calls
        /// SetFullControlPermissionsToEveryone on the folder and copies files over from the old
        /// per-user roaming folder.
        /// </summary>
        public static string AppDataPath
        {
            get
            {
                if (_appdatapath != "")
                {
                    return _appdatapath;
                }

                _oldappdatapath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + AssemName + "\\";

                _appdatapath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\" + AssemName + "\\";
                LogUtil.LogInfo("AppDataPath =" + _appdatapath);

                FileSystemUtil.SetFullControlPermissionsToEveryone(_appdatapath);

                // copy data from old folder
                FileSystemUtil.CopyAllFiles(_oldappdatapath, _appdatapath, true, true, true, default(FileAttributes));

                return _appdatapath;
            }
        }
        /// <summary>
        /// Read once from XML\config.xml in the data folder. If ReadXml returns null, a new
        /// ProgramConfig is used with blank credentials, AutoAddStatus "0" and remember-password
        /// on. These defaults stay in memory until SaveConfig writes them.
        /// </summary>
        public static ProgramConfig Conf
        {
            get
            {
                if (_conf != null)
                {
                    return _conf;
                }
                string path = GetUserFilePath("", XML_CONFPATH);
                _conf = (ProgramConfig)XMLUtil.ReadXml(typeof(ProgramConfig), path, FileMode.Open);

                if (_conf != null) return _conf;

                if (_conf == null)
                {
                    _conf = new ProgramConfig();
                }
                _conf.UsernameSelneTor = string.Empty;
                _conf.PasswordSelneTor = string.Empty;
                _conf.AutoAddStatus = "0";
                _conf.IsSavePasswordSelneTor = true;
                return _conf;
            }
        }
        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        public static bool OpenUpdateInAppLogical
        {
            get
            {
                return true;
            }
        }
        public static string FTPSever = string.Empty;
        public static string PublicKey = string.Empty;
        public static string PrivateKey = string.Empty;
        static bool IsVideoPlayer = false;
        /// <summary>
        /// Set from the command line in Main: "/service" and "/monitor" set RunningInService,
        /// "/monitor" also sets RunningInMonitor, "autorun" sets RunningInmin when Conf.Enablemin
        /// is on, and the store check sets RunningInStore.
        /// </summary>
        public static bool RunningInService = false;
        public static bool RunningInmin = false;
        public static bool RunningInMonitor = false;
        public static bool RunningInStore = false;
        public static bool isComments = false;
        /// <summary>Folder of the crash dumps (Setdump), sent with the event log.</summary>
        public static string AppDir
        {
            get { return AppDataPath; }
        }
        public static bool Subscribe = false;
        public static SecCamSystem.AppCode.SvcClient ServiceClient = null;
        /// <summary>
        /// Unnamed, so it is local to this process. Main holds it from the start of its try block
        /// until the end.
        /// </summary>
        public static Mutex mutex = new Mutex();
        /// <summary>
        /// Filled by the session callback set in Main, or by login from the saved config; the FTP
        /// uploads log on with these.
        /// </summary>
        public static string CurrentUserName = string.Empty;
        public static string CurretnPassword = string.Empty;
        private static Version systemVersion;
        public static Version SystemVersion
        {
            get { return systemVersion; }
        }

        /// <summary>
        /// Only the first process named VSSMonitor is used, and the message goes to its window
        /// titled "VSS Monitor Form". If no such process exists nothing is sent, and every error is
        /// swallowed.
        /// </summary>
        public static void SendMessageToMonitor(uint message)
        {
            try
            {
                Process[] myProcess = Process.GetProcessesByName(Program.MONITORPROCESSNAME);
                if (myProcess == null || myProcess.Length == 0)
                {
                    return;
                }
                NativeCalls.SendMessage(Win32APIUtil.GetWnd(myProcess[0].Id, "VSS Monitor Form"), message, IntPtr.Zero, IntPtr.Zero);
            }
            catch { }

        }
        /// <summary>
        /// Starts a new copy of the executable and then kills the current process, so nothing after
        /// this call runs. With pid 4120 and err true the argument is "/restart4120", which makes
        /// Main wait 5 s instead of 2 s.
        /// </summary>
        public static void ReStartApplication(bool err)
        {
            Debug.WriteLine("ReStartApplication");
            string cmd = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            if (err)
                cmd = CMDRESTART + cmd;
            else
                cmd = CMDLOGOFF + cmd;
            System.Diagnostics.Process.Start(System.Windows.Forms.Application.ExecutablePath, cmd);
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        /// <summary>
        /// Returns true only when the AppPath copy and the AppDataPath copy of the file have the
        /// same last-write time and the same length.
        /// </summary>
        private static bool compareFile(string p)
        {
            bool res = true;
            FileInfo fileinfo_old = new FileInfo(AppPath + p);
            FileInfo fileinfo_new = new FileInfo(AppDataPath + p);
            if (fileinfo_old.LastWriteTime != fileinfo_new.LastWriteTime || fileinfo_old.Length != fileinfo_new.Length)
            {
                res = false;
            }
            return res;
        }
        static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
            }
            finally
            {
                Thread.Sleep(5000);
            }
        }
        /// <summary>
        /// On first run (RunTimes 0) a "/service" or "/monitor" instance returns without any UI.
        /// Otherwise the introduction form is shown, and when its splash finishes RunTimes is
        /// incremented and saved before the login form opens. That loop has no main form, so it
        /// ends only on Application.Exit.
        /// </summary>
        public static void login(string arg)
        {
            if (Conf.RunTimes == 0)
            {
                if (RunningInService)
                    return;
                SecCamSystem.Forms.FormIntroduce introduce = new SecCamSystem.Forms.FormIntroduce();
                introduce.ControlBox = false;
                introduce.StartPosition = FormStartPosition.CenterScreen;
                introduce.FinishedSplash += new EventHandler((object sender, EventArgs e) =>
                {

                    Conf.RunTimes++;
                    Program.SaveConfig();
                    LogForm = new LoginForm();
                    LogForm.Show();


                });
                introduce.Show();
                Application.Run();
                return;
            }
            bool login = true;
            CurrentUserName = Conf.UsernameSelneTor;
            CurretnPassword = DecryptPassword();
            // Auto-login is off when the start came from "/logoff", remember-password is off, the
            // islogoff flag is set, or the saved username or decrypted password is empty.
            if ((arg.Contains(CMDLOGOFF) || !Conf.IsSavePasswordSelneTor || string.IsNullOrEmpty(CurrentUserName) || Conf.islogoff || string.IsNullOrEmpty(CurretnPassword)))
            {
                login = false;
            }

            LogForm = new LoginForm();
            LogForm.AutoLogin = login;

            Application.Run(LogForm);
        }



        /// <summary>
        /// Stores the result only in Conf.PasswordSelneTor; SaveConfig is needed to write it to
        /// disk.
        /// </summary>
        public static void EncryptPassword(string password)
        {
            Conf.PasswordSelneTor = TALRORO.Common.Util.Encryption.AES.EncryptString(password, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        /// <summary>
        /// Any decryption failure returns an empty string, which login treats as no saved password
        /// and so turns auto-login off.
        /// </summary>
        public static string DecryptPassword()
        {
            try
            {
                return TALRORO.Common.Util.Encryption.AES.DecryptString(Conf.PasswordSelneTor, "ENCRYPTION_KEY_PLACEHOLDER");
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Path.Combine skips the empty username. So ("", "config.xml") gives &lt;data
        /// folder&gt;\XML\config.xml, and ("bob", "config.xml") gives &lt;data
        /// folder&gt;\XML\bob\config.xml. Each call writes the path to the log.
        /// </summary>
        public static string GetUserFilePath(string username, string filename)
        {
            string path = Path.Combine(AppDataPath + XML_FOLDER, username, filename);
            LogUtil.LogInfo("User filepath=" + path);
            return path;

        }
        public static string GetCameraAccountXMLPath(string filename)
        {
            // The camera account's name is used when one is set; otherwise the logged-in user's
            // name picks the folder.
            return GetUserFilePath(VMCameraAccount.CameraAccount != null ? VMCameraAccount.CameraAccount.Name : CurrentUserName, filename);
        }
        public static void SaveConfig()
        {
            try
            {
                string path = GetUserFilePath("", XML_CONFPATH);

                // FileMode.Create replaces the existing file. A failure is only logged, so callers
                // cannot tell the save did not happen.
                XMLUtil.SaveXml(typeof(ProgramConfig), Conf, path, FileMode.Create);


            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }

        }
        /// <summary>
        /// If a Run value exists under the unsuffixed name, RegisterInStartup(false) is called
        /// while REGISTRYNAME is still unsuffixed. Then the name gets its "x64" or "x86" suffix,
        /// and on first run or with AutoRun on it is registered again under the new name. Any
        /// exception in these steps is logged, and the remaining steps are skipped.
        /// </summary>
        public static void EnsureInstall()
        {
            try
            {
                Microsoft.Win32.RegistryKey HKCU = Microsoft.Win32.Registry.CurrentUser;
                Microsoft.Win32.RegistryKey Key = HKCU.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (Key.GetValue(Program.REGISTRYNAME) != null)
                {
                    Program.RegisterInStartup(false);
                }

                if (IntPtr.Size == 8)
                {
                    Program.REGISTRYNAME = Program.REGISTRYNAME + "x64";
                }
                else
                {
                    Program.REGISTRYNAME = Program.REGISTRYNAME + "x86";
                }
                Key.GetValue(Program.REGISTRYNAME);
                if (Conf.RunTimes == 0 || Conf.AutoRun)
                {
                    Program.RegisterInStartup(true);
                }
                // Refreshes the data-folder XML from the install folder and resets the working
                // directory to AppPath. The throwOnMissing argument of false means deleting the
                // old startup key does not fail when the key is absent.
                FileSystemUtil.CopyAllFiles(AppPath + XML_FOLDER, AppDataPath + XML_FOLDER, true,false, true, default(FileAttributes));
                Directory.SetCurrentDirectory(AppPath);
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(@"Software\SelneTor\startup", false);

            }
            catch (Exception e)
            {
                LogUtil.LogError(e);
            }
        }
        public static void RegisterInStartup(bool isChecked)
        {
            // Passes " autorun" as the start-up argument, which Main detects to start minimised
            // when Conf.Enablemin is on.
            RegistryHelper.RegisterInStartup(REGISTRYNAME, isChecked, " autorun");
        }
        public static string GetVersion()
        {
            string version = Application.ProductVersion;
            version = version.Substring(0, version.LastIndexOf('.'));
            string bit;
            if (IntPtr.Size == 8)
            {
                bit = " x64";
            }
            else
            {
                bit = " x86";
            }
            return "V" + version + bit;
        }
    }
}
