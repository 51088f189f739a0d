using System;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using TALRORO.Common.Util;

namespace SecCamSystem.AppCode
{
    /// <summary>File deletion that follows the setting "delete to the recycle bin".</summary>
    public static class FileOperations
    {
        /// <summary>Deletes the file (to the recycle bin when so set); true when it is gone.</summary>
        public static bool Delete(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            try
            {
                if (MainForm.Conf != null && MainForm.Conf.IsDeleteToRecycleBin)
                {
                    FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                else
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
            return !File.Exists(path);
        }
    }
}
