/*
 * APISendEmail posts one form. APIUploadDropbox chains uploads: SendRequestToServer starts at
 * index 0, and each reply comes back through the overridden EndRequestToServer. While replies
 * succeed and no cancel is requested, that override sends the next file; otherwise it hands off to
 * the common endRequestToServer, so ActionCallback fires once for the whole batch. mIndex is the
 * state shared by SendFile and EndRequestToServer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>Has the service send an email from the signed-in account.</summary>
    public class APISendEmail : APIBase<Boolean>
    {
        String mTo, mSubject, mBody;

        public APISendEmail(string to, string subject, string body)
        {
            mTo = to;
            mSubject = subject;
            mBody = body;
        }

        public override void SendRequestToServer()
        {
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_SendEmail);
            // The three escaped values form the body, so BeginSendRequest sends a form POST.
            string post = string.Format("to={0}&subject={1}&body={2}", UriUtil.EscapeDataString(mTo, mSubject, mBody));
            this.BeginSendRequest(url, post);
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.Successful");
        }
    }

    /// <summary>
    /// Uploads files one after another into the support drop box folder named by path, reporting
    /// progress; the first failure or a cancel ends the call.
    /// </summary>
    public class APIUploadDropbox : APIBase<Boolean>
    {
        String mPath;
        List<UploadFileInfo> mFiles;
        Action<ProgressInfo> mProgress;
        bool mOverwrite;
        CancellationToken mToken;
        int mIndex;

        public APIUploadDropbox(string path, List<UploadFileInfo> files, Action<ProgressInfo> progress, bool overwrite, CancellationToken token)
        {
            mPath = path;
            // A null list is treated as empty, so the call completes at once.
            mFiles = files ?? new List<UploadFileInfo>();
            mProgress = progress;
            mOverwrite = overwrite;
            mToken = token;
        }

        public override void SendRequestToServer()
        {
            // Reset so that sending the same instance again restarts at the first file.
            mIndex = 0;
            if (mFiles.Count == 0)
            {
                // Nothing to upload: done at once.
                if (ActionCallback != null)
                    ActionCallback(new FuncResult<Boolean>() { Result = true, ObjValue = true });
                // Returning here keeps SendFile from indexing mFiles[0] on an empty list.
                return;
            }
            SendFile();
        }

        void SendFile()
        {
            UploadFileInfo file = mFiles[mIndex];
            // createtime is converted to UTC and formatted as month/day/year with a 12-hour clock
            // and AM/PM; the invariant culture keeps the text independent of local settings.
            string url = this.GetBaseUrlWithSessionID(APIURLsPool.API_UploadDropbox)
                + string.Format("&path={0}&filename={1}", UriUtil.EscapeDataString(mPath, file.FileName))
                + "&overwrite=" + (mOverwrite ? "true" : "false")
                + "&compressed=" + (file.FileContentCompressed ? "true" : "false")
                + "&createtime=" + UriUtil.EscapeDataString(file.CreateTime.ToUniversalTime().ToString("MM/dd/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
            Stream content = file.FileStreamReader;
            // Only the rest of the stream from its current position is sent: a 1000-byte stream at
            // position 200 sends 800 bytes, and progress reports 800 as TotalBytes.
            long length = content.Length - content.Position;
            Action<long> progress = null;
            if (mProgress != null)
            {
                // The lambda captures this file's name and length, so the progress it reports
                // stays tied to that upload.
                progress = sent => mProgress(new ProgressInfo() { FileName = file.FileName, SentBytes = sent, TotalBytes = length });
            }
            // Sent as an octet-stream body; the token is checked between 64 KB chunks.
            this.BeginSendRequest(url, content, length, progress, mToken);
        }

        override protected void EndRequestToServer(FuncResult<Boolean> fRet)
        {
            // With 3 files, a good reply for file 0 sets mIndex to 1; after file 2, mIndex + 1 = 3
            // is not below 3, so control goes to endRequestToServer. The STATUS lookup reads
            // RETURN_STATUS.
            if (fRet.Result && GetReturnValue("STATUS") == "0" && mIndex + 1 < mFiles.Count && !mToken.IsCancellationRequested)
            {
                mIndex++;
                SendFile();
                return;
            }
            // Reports the last reply read, so a failure mid-batch reaches ActionCallback with that
            // reply's status and reason.
            this.endRequestToServer(fRet);
        }

        override protected void GetValueFromServer(FuncResult<Boolean> fres)
        {
            base.GetValueFromServer(fres);
            fres.ObjValue = true;
            fres.Description = DictUtil.GetResource("API.Successful");
        }
    }
}
