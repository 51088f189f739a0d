using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TALRORO.Common.Util
{
    public static class XMLUtil
    {
        /// <summary>Reads an object of the given type from an XML file; null when the file is missing or unreadable.</summary>
        public static object ReadXml(Type type, string path, FileMode mode)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return null;
                using (FileStream fs = new FileStream(path, mode, FileAccess.Read, FileShare.ReadWrite))
                {
                    return new XmlSerializer(type).Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
                return null;
            }
        }

        /// <summary>Writes the object as XML to the file, creating its folder when missing.</summary>
        public static void SaveXml(Type type, object obj, string path, FileMode mode)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            using (FileStream fs = new FileStream(path, mode, FileAccess.Write, FileShare.Read))
            {
                new XmlSerializer(type).Serialize(fs, obj);
            }
        }

        /// <summary>The first element under node (depth first, node included) whose local name is
        /// name, whatever its namespace prefix; null when none.</summary>
        public static XmlNode SearchNode(XmlNode node, string name)
        {
            if (node == null)
                return null;
            if (node.NodeType == XmlNodeType.Element && node.LocalName == name)
                return node;
            foreach (XmlNode child in node.ChildNodes)
            {
                XmlNode found = SearchNode(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Walks a path of local names ("Envelope/Body/Fault") down from node, one child
        /// element per step, ignoring namespace prefixes; null when a step is missing.</summary>
        public static XmlNode SearchNodeByPath(XmlNode node, string path)
        {
            if (node == null || path == null)
                return null;
            XmlNode current = node;
            foreach (string step in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XmlNode next = null;
                foreach (XmlNode child in current.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.LocalName == step)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }
    }
}
