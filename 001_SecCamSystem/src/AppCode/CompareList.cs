using System;
using System.IO;
using System.Linq;

namespace SecCamSystem.AppCode
{
    public static class CompareList
    {
        /// <summary>
        /// Orders a day's hour folders ("00" to "23") by hour; folders whose name is not an hour
        /// come last, by name.
        /// </summary>
        public static void OrderByFolderHour(ref DirectoryInfo[] dirs)
        {
            dirs = dirs.OrderBy(d => { int h; return int.TryParse(d.Name, out h) ? h : int.MaxValue; })
                       .ThenBy(d => d.Name, StringComparer.Ordinal)
                       .ToArray();
        }
    }
}
