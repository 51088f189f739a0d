using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TALRORO.Common.Util
{
    public static class FileSystemUtil
    {
        /// <summary>
        /// Copies the files of sourceDir into destDir.
        /// recursive: also the sub folders; overwrite: replace files already there (otherwise they are kept);
        /// createDestination: create destDir when missing (otherwise nothing is copied then);
        /// skipAttributes: files with any of these attributes are left out (0 = none).
        /// A missing sourceDir copies nothing.
        /// </summary>
        public static void CopyAllFiles(string sourceDir, string destDir, bool recursive, bool overwrite, bool createDestination, FileAttributes skipAttributes)
        {
            if (!Directory.Exists(sourceDir))
                return;
            if (!Directory.Exists(destDir))
            {
                if (!createDestination)
                    return;
                Directory.CreateDirectory(destDir);
            }
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                if (skipAttributes != 0 && (File.GetAttributes(file) & skipAttributes) != 0)
                    continue;
                string target = Path.Combine(destDir, Path.GetFileName(file));
                if (File.Exists(target) && !overwrite)
                    continue;
                File.Copy(file, target, true);
            }
            if (!recursive)
                return;
            foreach (string dir in Directory.GetDirectories(sourceDir))
            {
                if (skipAttributes != 0 && (File.GetAttributes(dir) & skipAttributes) != 0)
                    continue;
                CopyAllFiles(dir, Path.Combine(destDir, Path.GetFileName(dir)), true, overwrite, true, skipAttributes);
            }
        }

        /// <summary>Deletes the file when it exists, read-only or not; a failure is logged.</summary>
        public static void DeleteFile(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return;
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        /// <summary>The parent of a cloud path written with '\': "\A\B" gives "\A", "\A" gives "\", "A" gives "".</summary>
        public static string GetParnetFolderPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            string p = path.Length > 1 ? path.TrimEnd('\\') : path;
            int idx = p.LastIndexOf('\\');
            if (idx < 0)
                return "";
            if (idx == 0)
                return "\\";
            return p.Substring(0, idx);
        }

        /// <summary>Creates the folder when missing and gives Everyone full control of it, inherited
        /// by its files and sub folders. Where ACLs are not supported (Mono) only the folder is made.</summary>
        public static void SetFullControlPermissionsToEveryone(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return;
                DirectoryInfo di = new DirectoryInfo(path);
                DirectorySecurity security = di.GetAccessControl();
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                security.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                di.SetAccessControl(security);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }
    }
}
