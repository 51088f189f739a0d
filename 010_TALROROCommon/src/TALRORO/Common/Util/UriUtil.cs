using System;

namespace TALRORO.Common.Util
{
    public static class UriUtil
    {
        /// <summary>The text escaped for a URL (RFC 3986); null gives "".</summary>
        public static string EscapeDataString(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Uri.EscapeDataString(value);
        }

        /// <summary>Escapes each value; the result is the argument list of one string.Format call
        /// ("a={0}&amp;b={1}").</summary>
        public static object[] EscapeDataString(params string[] values)
        {
            object[] result = new object[values == null ? 0 : values.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = EscapeDataString(values[i]);
            return result;
        }
    }
}
