/*
 * Writes all log output to standard output; errors are formatted as the exception message followed
 * by its stack trace.
 */
using System;

namespace AutoUpdate
{
    public class LogUtil
    {
        public static void LogInfo(string msg)
        {
            Console.WriteLine(msg);
        }
        public static void LogError(Exception msg)
        {
            LogError(msg.Message + " - " + msg.StackTrace);
        }
        public static void LogError(string msg)
        {
            Console.WriteLine(msg);
        }
    }
}
