using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using TALRORO.Common;
using TALRORO.Common.APIUtil;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary.API
{
    /// <summary>
    /// The request/response machinery of every cloud API call. The wire format (stubs/WebApiServer
    /// speaks the same):
    /// - Request: GET, or POST (application/x-www-form-urlencoded) when there is a body, to
    ///   WellaNoSystem.UrlBase + path; "sesID" in the query carries the session; the User-Agent is
    ///   APIConfigBase.UserAgent. Values are escaped with UriUtil.EscapeDataString.
    /// - Reply: UTF-8 text "KEY=value&amp;KEY=value" with percent-escaped values; keys are read in
    ///   upper case into mapResults (RETURN_STATUS, RETURN_SESSIONID...). RETURN_STATUS "0" is
    ///   success and "1" means not logged on; a failed call may say why in RETURN_STATUSDESCR.
    /// - Repeated records: the first record's keys carry no suffix, the next ones "_1", "_2"...;
    ///   RETURN_&lt;KEY&gt;_NUM holds the number of records.
    /// - With "wellanozip=true" in the request the reply is gzip compressed; a GetCustStream
    ///   override recognises it by its first two bytes (1F 8B).
    /// - The reply is read, and ActionCallback called, on a thread-pool thread, never the UI thread.
    /// </summary>
    public abstract class APIBase<T>
    {
        /// <summary>Called once with the outcome of the call.</summary>
        public Action<FuncResult<T>> ActionCallback { get; set; }

        /// <summary>The RETURN_* keys of the last reply.</summary>
        protected Dictionary<string, string> mapResults = new Dictionary<string, string>();

        private string mSesID;

        /// <summary>The session sent with the call; WellaNoSystem's unless set.</summary>
        public string SesID
        {
            get { return mSesID ?? WellaNoSystem.Instance.SessionID; }
            set { mSesID = value; }
        }

        public abstract void SendRequestToServer();

        /// <summary>Handles the reply; fRet.Result is false when no reply came.</summary>
        protected virtual void EndRequestToServer(FuncResult<bool> fRet)
        {
            endRequestToServer(fRet);
        }

        /// <summary>Reads the data of a successful reply into fres (the base marks it successful).</summary>
        protected virtual void GetValueFromServer(FuncResult<T> fres)
        {
            fres.Result = true;
        }

        /// <summary>The stream the reply is read from; overrides may unpack it.</summary>
        protected virtual Stream GetCustStream(Stream resStream)
        {
            return resStream;
        }

        /// <summary>UrlBase + path; with withAppID the query starts with the program's id and language.</summary>
        protected string GetBaseUrl(string path, bool withAppID)
        {
            string url = WellaNoSystem.Instance.UrlBase + path;
            if (withAppID)
            {
                url += "?appID=" + UriUtil.EscapeDataString(WellaNoSystem.Instance.AppID)
                    + "&lang=" + UriUtil.EscapeDataString(WellaNoSystem.Instance.Language);
            }
            return url;
        }

        /// <summary>UrlBase + path + "?sesID=..."; further values are appended with "&amp;".</summary>
        protected string GetBaseUrlWithSessionID(string path)
        {
            return WellaNoSystem.Instance.UrlBase + path + "?sesID=" + UriUtil.EscapeDataString(SesID);
        }

        /// <summary>Sends the request on a thread-pool thread; post is the form body (empty: GET).</summary>
        protected void BeginSendRequest(string url, string post)
        {
            byte[] body = string.IsNullOrEmpty(post) ? null : Encoding.UTF8.GetBytes(post);
            Send(url, body == null ? null : new MemoryStream(body), body == null ? 0 : body.Length,
                "application/x-www-form-urlencoded", null, CancellationToken.None);
        }

        /// <summary>Sends content (length bytes) as the request body, telling progress the bytes
        /// sent so far; a cancelled token ends the call unsuccessfully.</summary>
        protected void BeginSendRequest(string url, Stream content, long length, Action<long> progress, CancellationToken token)
        {
            Send(url, content, length, "application/octet-stream", progress, token);
        }

        private void Send(string url, Stream content, long length, string contentType, Action<long> progress, CancellationToken token)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                FuncResult<bool> fRet = new FuncResult<bool>();
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.UserAgent = APIConfigBase.UserAgent;
                    if (content != null)
                    {
                        req.Method = "POST";
                        req.ContentType = contentType;
                        req.ContentLength = length;
                        req.AllowWriteStreamBuffering = false;
                        Stream rs = req.GetRequestStream();
                        try
                        {
                            byte[] buf = new byte[65536];
                            long sent = 0;
                            int n;
                            while (sent < length && (n = content.Read(buf, 0, (int)Math.Min(buf.Length, length - sent))) > 0)
                            {
                                if (token.IsCancellationRequested)
                                {
                                    // Abort, so the server never takes a part for the whole.
                                    req.Abort();
                                    break;
                                }
                                rs.Write(buf, 0, n);
                                sent += n;
                                if (progress != null)
                                    progress(sent);
                            }
                        }
                        finally
                        {
                            try
                            {
                                rs.Close();
                            }
                            catch (Exception) when (token.IsCancellationRequested)
                            {
                            }
                        }
                        token.ThrowIfCancellationRequested();
                    }
                    using (WebResponse res = req.GetResponse())
                    using (Stream s = GetCustStream(res.GetResponseStream()))
                    using (StreamReader reader = new StreamReader(s, Encoding.UTF8))
                    {
                        ReadReply(reader.ReadToEnd());
                    }
                    fRet.Result = true;
                }
                catch (OperationCanceledException)
                {
                    fRet.Description = DictUtil.GetResource("API.Canceled");
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                    fRet.Description = DictUtil.GetResource("API.Network.Error");
                }
                try
                {
                    EndRequestToServer(fRet);
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            });
        }

        private void ReadReply(string text)
        {
            mapResults.Clear();
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                mapResults[pair.Substring(0, eq).Trim().ToUpperInvariant()] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
        }

        /// <summary>The usual handling: status 0 reads the data, any other status fails with the
        /// server's reason; then ActionCallback.</summary>
        protected void endRequestToServer(FuncResult<bool> fRet)
        {
            FuncResult<T> retValue = new FuncResult<T>();
            string val;
            if (!fRet.Result)
            {
                retValue.Description = fRet.Description;
            }
            else if (!mapResults.TryGetValue("RETURN_STATUS", out val))
            {
                retValue.Description = DictUtil.GetResource("API.ServerUnknowError");
            }
            else
            {
                retValue.status = StringUtil.StrToInt(val, -1);
                fRet.status = retValue.status;
                if (val == "0")
                {
                    try
                    {
                        GetValueFromServer(retValue);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.LogError(ex);
                        retValue.Result = false;
                        retValue.Description = DictUtil.GetResource("API.ServerUnknowError");
                    }
                }
                else
                {
                    retValue.Description = GetStatusDescription(val);
                }
            }

            if (ActionCallback != null)
            {
                ActionCallback(retValue);
            }
        }

        /// <summary>The value of RETURN_&lt;key&gt;, or null.</summary>
        protected string GetReturnValue(string key)
        {
            string v;
            return mapResults.TryGetValue("RETURN_" + key, out v) ? v : null;
        }

        /// <summary>The number of repeated records whose keys start with RETURN_&lt;key&gt;.</summary>
        protected int GetRecordCount(string key)
        {
            string v = GetReturnValue(key + "_NUM");
            if (v != null)
                return StringUtil.StrToInt(v, 0);
            return GetReturnValue(key) != null ? 1 : 0;
        }

        /// <summary>RETURN_&lt;key&gt; of record index (0 unsuffixed, then _1, _2...), or null.</summary>
        protected string GetRecordValue(string key, int index)
        {
            return GetReturnValue(index == 0 ? key : key + "_" + index);
        }

        /// <summary>The text for a failed status: not logged on, the server's reason, or API.Error.</summary>
        protected string GetStatusDescription(string status)
        {
            string descr;
            if (status == "1")
                return DictUtil.GetResource("API.NotLogOn");
            if (mapResults.TryGetValue("RETURN_STATUSDESCR", out descr) && !string.IsNullOrEmpty(descr))
                return descr;
            return DictUtil.GetResource("API.Error");
        }
    }
}
