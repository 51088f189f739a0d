using System;
using System.Collections.Generic;
using System.Globalization;

namespace TALRORO.Common.Util
{
    /// <summary>Conversions of text (or any value) that fall back to a default instead of throwing.</summary>
    public static class StringUtil
    {
        /// <summary>An int from a number or its text; numbers are rounded, unreadable text gives defaultValue.</summary>
        public static int StrToInt(object value, int defaultValue = 0)
        {
            double d;
            if (value is string || !TryNumber(value, out d))
            {
                int i;
                string s = value == null ? null : value.ToString().Trim();
                return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
            }
            if (d < int.MinValue || d > int.MaxValue)
                return defaultValue;
            return (int)Math.Round(d);
        }

        public static long StrToLong(object value, long defaultValue = 0)
        {
            double d;
            if (value is string || !TryNumber(value, out d))
            {
                long l;
                string s = value == null ? null : value.ToString().Trim();
                return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : defaultValue;
            }
            if (d < long.MinValue || d > long.MaxValue)
                return defaultValue;
            return (long)Math.Round(d);
        }

        public static double StrToDouble(object value, double defaultValue = 0)
        {
            double d;
            if (value is string || !TryNumber(value, out d))
            {
                string s = value == null ? null : value.ToString().Trim();
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
            }
            return d;
        }

        /// <summary>"true"/"false" in any case, or a number (non-zero is true); anything else gives defaultValue.</summary>
        public static bool StrToBool(object value, bool defaultValue)
        {
            if (value is bool)
                return (bool)value;
            string s = value == null ? null : value.ToString().Trim();
            bool b;
            if (bool.TryParse(s, out b))
                return b;
            long l;
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                return l != 0;
            return defaultValue;
        }

        /// <summary>Splits the text at separator and reads each part as an int (0 when unreadable); empty parts are left out.</summary>
        public static int[] StrToIntArray(string value, char separator)
        {
            List<int> list = new List<int>();
            if (string.IsNullOrEmpty(value))
                return list.ToArray();
            foreach (string part in value.Split(separator))
            {
                if (part.Trim().Length > 0)
                    list.Add(StrToInt(part, 0));
            }
            return list.ToArray();
        }

        /// <summary>A date/time from its text (invariant culture, e.g. "2020-01-02", "12:30:05",
        /// "01/02/2020 10:00:00", ISO 8601); DateTime.MinValue when unreadable.</summary>
        public static DateTime StrToDate(string value)
        {
            DateTime dt;
            if (!string.IsNullOrEmpty(value)
                && DateTime.TryParse(value.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>A full date/time sent by the server in UTC (e.g. "12/31/2020 11:59:59 PM"),
        /// returned as a UTC DateTime; DateTime.MinValue when unreadable.</summary>
        public static DateTime UTCStringFullToDate(object value)
        {
            DateTime dt;
            string s = value == null ? null : value.ToString().Trim();
            if (!string.IsNullOrEmpty(s)
                && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>The value escaped for a URL query (null gives "").</summary>
        public static object GetAPIEscapeDataString(string value)
        {
            return UriUtil.EscapeDataString(value);
        }

        /// <summary>Where MyLabel may break a line: after a punctuation mark, a symbol or a space.</summary>
        public static bool IsPunctuation(char c)
        {
            return char.IsPunctuation(c) || char.IsSymbol(c) || char.IsWhiteSpace(c);
        }

        private static bool TryNumber(object value, out double d)
        {
            d = 0;
            if (value == null || value is string || value is bool || value is char || !(value is IConvertible))
                return false;
            try
            {
                d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return !double.IsNaN(d) && !double.IsInfinity(d);
            }
            catch
            {
                return false;
            }
        }
    }
}
