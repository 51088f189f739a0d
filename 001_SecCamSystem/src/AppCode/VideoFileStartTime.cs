using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SecCamSystem.AppCode
{
    /// <summary>
    /// Reads the start time that the recorder puts in a recording's file name:
    /// [Alarm_motion_|Alarm_audio_|Alarm_|Periodical_]yyyy-MM-dd_HH-mm-ss[.fff][_local][_no].ext
    /// </summary>
    public static class VideoFileStartTime
    {
        private static readonly Regex Stamp = new Regex(@"(\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2})(\.\d{3})?");

        /// <summary>DateTime.MinValue when the name holds no start time.</summary>
        public static DateTime GetVideoFileStartTime(string fileName)
        {
            Match m = Stamp.Match(fileName ?? "");
            DateTime result;
            if (m.Success && DateTime.TryParseExact(m.Value, m.Groups[2].Success ? "yyyy-MM-dd_HH-mm-ss.fff" : "yyyy-MM-dd_HH-mm-ss",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.MinValue;
        }
    }
}
