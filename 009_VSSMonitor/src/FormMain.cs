/*
 * Runs a hidden window that watches another process by name, restarting it when it vanishes or
 * stops sending heartbeat messages, and asking it to quit when its memory use passes set limits.
 * Heartbeats arrive as window messages in WndProc, which stamps lastReceivdTime; a 10-second timer
 * compares that stamp against a 120-second limit on each tick. Power messages stop the timer on
 * suspend and restart it with a fresh stamp on resume, so sleep time is not counted as silence.
 * Both paths run on the UI thread and share the time fields without locking.
 */
using TALRORO.Common.Util;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;

namespace VSSMonitor
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Windows Forms timer, so ticks run on the UI thread alongside WndProc.
        /// </summary>
        Timer timer;
        /// <summary>
        /// Countdown of ticks on which the process was missing; it is not reset when the process
        /// reappears, so three misses since the last restart trigger one, e.g. 3, 2, 1, 0, then
        /// restart and back to 3.
        /// </summary>
        int waitcount = 3;
        /// <summary>
        /// Heartbeat silence limit in seconds; with 10-second ticks the restart fires on the first
        /// tick after 120 seconds pass.
        /// </summary>
        const int TIMESPAN = 120;

        /// <summary>
        /// Used for the process lookup, the kill and the executable file name, so all three must
        /// match.
        /// </summary>
        const string ProcessName = "LorvoTor";

        public const string FormTitle = "VSS Monitor Form";

        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMSUSPEND = 4;
        private const int PBT_APMRESUMESUSPEND = 0x0007;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;

        DateTime SendTime = DateTime.Now;
        /// <summary>
        /// Time of the last heartbeat or reset, compared with TIMESPAN on each tick.
        /// </summary>
        DateTime lastReceivdTime = DateTime.Now;
        /// <summary>
        /// Time of the previous tick, used to detect gaps in ticking itself.
        /// </summary>
        DateTime timerrunTime = DateTime.Now;
        /// <summary>
        /// Counts restarts for the log only.
        /// </summary>
        int restartTimes = 0;
        public FormMain()
        {
            InitializeComponent();
            // Set after InitializeComponent so it replaces the designer title.
            this.Text = FormTitle;

            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            timer = new Timer();
            timer.Interval = 10000;
            timer.Tick += timer_Tick;
            timer.Start();
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                // Both switches below see every message; power handling does not stop the
                // heartbeat check.
                if (m.Msg == WM_POWERBROADCAST)
                {
                    int wParam = (int)m.WParam;
                    switch (wParam)
                    {
                        // Matches PBT_APMSUSPEND; stopping the timer keeps sleep from counting as
                        // heartbeat silence.
                        case 4:
                            timer.Stop();
                            LogUtil.LogInfo("VSSmonitor suspend in " + DateTime.Now.ToString());
                            break;
                        // Matches PBT_APMRESUMEAUTOMATIC; the stamp is refreshed before the timer
                        // restarts so the first tick after resume sees no old gap.
                        case 18:
                            lastReceivdTime = DateTime.Now;
                            timer.Start();
                            LogUtil.LogInfo("VSSmonitor resume in " + DateTime.Now.ToString());
                            break;
                        default:
                            break;
                    }
                }


                int wParamm = (int)m.Msg;
                switch (wParamm)
                {
                    // Either of these two message numbers counts as a heartbeat; the label shows
                    // the window handle plus the receipt time.
                    case 39169:
                        lastReceivdTime = DateTime.Now;
                        lblTime.Text =this.Handle.ToString()+ lastReceivdTime.ToString(); 
                        break;
                    case 39170:
                        lastReceivdTime = DateTime.Now;
                        lblTime.Text = this.Handle.ToString() + lastReceivdTime.ToString();
                        break;
                    default:
                        break;
                }

                // Inside the try, so an exception raised earlier skips default processing of that
                // message; exceptions are logged and not rethrown.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
        }
        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {

            try
            {
                // A gap over 60 seconds since the last tick means ticking itself was held up, so
                // the heartbeat stamp is reset instead of blaming the watched process.
                if (DateTimeUtil.TotalSceondMoreThan(60, timerrunTime))
                {
                    timerrunTime = DateTime.Now;
                    lastReceivdTime = DateTime.Now;
                    LogUtil.LogInfo("reset the monitor lastreceivdtime.");
                }
                else
                {
                    timerrunTime = DateTime.Now;
                }
                // Only the first match, pp[0], is checked for memory use.
                Process[] pp = Process.GetProcessesByName(ProcessName);
                if (pp.Length == 0)
                {
                    LogUtil.LogInfo("VSS no find in TaskManager, wait 20 seconds.");
                    waitcount--;
                    if (waitcount <= 0)
                    {
                        waitcount = 3;
                        restartVSS("crashed.");
                        return;
                    }
                }
                else
                {
                    // Example: last heartbeat 130 s ago gives a restart with reason "is not
                    // response in 130...s.", and the stamp is reset so the new instance gets a
                    // full window.
                    if (DateTimeUtil.TotalSceondMoreThan(TIMESPAN, lastReceivdTime))
                    {
                        restartVSS("is not response in " + (DateTime.Now - lastReceivdTime).TotalSeconds.ToString() + "s.");
                        lastReceivdTime = DateTime.Now;
                        return;
                    }
                    ComputerInfo ci = new ComputerInfo();
                    Version v = Environment.OSVersion.Version;
                    // Version 5.1 limits: virtual above 60% of total virtual, free virtual below
                    // 50 MB, or private above 0.8 × 2 GB, about 1.6 GB.
                    if (v.Major == 5 && v.Minor == 1)
                    {
                        if ((ulong)pp[0].VirtualMemorySize64 > ci.TotalVirtualMemory * 0.6 || ci.AvailableVirtualMemory < 50 * 1024 * 1024
                            || (ulong)pp[0].PrivateMemorySize64 > 2.0 * 1024 * 1024 * 1024 * 0.8)
                        {

                            SendMessageToProcess.sendmessage("SelneTor Virtual Security System", 39171);
                            LogUtil.LogInfo(" try Quit VSS with out memory in XP.");
                        }
                    }
                    else
                    {
                        // Limits: virtual within 400 MB of total virtual, free virtual below 50
                        // MB, or private above 80% of physical, e.g. 6.4 GB on 8 GB. The process
                        // is asked to quit, not killed; if it exits, later ticks find it missing
                        // and the countdown restarts it.
                        if ((ulong)pp[0].VirtualMemorySize64 > ci.TotalVirtualMemory - 400 * 1024 * 1024 || ci.AvailableVirtualMemory < 50 * 1024 * 1024
                            || (ulong)pp[0].PrivateMemorySize64 > ci.TotalPhysicalMemory * 0.8)
                        {
                            String title = "SelneTor Virtual Security System";
                            String title2 = title + " - Microsoft Store Edition";
                            IntPtr windowsHandle = Win32APIUtil.getWindIntPtrByTitles(new string[] { title, title2 });
                            if (windowsHandle == (IntPtr)0)
                            {
                                LogUtil.LogInfo(String.Format("SendMessageToTargetWindow: can not find {0}!", title));
                                return;
                            }
                            // 0x9903 equals 39171, the same quit request used in the XP branch.
                            IntPtr result = NativeCalls.SendMessage(windowsHandle, 0X9903, IntPtr.Zero, IntPtr.Zero);

                            // A negative reply is logged and the memory log line is skipped.
                            if ((int)result < 0)
                            {
                                LogUtil.LogInfo("VSSmonitor" + result.ToString());
                                return;
                            }
                            LogUtil.LogInfo("Quit VSS with out memory. VirtualMemorySize64: " + pp[0].VirtualMemorySize64 + ", TotalVirtualMemory: " + ci.TotalVirtualMemory + ", AvailableVirtualMemory: " + ci.AvailableVirtualMemory);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private void restartVSS(string reason)
        {
            // restartTimes is incremented before logging, so the first restart logs 1.
            LogUtil.LogInfo(ProcessName + " " + reason + " Restart times:" + (++restartTimes).ToString());
            ProcessUtil.KillProcess(ProcessName);
            LogUtil.LogInfo("kill the process LorvoTor successful.");
            string filename = AppDomain.CurrentDomain.BaseDirectory + "\\" + ProcessName + ".exe";
            // Under the SYSTEM account the executable is started from the monitor's own base
            // directory with the /monitor argument; otherwise ProcessUtil starts it.
            if (Environment.UserName == "SYSTEM")
            {
                Process.Start(filename, "/monitor");
            }
            else
            {
                ProcessUtil.StartProcessFromStartupPath(ProcessName);
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Reading Handle creates the window handle, so the form can receive messages even
            // though it is hidden next.
            lblTime.Text = this.Handle.ToString(); 
            this.Hide();
        }

        /// <summary>
        /// Designer container; Dispose releases it only when set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTime = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(12, 18);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(35, 13);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "label1";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(171, 45);
            this.Controls.Add(this.lblTime);
            this.Name = "FormMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Monitor Form";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Updated from WndProc and FormMain_Load.
        /// </summary>
        private System.Windows.Forms.Label lblTime;
    }
}
