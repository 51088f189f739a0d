/*
 * Loads assemblies shipped as embedded resources of the running executable and caches them by full
 * name so an AssemblyResolve handler can hand them out. Load first tries to load the resource
 * bytes from memory. Only if that throws does it write the bytes to the temp folder and load that
 * file, reusing an existing copy whose SHA-1 hash matches. Get reads the same static cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace AutoUpdate
{
    public class EmbeddedAssembly
    {
        /// <summary>
        /// Shared cache keyed by Assembly.FullName and created lazily by Load, so Get returns null
        /// before any Load.
        /// </summary>
        static Dictionary<string, Assembly> dic = null;
        public static void Load(string embeddedResource, string fileName)
        {
            if (dic == null)
                dic = new Dictionary<string, Assembly>();

            byte[] ba = null;
            Assembly asm = null;

            using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
            {
                if (stm == null)
                    throw new Exception(embeddedResource + " is not found in Embedded Resources.");

                // Reads the whole resource into one array, which is also what the SHA-1 fallback
                // below hashes.
                ba = new byte[(int)stm.Length];
                stm.Read(ba, 0, (int)stm.Length);
                try
                {
                    asm = Assembly.Load(ba);
                    dic.Add(asm.FullName, asm);
                    return;
                }
                catch
                {
                }
            }

            bool fileOk = false;
            string tempFile = "";

            // Comparing hashes avoids rewriting the temp file when an identical copy exists; a
            // different file with the same name is overwritten.
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                string fileHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);

                // The file sits directly in the user temp folder under fileName, so later runs
                // find and reuse it.
                tempFile = Path.GetTempPath() + fileName;

                if (File.Exists(tempFile))
                {
                    byte[] bb = File.ReadAllBytes(tempFile);
                    string tempFileHash = BitConverter.ToString(sha1.ComputeHash(bb)).Replace("-", string.Empty);

                    if (fileHash == tempFileHash)
                    {
                        fileOk = true;
                    }
                    else
                    {
                        fileOk = false;
                    }
                }
                else
                {
                    fileOk = false;
                }
            }

            if (!fileOk)
            {
                File.WriteAllBytes(tempFile, ba);
            }

            asm = Assembly.LoadFile(tempFile);
            dic.Add(asm.FullName, asm);
        }

        /// <summary>
        /// Returns the cached assembly for an exact full-name match, or null so the runtime carries
        /// on with its normal failure.
        /// </summary>
        public static Assembly Get(string assemblyFullName)
        {
            if (dic == null || dic.Count == 0)
                return null;

            if (dic.ContainsKey(assemblyFullName))
            {
                return dic[assemblyFullName];
            }
            else
            {
                return null;
            }
        }
    }
}
