/*
 * Builds a static table once, on first use, mapping each static property name of AppResource to
 * its text, and answers lookups by key; an unknown key returns the literal string "null".
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using SecCamSystem.Resources;

namespace SecCamSystem.AppCode
{
    public class ResTextManager
    {
        private static StringDictionary strDict = null;

        static ResTextManager()
        {
            strDict = new StringDictionary();
            foreach (PropertyInfo pro in typeof(AppResource).GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A property whose value is null is stored as an empty string.
                strDict.Add(pro.Name, pro.GetValue(null, null) == null?"": pro.GetValue(null, null).ToString());
            }
        }

        public static String TryGetValue(String key)
        {
            if (strDict.ContainsKey(key.ToLower()))
            {
                return strDict[key];
            }
            else
            {
                return "null";
            }
        }
    }
}
