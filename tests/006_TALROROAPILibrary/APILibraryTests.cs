using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using TALRORO.APILibrary;
using TALRORO.APILibrary.API;
using TALRORO.Common;
using TALRORO.Common.Enums;
using TALRORO.Common.Util;
using TALRORO.WindowsPhoneDataEntities.MOD;
using WebApiServer;
using Xunit;

namespace Tests.APILibraryTests
{
    // The cloud web API stand-in on a free port with an empty data folder, and one active user, alice.
    public sealed class ApiStandIn : IDisposable
    {
        /// <summary>
        /// A fresh temporary folder for each fixture; the outbox, dropbox and users folders the
        /// tests read all lie under it.
        /// </summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), "webapi_" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        public readonly string AliceSession;
        public readonly long AliceId;
        readonly ApiServer server;

        public ApiStandIn()
        {
            // Where the program's settings look for the web API (Dict.xml host; thumbnailhost too).
            Port = new Uri(DictUtil.GetValue("host")).Port;
            server = new ApiServer(Data, Port);
            server.Start();
            // As Program.Main starts it (SSL on): the host setting names http, so http stays.
            ServicePointManager.DefaultConnectionLimit = 1000;
            WellaNoSystem.Instance.StartApp("", "http://127.0.0.1:" + Port, "key", "102", true, true);
            // A sign-up only allows logon after its activation link has been fetched, as the
            // not-activated test shows.
            SignUpAndActivate("alice", "Alice#2024", "alice@example.test");
            Assert.True(Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("alice", "Alice#2024", false, cb)).Result);
            // Kept so that each test's constructor can switch back to this session.
            AliceSession = WellaNoSystem.Instance.SessionID;
            AliceId = WellaNoSystem.Instance.Customer.CustomerID;
        }

        public static FuncResult<T> Call<T>(Action<Action<FuncResult<T>>> start)
        {
            // Turns a callback-style call into a blocking one: the callback stores the result
            // before setting the event, and the wait makes it visible here. A callback that fires
            // before start returns also works, because the event stays set. If no callback comes
            // within 20 s, the assert fails.
            FuncResult<T> result = null;
            var done = new ManualResetEventSlim();
            start(r => { result = r; done.Set(); });
            Assert.True(done.Wait(20000), "no callback");
            return result;
        }

        public string LastMailTo(string address)
        {
            // Sorts the mail files by name and takes the last one whose text has the To header for
            // the address; Last throws if none matches.
            return Directory.GetFiles(Path.Combine(Data, "outbox")).OrderBy(f => f).Select(File.ReadAllText)
                .Last(m => m.Contains("To: " + address + "\r\n"));
        }

        public void SignUpAndActivate(string user, string password, string email)
        {
            var made = Call<bool>(cb => APIUtil.Instance.ThreadAPISignUpNewUser(user, password, email, "", "", cb));
            // The failure message carries the call's description and the service address in use.
            Assert.True(made.ObjValue, made.Description + " " + WellaNoSystem.Instance.UrlBase);
            // Takes the first Activate.aspx link in the mail and fetches it; only the request
            // matters, and the returned page is discarded.
            string link = Regex.Match(LastMailTo(email), @"http://\S+Activate\.aspx\?\S+").Value;
            new WebClient().DownloadString(link);
        }

        public string CameraDir(string name)
        {
            // Builds users/<customer ID>/cameras/<name> under the data folder with a rec.mp4 of
            // 1000 zero bytes; the camera list reports that size.
            string dir = Path.Combine(Data, "users", AliceId.ToString(), "cameras", name);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "rec.mp4"), new byte[1000]);
            return dir;
        }

        public void Dispose()
        {
            server.Dispose();
            // An IOException while deleting is ignored, so a file still in use does not make
            // disposal fail.
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }

    public class APILibraryTests : IClassFixture<ApiStandIn>
    {
        readonly ApiStandIn fx;

        /// <summary>
        /// xUnit creates a new instance for each test with the same shared fixture, so the session
        /// reset below runs before every test.
        /// </summary>
        public APILibraryTests(ApiStandIn fx)
        {
            this.fx = fx;
            // Each test runs as alice unless it signs on as someone else.
            WellaNoSystem.Instance.SessionID = fx.AliceSession;
        }

        static FuncResult<T> Call<T>(Action<Action<FuncResult<T>>> start)
        {
            return ApiStandIn.Call(start);
        }

        [Fact]
        public void LogonWithWrongPasswordFails()
        {
            var r = Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("alice", "wrong", false, cb));
            Assert.False(r.Result);
            // A bad password fails with status 2 and the resource text for an invalid ID or
            // password.
            Assert.Equal(2, r.status);
            Assert.Equal(DictUtil.GetResource("API.InvalidIDorPassword"), r.Description);
        }

        [Fact]
        public void SignedUpAccountLogsOnOnlyOnceActivated()
        {
            var r = Call<bool>(cb => APIUtil.Instance.ThreadAPISignUpNewUser("bob", "Bob#2024x", "bob@example.test", "Bob", "B", cb));
            Assert.True(r.Result && r.ObjValue);
            // A second sign-up with the same user name fails, even with a different e-mail
            // address.
            Assert.False(Call<bool>(cb => APIUtil.Instance.ThreadAPISignUpNewUser("bob", "x", "bob2@example.test", "", "", cb)).Result);
            var first = Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("bob", "Bob#2024x", false, cb));
            // Before activation, the logon is refused with status 21 and the not-activated text.
            Assert.Equal(21, first.status);
            Assert.Equal(DictUtil.GetResource("API.NotActivated"), first.Description);
            // Fetching the first http link in the account's last mail activates it; the logon
            // after it changes the session, which the next test's constructor undoes.
            new WebClient().DownloadString(Regex.Match(fx.LastMailTo("bob@example.test"), @"http://\S+").Value);
            Assert.True(Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("bob", "Bob#2024x", false, cb)).Result);
        }

        [Fact]
        public void NewFoldersAreListedAndRenamed()
        {
            // Folder paths use backslashes, with a single backslash as the root; a non-empty name
            // creates that folder under ObjPath.
            Assert.True(Call<bool>(cb => APIUtil.Instance.APINewEditFolder(new ObjItem { ObjPath = "\\" }, "Docs", cb)).Result);
            var dup = Call<bool>(cb => APIUtil.Instance.APINewEditFolder(new ObjItem { ObjPath = "\\" }, "Docs", cb));
            // Creating the same name twice in one folder is refused with the duplicate text.
            Assert.Equal(DictUtil.GetResource("API.EditFolder_Duplicate"), dup.Description);
            Assert.True(Call<bool>(cb => APIUtil.Instance.APINewEditFolder(new ObjItem { ObjPath = "\\Docs" }, "Sub", cb)).Result);
            Assert.True(Call<bool>(cb => APIUtil.Instance.APINewEditFolder(new ObjItem { ObjPath = "\\Docs" }, "Old", cb)).Result);

            var root = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetFileFolderList("\\", false, cb));
            ObjItem docs = Assert.Single(root.ObjValue, o => o.ObjName == "Docs");
            // SubFolderCount counts the two folders created under Docs.
            Assert.Equal(2, docs.SubFolderCount);
            var list = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetFileFolderList("\\Docs", false, cb));
            // The listing comes back with Old before Sub, as the expected array states.
            Assert.Equal(new[] { "\\Docs\\Old", "\\Docs\\Sub" }, list.ObjValue.Select(o => o.ObjPath).ToArray());

            ObjItem old = list.ObjValue[0];
            old.ObjName = "New";
            // Passing an item whose ObjName has changed, with an empty new name, renames it in
            // place; the ObjID stays the same.
            Assert.True(Call<bool>(cb => APIUtil.Instance.APINewEditFolder(old, "", cb)).Result);
            list = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetFileFolderList("\\Docs", false, cb));
            Assert.Equal(old.ObjID, list.ObjValue.Single(o => o.ObjName == "New").ObjID);

            var missing = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetFileFolderList("\\Nowhere", false, cb));
            // Listing a folder that does not exist fails with the null-parent text.
            Assert.Equal(DictUtil.GetResource("API.FolderList_NullParent"), missing.Description);
        }

        [Fact]
        public void SettingsComeFromTheService()
        {
            var r = Call<UrlSettings>(cb => new APIGetSettings { ActionCallback = cb }.SendRequestToServer());
            Assert.Equal("127.0.0.1", r.ObjValue.FTPHosting);
            Assert.True(r.ObjValue.AutoDetectCamera);
            Assert.True(r.ObjValue.IsUseCameralicense);
        }

        [Fact]
        public void CameraIsListedPublishedAndDeleted()
        {
            // Puts a camera folder named Gate, holding a 1000-byte recording, on disk for the list
            // call to find.
            fx.CameraDir("Gate");
            var cams = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetCameraList("/", cb));
            ObjItem gate = cams.ObjValue.Single(o => o.ObjName == "Gate");
            Assert.Equal(1000, gate.ObjSize);

            var url = Call<PublishURL>(cb => new APIGetPublishCameraURL(gate.ObjID.ToString()) { ActionCallback = cb }.SendRequestToServer());
            Assert.True(url.Result);
            // The publish URL carries both the camera's ObjID and the new share ID in its path.
            Assert.Contains("/parentID" + gate.ObjID + "/shareID" + url.ObjValue.SharedID + "/", url.ObjValue.PublishUrl);

            // The camera is deleted through the folder delete using its backslash path, after
            // which the camera list no longer contains it.
            Assert.True(Call<bool>(cb => APIUtil.Instance.APIDeleteFolder("\\Gate", true, cb)).Result);
            cams = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetCameraList("/", cb));
            Assert.DoesNotContain(cams.ObjValue, o => o.ObjName == "Gate");
        }

        [Fact]
        public void CameraShareIsMadeReadAndWithdrawn()
        {
            fx.CameraDir("Yard");
            Assert.Equal("197", APIUtil.Instance.SyncAPIGetCategoryID().ObjValue.CategoryID);
            // The share request is a hand-built, URL-encoded query string: %5CYard is the path
            // \Yard and My%20Yard is the name My Yard, which are what the listing returns below.
            var made = APIUtil.Instance.SyncAPIGetEditshare("&folderPath=%5CYard&shareName=My%20Yard&shareDescr=d&folderID=0&shareID=0&catID=188"
                + "&isShareToAllMembers=Y&subCatID=-1&sharepassword=&searchable=Y&users=&pricePerFile=0.000&permissionID=5&SendChgNotification=false&filters=&Enablecomment=1&rand=1");
            Assert.True(made.Result);
            // ShareID comes back as text and is parsed so it can be matched against the numeric
            // ShareID in the listing.
            long id = long.Parse(made.ObjValue.ShareID);

            FuncResult<List<ShareListDetail>> list = null;
            // The callback has already run when this call returns, because list is read on the
            // very next line.
            APIUtil.Instance.SyncAPIGetShareListDetail("/", r => list = r);
            ShareListDetail share = list.ObjValue.Single(s => s.ShareID == id);
            // The listing shows the folder path with a trailing backslash.
            Assert.Equal("\\Yard\\", share.ObjPath);
            Assert.Equal("My Yard", share.ShareName);

            Sharedetails details = APIUtil.Instance.SyncAPIGetsharedetails(id).ObjValue;
            Assert.Equal("Y", details.Searchable);
            // The details echo the searchable flag, category and permission sent in the request.
            Assert.Equal("188", details.CatID);
            Assert.Equal(5, details.PermissionID);

            Assert.True(APIUtil.Instance.SyncAPIDeleteShare(id).Result);
            // Once the share is deleted, asking for its details fails.
            Assert.False(APIUtil.Instance.SyncAPIGetsharedetails(id).Result);
        }

        [Fact]
        public void EmailGoesToTheOutbox()
        {
            // The subject contains an ampersand and the body a CRLF line break, and both are
            // checked to arrive unchanged.
            var r = Call<bool>(cb => APIUtil.Instance.ThreadAPISendEmail("support@service.example", "Log & report", "line 1\r\nline 2", cb));
            Assert.True(r.Result && r.ObjValue);
            string mail = fx.LastMailTo("support@service.example");
            Assert.Contains("Subject: Log & report", mail);
            // The body forms the very end of the mail file.
            Assert.EndsWith("line 1\r\nline 2", mail);
        }

        [Fact]
        public void FilesAreUploadedToTheDropboxUnlessCancelled()
        {
            string file = Path.Combine(fx.Data, "info.log");
            // 200000 bytes that count 0 to 255 over and over, because the byte cast keeps only the
            // low 8 bits (256 becomes 0).
            byte[] bytes = Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, bytes);
            var progress = new List<ProgressInfo>();
            Func<CancellationToken, FuncResult<bool>> upload = token =>
            {
                // Each upload opens its own stream, so the second one starts again from the first
                // byte.
                using (var fs = File.OpenRead(file))
                {
                    var info = new UploadFileInfo { FileName = "info.log", Filesize = bytes.Length, FileStreamReader = fs };
                    return Call<bool>(cb => APIUtil.Instance.ThreadAPIUploadDropbox("alice", new List<UploadFileInfo> { info }, progress.Add, true, cb, token));
                }
            };
            // A token that is already cancelled makes the upload fail before any file appears in
            // the dropbox folder.
            Assert.False(upload(new CancellationToken(true)).Result);
            Assert.False(File.Exists(Path.Combine(fx.Data, "dropbox", "alice", "info.log")));
            Assert.True(upload(CancellationToken.None).Result);
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(fx.Data, "dropbox", "alice", "info.log")));
            // Both uploads add to the same progress list; its last report counts every byte of the
            // successful upload.
            Assert.Equal(bytes.Length, progress.Last().SentBytes);
        }

        [Fact]
        public void LoggedOffSessionIsRefused()
        {
            // Logs on again so that the session being logged off is the one this logon stored; the
            // next test's constructor sets the fixture session back.
            Assert.True(Call<bool>(cb => APIUtil.Instance.ThreadAPILogon("alice", "Alice#2024", false, cb)).Result);
            Assert.True(Call<bool>(cb => new APILogOff { ActionCallback = cb }.SendRequestToServer()).Result);
            var r = Call<List<ObjItem>>(cb => APIUtil.Instance.APIGetFileFolderList("\\", false, cb));
            Assert.False(r.Result);
            // A call made after logging off fails with the not-logged-on text.
            Assert.Equal(DictUtil.GetResource("API.NotLogOn"), r.Description);
        }

        [Fact]
        public void RedirectKeepsTheServiceAddress()
        {
            Assert.True(APIUtil.Instance.SyncAPIRedirect().Result);
            Assert.Equal("127.0.0.1:" + fx.Port, WellaNoSystem.Instance.Host);
            Assert.Equal("http://127.0.0.1:" + fx.Port, WellaNoSystem.Instance.UrlBase);
        }

        [Fact]
        public void EncryptKeysAreAPair()
        {
            var keys = Call<EncryptKeysInfo>(cb => new APIGetEncryptKey { ActionCallback = cb }.SendRequestToServer()).ObjValue;
            // A round trip: the public key encrypts the text and the private key decrypts it back,
            // which shows the two keys belong together.
            byte[] cipher = TALRORO.Common.Util.Encryption.RSA.EncryptXMLKey(keys.PublicKey, "secret");
            Assert.Equal("secret", TALRORO.Common.Util.Encryption.RSA.DecryptXMLKey(keys.PrivateKey, cipher));
        }
    }
}
