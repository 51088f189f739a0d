/*
 * Fronts the cloud API through one shared instance, whose public methods each build a request
 * object and hand it to one of three dispatchers. Start sends on the calling thread, and
 * StartThread sends on a new background thread. Wait blocks on an event until the reply callback
 * fires or the timeout passes. Each dispatcher attaches the request's ActionCallback before
 * calling SendRequestToServer, because the reply reaches the caller through that callback. Folder
 * listings come back as ObjItemBase lists and pass through ToObjItems, so callers receive ObjItem
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TALRORO.APILibrary.API;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;

namespace TALRORO.APILibrary
{
    /// <summary>
    /// The program's entry to the cloud API. API*/Thread* calls return at once and call back on a
    /// worker thread; SyncAPI* calls wait for the reply (a callback given to one runs before it returns).
    /// </summary>
    public class APIUtil
    {
        /// <summary>
        /// Created eagerly by the static initializer, and the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly APIUtil instance = new APIUtil();

        /// <summary>How long a SyncAPI* call waits for its reply.</summary>
        private const int SyncTimeoutMs = 120000;

        public static APIUtil Instance
        {
            get { return instance; }
        }

        private APIUtil()
        {
        }

        /// <summary>Names the program ("LorvoTor/1.2.3.4 (Microsoft Windows NT ...; Store)") in every request.</summary>
        public static void SetUserAgent(AssemblyInfomation info, bool runningInStore)
        {
            global::TALRORO.Common.APIUtil.APIConfigBase.UserAgent = string.Format("{0}/{1} ({2}{3})",
                info.Name, info.Version, Environment.OSVersion, runningInStore ? "; Store" : "");
        }

        private static void Start<T>(APIBase<T> api, Action<FuncResult<T>> callback)
        {
            // The callback must be attached before sending, because the request is sent right here
            // on the caller's thread.
            api.ActionCallback = callback;
            api.SendRequestToServer();
        }

        private static void StartThread<T>(APIBase<T> api, Action<FuncResult<T>> callback)
        {
            api.ActionCallback = callback;
            // The thread is a background thread, so a pending request does not keep the process
            // alive at exit. This call returns as soon as the thread starts.
            new Thread(api.SendRequestToServer) { IsBackground = true }.Start();
        }

        private static FuncResult<T> Wait<T>(APIBase<T> api)
        {
            FuncResult<T> result = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // Captures the reply and releases the waiting thread. If SendRequestToServer
                // replies before it returns, the event is already set and WaitOne returns at once.
                api.ActionCallback = r =>
                {
                    result = r;
                    done.Set();
                };
                api.SendRequestToServer();
                if (!done.WaitOne(SyncTimeoutMs))
                {
                    // Detaches the callback before the using block disposes the event. A failure
                    // carrying the network-error text is returned in place of the missing reply.
                    api.ActionCallback = null;
                    return new FuncResult<T>() { Result = false, Description = DictUtil.GetResource("API.Network.Error") };
                }
            }
            // Holds whatever the callback delivered, which may itself report a failure.
            return result;
        }

        private static FuncResult<List<ObjItem>> ToObjItems(FuncResult<List<ObjItemBase>> r)
        {
            FuncResult<List<ObjItem>> ret = new FuncResult<List<ObjItem>>()
            {
                Result = r.Result,
                Description = r.Description,
                status = r.status
            };
            // A null list stays null in the copy. Otherwise each item is copied into a new
            // ObjItem, so three bases give three ObjItems in the same order.
            if (r.ObjValue != null)
            {
                ret.ObjValue = r.ObjValue.ConvertAll(o => new ObjItem(o));
            }
            return ret;
        }

        private static APIGetFileFolderList FolderList(string path, bool isCamera)
        {
            // APIGetCameraList is used through its APIGetFileFolderList base. The fixed arguments
            // of the file listing are passed as they stand.
            return isCamera ? new APIGetCameraList(path) : new APIGetFileFolderList(path, 2, false, 0, 3000);
        }

        public void ThreadAPILogon(string username, string password, bool isEncrypted, Action<FuncResult<bool>> callback)
        {
            StartThread(new APILogon(username, password, isEncrypted), callback);
        }

        public void ThreadAPISignUpNewUser(string username, string password, string email, string firstName, string lastName, Action<FuncResult<bool>> callback)
        {
            StartThread(new APISignUpNewUser(username, password, email, firstName, lastName), callback);
        }

        public void ThreadAPISendEmail(string to, string subject, string body, Action<FuncResult<bool>> callback)
        {
            StartThread(new APISendEmail(to, subject, body), callback);
        }

        public void ThreadAPIUploadDropbox(string path, List<UploadFileInfo> files, Action<ProgressInfo> progress, bool overwrite, Action<FuncResult<bool>> callback, CancellationToken token)
        {
            // This method only hands on the token and the progress action. Any cancelling or
            // progress reporting happens inside the request.
            StartThread(new APIUploadDropbox(path, files, progress, overwrite, token), callback);
        }

        public void APIUpdatePassword(EnumPasswordType type, string oldPassword, string newPassword, Action<FuncResult<bool>> callback)
        {
            Start(new APIUpdatePassword(type, oldPassword, newPassword), callback);
        }

        /// <summary>The camera folders under path.</summary>
        public void APIGetCameraList(string path, Action<FuncResult<List<ObjItem>>> callback)
        {
            APIGetFileFolderList(path, true, callback);
        }

        /// <summary>The files and folders under path, of the camera storage when isCamera is set.</summary>
        public void APIGetFileFolderList(string path, bool isCamera, Action<FuncResult<List<ObjItem>>> callback)
        {
            Start(FolderList(path, isCamera), r =>
            {
                // When no callback was given, the wrapper skips the conversion entirely.
                if (callback != null)
                    callback(ToObjItems(r));
            });
        }

        /// <summary>Makes folder subFolderName in obj.ObjPath, or (subFolderName empty) renames obj to obj.ObjName.</summary>
        public void APINewEditFolder(ObjItem obj, string subFolderName, Action<FuncResult<bool>> callback)
        {
            Start(new APINewEditFolder(obj, subFolderName), callback);
        }

        public void APIDeleteFolder(string path, bool isCamera, Action<FuncResult<bool>> callback)
        {
            Start(new APIDeleteFolder(path, isCamera), callback);
        }

        public void APIDoneStoreComments(string version, Action<FuncResult<bool>> callback)
        {
            Start(new APIDoneStoreComments(version), callback);
        }

        public void SyncAPIGetShareListDetail(string path, Action<FuncResult<List<ShareListDetail>>> callback)
        {
            // Blocks for up to SyncTimeoutMs, then runs the callback on this same thread, so the
            // callback has finished when the method returns.
            FuncResult<List<ShareListDetail>> r = Wait(new APIGetShareListDetail(path));
            if (callback != null)
                callback(r);
        }

        public FuncResult<AccountBalance4Camera> SyncAPIGetAccountBalance4Camera(EnumCameraType type)
        {
            return Wait(new APIGetAccountBalance4Camera(type));
        }

        public FuncResult<AccountBalance> SyncAPIGetAccountBalance()
        {
            return Wait(new APIGetAccountBalance());
        }

        /// <summary>The folders at the root of the camera (isCamera) or file storage.</summary>
        public FuncResult<List<ObjItem>> SyncAPIGetCamereList(bool isCamera)
        {
            // The literal is a single backslash, which stands for the root of the chosen storage.
            return ToObjItems(Wait(FolderList("\\", isCamera)));
        }

        public FuncResult<Category> SyncAPIGetCategoryID()
        {
            return Wait(new APIGetCategoryID());
        }

        /// <summary>Makes or updates a share from the "&amp;folderPath=...&amp;shareID=..." list.</summary>
        public FuncResult<EditShare> SyncAPIGetEditshare(string query)
        {
            return Wait(new APIEditShare(query));
        }

        public FuncResult<Sharedetails> SyncAPIGetsharedetails(long shareID)
        {
            return Wait(new APIGetShareDetails(shareID));
        }

        public FuncResult<DeleteShare> SyncAPIDeleteShare(long shareID)
        {
            return Wait(new APIDeleteShare(shareID));
        }

        /// <summary>Asks the service which host serves this program and sets WellaNoSystem.Host to it.</summary>
        public FuncResult<bool> SyncAPIRedirect()
        {
            // As with every SyncAPI* call, a timeout yields Result false rather than an exception.
            return Wait(new APIRedirect());
        }

        public FuncResult<bool> SyncAPIRequestWebDevicesId(string username, string webDeviceId)
        {
            return Wait(new APIRequestWebDevicesId(username, webDeviceId));
        }

        /// <summary>The newest version of this program (Key) and its zip's URL (Value).</summary>
        public FuncResult<KeyValuePair<string, string>> SyncAPIGetLatestVersion()
        {
            return Wait(new APIGetLatestVersion());
        }
    }
}
