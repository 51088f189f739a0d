/*
 * Reads the AC power line state, network availability, the Windows CSEnabled registry value under
 * the Power control key, and whether either of two named processes is running, then turns that
 * value on or off and forces a restart when it disagrees with the power and network state.
 * CheckState drives this: it classifies the state with CheckIfACDisconnected, compares it against
 * the registry and process checks, and calls EnableStandbyState and then Reboot. It writes a
 * summary event-log entry afterwards, including in the cases where a restart has been started.
 * Other helpers poll the AC line over time or suspend the machine through Powrprof.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DetectCS
{
    /// <summary>
    /// Each value is a combination of AC line state and network availability as classified by
    /// CheckIfACDisconnected.
    /// </summary>
    internal enum CSStatus
    {
        AC_NetworkBothOn = 0,
        ACOffOnly = 1,
        NetworkOffOnly = 2,
        AC_NetworkBothOff = 3
    }

    internal class Program
    {
        /// <summary>
        /// Set to true just before every Reboot call in CheckState.
        /// </summary>
        static bool rebooting = false;
        static void Main(string[] args)
        {
            if (rebooting)
            {
                Reboot();
                return;
            }

            CheckState();
        }


        public static void CheckState()
        {
            // All three probes run before the decision, so the logged message reflects the state
            // the switch acted on.
            CSStatus status = CheckIfACDisconnected();
            bool csEnabled = CheckIfStandbyEnabled();
            bool vssRunning = CheckIfVSSRunning();

            switch (status)
            {
                // Standby is switched on only when both AC and network are off, it is currently
                // disabled, and one of the watched processes runs; otherwise nothing changes.
                case CSStatus.AC_NetworkBothOff:
                    if (!csEnabled)
                    {
                        if (vssRunning)
                        {
                            rebooting = true;
                            EnableStandbyState(true);
                            Reboot();
                        }
                    }
                    break;
                case CSStatus.ACOffOnly:
                    if (csEnabled)
                    {
                        rebooting = true;
                        EnableStandbyState(false);
                        Reboot();
                    }
                    break;
                // With AC present, standby is always switched off if enabled, whatever the network
                // state.
                case CSStatus.AC_NetworkBothOn:
                case CSStatus.NetworkOffOnly:
                    if (csEnabled)
                    {
                        rebooting = true;
                        EnableStandbyState(false);
                        Reboot();
                    }
                    break;
            }

            // Reboot only starts shutdown.exe and returns, so this entry is still written after a
            // restart has been requested.
            EventLog eventLog = new EventLog("DetectCS");
            eventLog.Source = "DetectCS";
            EventLog.Exists(eventLog.Source);
            string msg = "Status: " + status.ToString() + ", CS Enabled:" + (csEnabled ? "true" : "false") + " vssRunning:" + (vssRunning ? "true" : "false");
            eventLog.WriteEntry(msg);
        }





        /// <summary>
        /// Polls once a second for up to 60 tries and returns true as soon as the AC line reads
        /// Offline.
        /// </summary>
        public static bool CheckConnectedStandbyMode()
        {
            bool connectedStandByMode = false;

            int seconds = 0;
            int count = 0;
            DateTime start = DateTime.Now;
            for (int i = 0; i < 60; i++)
            {
                count++; Thread.Sleep(1000);
                if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline)
                {
                    return true;
                }
                DateTime end = DateTime.Now;
                TimeSpan span = end.Subtract(start);
                seconds = (int)span.TotalSeconds;
                // Without a suspend, the 7th try sees about 7 seconds elapsed (Seconds 7, not
                // above 10), so the method returns false there.
                if (count >= 7)
                    if (span.Seconds <= 10)
                        return false;


                if (seconds >= 60)
                {
                    break;
                }
            }

            // Reached only after the elapsed total hits 60 seconds; a count of 6 or fewer means
            // the wall clock jumped, as after the machine slept, giving true.
            if (count <= 6)
                connectedStandByMode = true;

            return connectedStandByMode;
        }

        public static void Reboot()
        {
            {
                var process = new Process
                {
                    StartInfo = { UseShellExecute = false, FileName = "shutdown.exe", Arguments = @"/r /f" },
                };
                process.Start();
            }
        }


        public static CSStatus CheckIfACDisconnected()
        {
            bool isPoweredDown = SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline;
            // True when GetIsNetworkAvailable reports no usable network.
            bool isNetworkAvailable = !NetworkInterface.GetIsNetworkAvailable();
            if (isPoweredDown && isNetworkAvailable)
                return CSStatus.AC_NetworkBothOff;
            if (isPoweredDown && !isNetworkAvailable)
                return CSStatus.ACOffOnly;
            if (!isPoweredDown && isNetworkAvailable)
                return CSStatus.NetworkOffOnly;

            return CSStatus.AC_NetworkBothOn;
        }

        public static bool CheckIfStandbyEnabled()
        {
            RegistryKey HKLM = Registry.LocalMachine;


            // On a 64-bit OS the 64-bit registry view is opened so a 32-bit process reads the real
            // Power key, not a redirected one.
            if (Environment.Is64BitOperatingSystem)
            {
                HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            RegistryKey powerSubKey = HKLM.OpenSubKey(@"System\CurrentControlSet\Control\Power", true);
            if (powerSubKey != null)
            {
                // A missing value becomes an empty string, which is not "0", so standby counts as
                // enabled.
                string csEnabled = powerSubKey.GetValue("CSEnabled")?.ToString() ?? "";
                if (csEnabled == "0")
                {
                    return false;
                }
                return true;
            }

            // A missing Power key is also treated as enabled.
            return true;
        }

        /// <summary>
        /// Starts the command without waiting for it and ignores any exception from starting it, so
        /// one failed powercfg call does not stop the rest.
        /// </summary>
        private static void ExecuteCommand(string cmd, string param)
        {
            try
            {
                Process.Start(cmd, param);
            }
            catch (Exception ex)
            {

            }
        }

        


        public static bool CheckIfVSSRunning()
        {
            // True if at least one process with either name is running.
            return Process.GetProcessesByName("LorvoTor").Length >= 1 || Process.GetProcessesByName("VSSMonitor").Length >= 1;
        }

        public static void EnableStandbyState(bool enabled)
        {
            RegistryKey HKLM = Registry.LocalMachine;


            if (Environment.Is64BitOperatingSystem)
            {
                HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            RegistryKey powerSubKey = HKLM.OpenSubKey(@"System\CurrentControlSet\Control\Power", true);
            if (powerSubKey != null)
            {
                if (powerSubKey != null)
                    powerSubKey.SetValue("CSEnabled", enabled ? 1 : 0, RegistryValueKind.DWord);


                if (enabled)
                {
                    // Timeouts are in minutes: 5 on AC and 3 on battery for both display and
                    // sleep.
                    ExecuteCommand("powercfg", " -x monitor-timeout-ac 5");
                    ExecuteCommand("powercfg", " -x standby-timeout-ac 5");
                    ExecuteCommand("powercfg", " -x monitor-timeout-dc 3");
                    ExecuteCommand("powercfg", " -x standby-timeout-dc 3");
                }
                else
                {
                    // A timeout of 0 means never, so display-off and sleep are disabled on both AC
                    // and battery.
                    ExecuteCommand("powercfg", " -x monitor-timeout-ac 0");
                    ExecuteCommand("powercfg", " -x standby-timeout-ac 0");
                    ExecuteCommand("powercfg", " -x monitor-timeout-dc 0");
                    ExecuteCommand("powercfg", " -x standby-timeout-dc 0");
                }

            }
        }

        public static void FallIntoSleepMode()
        {
            {
                var process = new Process
                {
                    StartInfo = { UseShellExecute = false, FileName = "Rundll32.exe", Arguments = @"Powrprof.dll,SetSuspendState standby" },
                };
                process.Start();
            }
        }




    }
}
