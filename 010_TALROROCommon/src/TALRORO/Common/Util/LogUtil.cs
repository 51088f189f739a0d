using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TALRORO.Common.Util
{
    /// <summary>
    /// Writes the program's logs: info.log and err.log in
    /// CommonApplicationData\WellaNo\&lt;program name&gt;\ (the folder the settings screen reads them from).
    /// Each line is "time [Prefix] text" ending in CR LF.
    /// </summary>
    public static class LogUtil
    {
        private static readonly object sync = new object();
        private static volatile bool enabled = true;
        private static string logFolder;

        /// <summary>Marks which instance wrote a line ("GUI" or "Service").</summary>
        public static string Prefix = "";

        private static string LogFolder
        {
            get
            {
                if (logFolder == null)
                {
                    string name = null;
                    try
                    {
                        Assembly entry = Assembly.GetEntryAssembly();
                        name = entry != null ? entry.GetName().Name : Process.GetCurrentProcess().ProcessName;
                    }
                    catch
                    {
                        name = "TALRORO";
                    }
                    logFolder = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WellaNo"), name);
                }
                return logFolder;
            }
        }

        /// <summary>Turns logging on (the default).</summary>
        public static void Start()
        {
            enabled = true;
        }

        /// <summary>Turns logging off until Start is called.</summary>
        public static void Stop()
        {
            enabled = false;
        }

        /// <summary>Path of the log file of a type (enuLogType): Error gives err.log, any other info.log.</summary>
        public static string GetLogFile(int logType)
        {
            return Path.Combine(LogFolder, logType == (int)enuLogType.Error ? "err.log" : "info.log");
        }

        public static void LogInfo(this string msg)
        {
            Write(enuLogType.Information, "INFO", msg);
        }

        public static void LogPerf(string msg)
        {
            Write(enuLogType.Information, "PERF", msg);
        }

        public static void LogError(this string msg)
        {
            Write(enuLogType.Error, "ERROR", msg);
        }

        public static void LogError(this Exception ex)
        {
            if (ex == null)
                return;
            Write(enuLogType.Error, "ERROR", ex.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
        }

        /// <summary>Logs the error only when more than intervalSeconds have passed since lastLogTime, then sets lastLogTime to now.</summary>
        public static void LogError(Exception ex, int intervalSeconds, ref DateTime lastLogTime)
        {
            if ((DateTime.Now - lastLogTime).TotalSeconds > intervalSeconds)
            {
                lastLogTime = DateTime.Now;
                LogError(ex);
            }
        }

        /// <summary>Writes the whole exception, inner exceptions included, to the info log.</summary>
        public static void Trace(Exception ex)
        {
            if (ex == null)
                return;
            Write(enuLogType.Information, "TRACE", ex.ToString());
        }

        /// <summary>An e-mail address: name@domain.tld, no spaces, one '@'.</summary>
        public static bool IsIsAvailableEmailAddress(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;
            return Regex.IsMatch(email, @"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");
        }

        /// <summary>A user name: 3 to 50 letters, digits, '_', '.' or '-'.</summary>
        public static bool IsIsAvailableUserName(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return false;
            return Regex.IsMatch(userName, @"^[A-Za-z0-9_.\-]{3,50}$");
        }

        private static void Write(enuLogType type, string level, string msg)
        {
            if (!enabled)
                return;
            string prefix = string.IsNullOrEmpty(Prefix) ? "" : "[" + Prefix + "] ";
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + prefix + level + " " + msg + "\r\n";
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(GetLogFile((int)type), line);
                }
                catch (Exception ex)
                {
                    // A log that cannot be written must not stop the caller.
                    Debug.WriteLine(ex.Message + " " + line);
                }
            }
        }
    }

    /// <summary>Log types, as the numbers GetLogFile takes (0 info, 2 error).</summary>
    public enum enuLogType
    {
        Information = 0,
        Error = 2
    }
}
