/*
 * Each check subtracts the moment from the current local time and compares strictly: with since at
 * 10:00:00, now at 10:00:05 and a limit of 5 seconds, it gives false. A since in the future gives
 * a negative span, so false for any non-negative limit.
 */
using System;

namespace TALRORO.Common.Util
{
    /// <summary>Checks whether more than a span of time has passed since a moment (local time).</summary>
    public static class DateTimeUtil
    {
        public static bool TotalSceondMoreThan(double seconds, DateTime since)
        {
            return (DateTime.Now - since).TotalSeconds > seconds;
        }

        public static bool TotalMinutesMoreThan(double minutes, DateTime since)
        {
            return (DateTime.Now - since).TotalMinutes > minutes;
        }

        public static bool TotalMillSceondsMoreThan(double milliseconds, DateTime since)
        {
            return TotalMillSceondsMoreThan(milliseconds, DateTime.Now, since);
        }

        /// <summary>
        /// Taking now as a parameter lets a caller test several moments against one fixed instant.
        /// </summary>
        public static bool TotalMillSceondsMoreThan(double milliseconds, DateTime now, DateTime since)
        {
            return (now - since).TotalMilliseconds > milliseconds;
        }
    }
}
