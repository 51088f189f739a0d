using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace TALRORO.Common.Util
{
    /// <summary>
    /// Settings and texts of Dict.xml in the program folder:
    /// &lt;dict&gt;&lt;value key="host"&gt;...&lt;/value&gt;&lt;resource key="API.Error"&gt;...&lt;/resource&gt;&lt;/dict&gt;.
    /// The file is read once, on first use.
    /// </summary>
    public static class DictUtil
    {
        private static DictFile dict;

        private static DictFile Dict
        {
            get
            {
                if (dict == null)
                    dict = DictFile.Read(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dict.xml"));
                return dict;
            }
        }

        /// <summary>The value of a setting, or null when it is not in the file.</summary>
        public static string GetValue(string key)
        {
            return Dict.GetValue(key);
        }

        /// <summary>The value of a setting, or defaultValue when it is not in the file.</summary>
        public static string GetValueWithDefault(string key, string defaultValue)
        {
            return Dict.GetValue(key) ?? defaultValue;
        }

        /// <summary>The text of a resource; the key itself when it is not in the file.</summary>
        public static string GetResource(string key)
        {
            return Dict.GetResource(key) ?? key;
        }
    }

    /// <summary>The entries of one dictionary file.</summary>
    internal sealed class DictFile
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private readonly Dictionary<string, string> resources = new Dictionary<string, string>();

        internal static DictFile Read(string path)
        {
            DictFile file = new DictFile();
            try
            {
                if (!File.Exists(path))
                    return file;
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    XmlElement el = node as XmlElement;
                    if (el == null || !el.HasAttribute("key"))
                        continue;
                    if (el.Name == "value")
                        file.values[el.GetAttribute("key")] = el.InnerText;
                    else if (el.Name == "resource")
                        file.resources[el.GetAttribute("key")] = el.InnerText;
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            return file;
        }

        internal string GetValue(string key)
        {
            string v;
            return key != null && values.TryGetValue(key, out v) ? v : null;
        }

        internal string GetResource(string key)
        {
            string v;
            return key != null && resources.TryGetValue(key, out v) ? v : null;
        }
    }
}
