/*
 * Keeps LorvoTor.exe running and relays quit requests to it, as the singleton WCF service.
 * LorvoTor.exe calls Subscribe to hand over its callback channel, which ToQuitVSS later uses. A
 * 10-second timer checks, at most about once a minute, whether LorvoTor or VSSMonitor is running,
 * and relaunches LorvoTor.exe when both stay absent. A true Isquitvss flag in the shared config
 * suspends these checks. The last-check time lives in Program.Conf.servicestarttime and is saved
 * to config.xml after each check.
 */
using System;
using System.Linq;
using System.ServiceModel;
using ServiceSharedInterface;
using System.Diagnostics;
using System.Timers;
using System.Threading;
using TALRORO.Common.Util;

namespace LorvoTorSvr
{
    /// <summary>
    /// The ServiceHost constructor that takes an object instance requires
    /// InstanceContextMode.Single, so all clients share this object and its callback field.
    /// </summary>
    [ServiceBehavior(Name = "ServerSvc", InstanceContextMode = InstanceContextMode.Single)]
    public class ServerSvc : IServerCallback
    {
        public System.Timers.Timer timer = new System.Timers.Timer();
        DateTime timerrunTime = System.DateTime.Now;
        private IClientCallback callbackOfVSSRunningInService;
        /// <summary>
        /// This flag guards against overlapping ticks: System.Timers.Timer raises Elapsed on pool
        /// threads even while an earlier handler is still running, and servicestop can sleep 15 s.
        /// </summary>
        private bool checkingVSSProcess = false;

        public void settime()
        {
            timer.Interval = 10000;
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Enabled = true;
            timer.Start();
        }

        public void timerstart()
        {
            timer.Start();
        }

        public void timerstop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Setting the flag to true makes each tick refresh the stored time instead of checking
        /// processes. Once it is false again, the next check waits until more than 60 s have passed
        /// since the last refresh.
        /// </summary>
        public void quitVSS(bool isquit)
        {
            Program.Conf.Isquitvss = isquit;
            Program.SaveConfig();
        }

        public void timer_Elapsed(object source, ElapsedEventArgs e)
        {
            if (checkingVSSProcess) return;

            try
            {
                checkingVSSProcess = true;
                // The process check runs only when more than 60 s have passed since the stored
                // time and Isquitvss is false. While Isquitvss is true the stored time is
                // refreshed, so config.xml is rewritten on every tick.
                if ((System.DateTime.Now - Program.Conf.servicestarttime).TotalMilliseconds > 60 * 1000 && Program.Conf.Isquitvss == false)
                {
                    servicestop();
                }
                else if (Program.Conf.Isquitvss)
                {
                    Program.Conf.servicestarttime = System.DateTime.Now;
                    Program.SaveConfig();
                }
            }
            catch (Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " - " + exc.StackTrace);
            }
            finally
            {
                checkingVSSProcess = false;
            }
        }

        /// <summary>
        /// Restarts only when neither LorvoTor nor VSSMonitor is found in two checks 15 s
        /// apart, so a brief gap while one of them restarts is not counted.
        /// </summary>
        private void servicestop()
        {
            try
            {
                Process[] runninglorvotorprocs = Process.GetProcessesByName("LorvoTor");
                Process[] runningvssmonitorprocs = Process.GetProcessesByName("VSSMonitor");
                if (runninglorvotorprocs.Length == 0 && runningvssmonitorprocs.Length == 0)
                {
                    Thread.Sleep(1000 * 15);
                    runninglorvotorprocs = Process.GetProcessesByName("LorvoTor");
                    runningvssmonitorprocs = Process.GetProcessesByName("VSSMonitor");
                    if (runninglorvotorprocs.Length == 0 && runningvssmonitorprocs.Length == 0)
                    {
                        WindowsLog.WriteInfoLog("LorvoTor.exe Running in service will be restarted.");
                        ToLaunchVSS();
                    }
                }

                // Resetting the stored time after every check spaces checks out: only a tick more
                // than 60 s after this point runs the next one, so the processes are looked for
                // about once a minute, not every 10 s.
                Program.Conf.servicestarttime = System.DateTime.Now;
                Program.SaveConfig();
            }
            catch (Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " - " + exc.StackTrace);
            }
        }

        /// <summary>
        /// Starts LorvoTor.exe from the service's own base directory with the /service argument; a
        /// start failure is only logged.
        /// </summary>
        public void ToLaunchVSS(params object[] param)
        {

            string vsspath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "LorvoTor.exe");
            try
            {
                Process.Start(vsspath, "/service");
                WindowsLog.WriteInfoLog("LorvoTor.exe Running in service started");
            }
            catch (Exception ex)
            {
                WindowsLog.WriteErrorLog("ServerSvc: " + ex.Message + " vsspath=" + vsspath);
            }
        }

        public void ToQuitVSS(params object[] param)
        {
            try
            {
                WindowsLog.WriteInfoLog("Will close LorvoTor.exe (in service)");
                // The callback stays null until LorvoTor.exe calls Subscribe; until then no quit
                // request can be sent.
                if (callbackOfVSSRunningInService != null)
                {
                    callbackOfVSSRunningInService.Quit(param);
                    WindowsLog.WriteInfoLog("Closing LorvoTor.exe (in service) command sent.");
                }
                else
                {
                    WindowsLog.WriteInfoLog("Closing LorvoTor.exe, callbackOfVSSRunningInService is null.");
                }
                WindowsLog.WriteInfoLog("Closing LorvoTor.exe (in service) finished");
            }
            catch (Exception exc)
            {
                LogUtil.LogError("ServerSvc: " + exc.Message);
            }
        }

        public void Subscribe(params object[] param)
        {
            try
            {

                WindowsLog.WriteInfoLog("LorvoTor.exe subscribed message channel.");
                OperationContext context = OperationContext.Current;
                // OperationContext.Current is set only during a WCF call, so the client must
                // invoke this over its duplex session; each call replaces the stored channel.
                callbackOfVSSRunningInService = context.GetCallbackChannel<IClientCallback>();
            }
            catch (Exception ex)
            {
                WindowsLog.WriteErrorLog("ServerSvc: " + ex.Message);
            }
        }

        public void close()
        {
            // Stops the whole Windows service, whose OnStop sends the quit request and then closes
            // the host.
            Program.Stop();
        }
    }
}
