/*
 * Starts the process by handing the one LorvoTorSvr instance to ServiceBase.Run, and owns the
 * shared configuration, stored as XML in CommonApplicationData\WellaNo\LorvoTorSvc\XML\config.xml.
 * Conf loads that file on first access and caches the object; callers change its properties and
 * then call SaveConfig to persist them. Saving writes a "~" temporary file that then replaces the
 * target. Reading returns null instead of throwing when the file is missing or unreadable. Errors
 * are logged to the Windows log rather than propagated.
 */
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using ServiceSharedInterface;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
namespace LorvoTorSvr
{
    static class Program
    {
        /// <summary>
        /// This field is built during static initialization, and its constructor already reads
        /// Conf, so the config file is loaded before Main runs.
        /// </summary>
        private static LorvoTorSvr vssserver = new LorvoTorSvr();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                ServicesToRun = new ServiceBase[] { vssserver };

                // Run blocks until the service has stopped; an exception from it is logged and
                // Main then returns.
                ServiceBase.Run(ServicesToRun);
            }
            catch (Exception ex)
            {
                WindowsLog.WriteErrorLog(ex.Message + " " + ex.StackTrace);
            }
        }

        public static void Stop()
        {
            try
            {
                // ServiceBase.Stop runs LorvoTorSvr.OnStop, so a call arriving through the WCF
                // close operation asks LorvoTor.exe to quit and closes the host.
                vssserver.Stop();
            }
            catch (Exception ex)
            {
                WindowsLog.WriteErrorLog(ex.Message + " " + ex.StackTrace);
            }
        }

        private static ServiceBase[] ServicesToRun;

        public const string XML_CONFPATH = "config.xml";
        public const string XML_FOLDER = "XML";

        public static void SaveConfig()
        {
            try
            {
                // With an empty username, Path.Combine skips that segment, so the file sits
                // directly in the XML folder.
                string filepath = GetUserFilePath("", Program.XML_CONFPATH);
                SaveXml(typeof(ProgramConfig), Program.Conf, filepath);
            }
            catch (Exception ex)
            {
                WindowsLog.WriteErrorLog(ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// The field has no initializer, so the instance loaded while vssserver is constructed is
        /// not reset by the later static initializers.
        /// </summary>
        private static ProgramConfig _conf;

        private static string _appdatapath = "";

        public static string GetUserFilePath(string username, string filename)
        {
            // AppDataPath ends with a backslash, so concatenating XML_FOLDER gives
            // ...\LorvoTorSvc\XML, and the full path is ...\LorvoTorSvc\XML\config.xml.
            return Path.Combine(AppDataPath + XML_FOLDER, username, filename);
        }

        public static string AppDataPath
        {
            get
            {
                // Empty or null means not yet computed (null while vssserver's constructor reads
                // Conf, before _appdatapath's initializer runs); after the first call the path is
                // cached. The trailing backslash is required because XML_FOLDER is appended by plain
                // concatenation.
                if (!string.IsNullOrEmpty(_appdatapath)) return _appdatapath;

                _appdatapath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\WellaNo\\LorvoTorSvc\\";
                if (!Directory.Exists(_appdatapath))
                {
                    CreateDirectoryRecursively(_appdatapath);
                }

                return _appdatapath;
            }
        }

        public static ProgramConfig Conf
        {
            get
            {
                if (_conf != null) return _conf;
                string confpath = GetUserFilePath("", Program.XML_CONFPATH);
                // ReadXml yields null both when the file does not exist and when it cannot be
                // deserialized, so either case falls through to building defaults.
                _conf = (ProgramConfig)ReadXml(typeof(ProgramConfig), confpath, System.IO.FileMode.Open);
                if (_conf != null) return _conf;
                if (_conf == null)
                {
                    _conf = new ProgramConfig();
                }
                _conf.UsernameSelneTor = String.Empty;
                _conf.PasswordSelneTor = String.Empty;
                _conf.IsSavePasswordSelneTor = true;
                // The defaults are written at once, so config.xml exists afterwards; a failed save
                // is only logged, and the in-memory defaults are still returned.
                SaveConfig();
                return _conf;
            }
        }

        public static void CreateDirectoryRecursively(string path)
        {
            // Each element is turned into the running prefix. Example: "C:\A\B\" splits into "C:",
            // "A", "B" and "", giving "C:", "C:\A", "C:\A\B" and "C:\A\B\", each created when
            // missing.
            string[] folders = path.Split('\\');
            for (int i = 0; i < folders.Length; i++)
            {
                if (i > 0) folders[i] = folders[i - 1] + "\\" + folders[i];
                if (!Directory.Exists(folders[i]))
                {
                    Directory.CreateDirectory(folders[i]);
                }
            }
        }

        /// <summary>
        /// Writes to a "~" copy in the same folder and replaces the target only after serialization
        /// succeeds, so a failed write leaves the old file intact. Example: "...\XML\config.xml" is
        /// written as "...\XML\~config.xml". fileName must contain a directory separator. A serialization
        /// error is only logged and still returns true; false means an exception escaped.
        /// </summary>
        public static bool SaveXml(Type type, object contentobj, string fileName, System.IO.FileMode fm = System.IO.FileMode.Create)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                // Without a separator, LastIndexOf returns -1 and Substring throws, and the outer
                // catch turns that into a false result.
                string directory = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar));
                string newfile = "~" + fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }

                newfile = directory + Path.DirectorySeparatorChar + newfile;
                bool saved = false;

                // FileShare.None keeps others off the temporary file while it is written, and
                // WriteThrough sends writes through to disk. With the default FileMode.Create, an
                // existing temporary file is truncated.
                using (System.IO.FileStream writer = new System.IO.FileStream(newfile, fm, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None, 8192, System.IO.FileOptions.WriteThrough))
                {
                    try
                    {
                        using (System.IO.StreamWriter textwriter = new System.IO.StreamWriter(writer))
                        {
                            writer.Position = 0;
                            serializer.Serialize(textwriter, contentobj);
                            textwriter.Close();
                        }

                        saved = true;
                    }
                    catch (System.Exception exc)
                    {
                        WindowsLog.WriteErrorLog(exc.Message + " " + exc.StackTrace);
                    }
                    writer.Close();
                }

                if (saved)
                {
                    // File.Move throws when the destination exists, so the old file is deleted
                    // first; a failure between the two calls leaves only the "~" file.
                    if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                    System.IO.File.Move(newfile, fileName);
                }

                return true;
            }
            catch (System.Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " " + exc.StackTrace);
                return false;
            }

        }

        public static object ReadXml(Type type, string fileName, System.IO.FileMode fm = System.IO.FileMode.Open)
        {
            object item = null;

            try
            {
                // A missing file skips deserializing entirely, and null is returned.
                if (System.IO.File.Exists(fileName))
                {

                    XmlSerializer serializer = new XmlSerializer(type);

                    using (System.IO.FileStream reader = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        return ReadXml(type, reader);
                    }

                }

            }
            catch (System.Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " " + exc.StackTrace);
            }

            return item;
        }

        /// <summary>
        /// The method takes ownership of the stream: it is disposed before returning, whether or
        /// not deserialization succeeds.
        /// </summary>
        public static object ReadXml(Type type, System.IO.Stream stream)
        {
            object item = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (System.IO.Stream reader = stream)
                {

                    try
                    {
                        // Rewinding requires a seekable stream; a non-seekable one throws here
                        // and, like malformed XML, is logged and yields null.
                        reader.Position = 0;
                        using (System.IO.TextReader textreader = new System.IO.StreamReader(reader))
                        {
                            item = serializer.Deserialize(textreader);
                            textreader.Close();
                        }

                    }
                    catch (Exception exc)
                    {
                        WindowsLog.WriteErrorLog(exc.Message + " " + exc.StackTrace);
                    }

                }
            }
            catch (System.Exception exc)
            {
                WindowsLog.WriteErrorLog(exc.Message + " " + exc.StackTrace);
            }

            return item;
        }
    }

}
