/*
 * Writes messages to the Windows Application event log and declares a WCF duplex contract: clients
 * hold a session with the server service, and the server can push a one-way Quit back through the
 * callback channel. SvcCommand gives numeric codes for the launch, quit-VSS and quit commands.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;

namespace ServiceSharedInterface
{
    public class WindowsLog
    {
        public static string WindowsLogSource = "LorvoTorSvr";

        public static void WriteErrorLog(string msg)
        {
            WriteLog(msg, EventLogEntryType.Error);
        }

        public static void WriteInfoLog(string msg)
        {
            WriteLog(msg, EventLogEntryType.Information);
        }

        public static void WriteLog(string msg, EventLogEntryType eet)
        {
            // Any failure while opening or writing the log is swallowed, so logging never throws
            // into callers.
            try
            {
                using (EventLog ellog = new EventLog("Application"))
                {
                    ellog.Source = WindowsLogSource;
                    // Every entry uses event ID 101 and category 1; only the message and entry
                    // type vary.
                    ellog.WriteEntry(msg, eet, 101, (short)1);
                }
            }
            catch (Exception)
            {
                
            }
        }
    }

    public interface IClientCallback
    {
        /// <summary>
        /// One-way, so the server sends Quit without waiting for the client to finish.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Quit(params object[] param);
    }

    /// <summary>
    /// Required sessions mean the binding must support sessions.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClientCallback),
                      SessionMode = SessionMode.Required)]
    public interface IServerCallback
    {
        [OperationContract]
        void ToLaunchVSS(params object[] param);

        [OperationContract]
        void ToQuitVSS(params object[] param);

        [OperationContract]
        void Subscribe(params object[] param);

        [OperationContract]
        void timerstop();

        [OperationContract]
        void timerstart();

        [OperationContract]
        void close();

        [OperationContract]
        void quitVSS(bool quit);
    }

    public enum SvcCommand
    {
        ToLaunchVSS = 0,
        ToQuitVSS = 1,
        Quit = 2
    }
}
