using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TALRORO.Common.Util;
using WebRtc.NET;

namespace TALRORO.Common.WebRTC
{
    /// <summary>
    /// The program's side of remote viewing. It registers the cameras with the cloud signalling hub
    /// (setting "signalrhost"), turns each viewer message into the handler the main window set, and
    /// sends the program's replies to the viewer. A message is JSON with a "type":
    /// offer {sdp}, candidate {candidate}, GetTimeLine {unit, startTime, endTime, clientToken},
    /// GetCameraThumbnail {CameraDate, width, height, ReturnSets, clientToken}, GetLocalFile {time},
    /// speed {speed}, GetCamProperty, ChangeCamState {state}, ChangeRecordState {state}, and for an open
    /// session pause {state}, playtime {time}, call {show}, bye. Times are UTC.
    /// UserList holds one WebRtcSession per viewer and camera, keyed by viewer id + camera id.
    /// </summary>
    public class WebRTCServerSignalR : IDisposable
    {
        public const string DefaultHost = "https://www.service.example/camerahub";
        private const string TimeFormat = "MM/dd/yyyy HH:mm:ss.fffffff";

        public class CameraSource
        {
            public string name;
            public string ID;
            public int width;
            public int height;
            public int captureFps;
            public bool enableaudio;

            /// <summary>Two entries built from the same camera settings are equal.</summary>
            public override bool Equals(object obj)
            {
                CameraSource c = obj as CameraSource;
                return c != null && c.name == name && c.ID == ID && c.width == width && c.height == height
                    && c.captureFps == captureFps && c.enableaudio == enableaudio;
            }

            public override int GetHashCode()
            {
                return (ID ?? "").GetHashCode() ^ (name ?? "").GetHashCode();
            }
        }

        /// <summary>The time a viewer asked to play from, per session.</summary>
        public class RemoteViewTime
        {
            public string sessionID;
            public DateTime playtime;
            public bool isEndSearchFile;
        }

        /// <summary>The play speed a viewer asked for, per session.</summary>
        public class RemoteViewSpeed
        {
            public string sessionID;
            public double speed;
        }

        public ConcurrentDictionary<string, WebRtcSession> UserList = new ConcurrentDictionary<string, WebRtcSession>();
        public string[] conncamIDs;
        public SignalRConnHub.CameraStatus[] CameraStatus;
        public List<CameraSource> CamList;
        public List<RemoteViewTime> RemoteViewList = new List<RemoteViewTime>();
        public List<RemoteViewSpeed> RemoteViewSpeedList = new List<RemoteViewSpeed>();
        /// <summary>Live viewing is offered; sent to the hub with the cameras.</summary>
        public bool isWebRTC;
        public YUVEncoder yuvEncoder = new YUVEncoder();

        /// <summary>A viewer's offer for a camera: (camera, viewer id, offer SDP).</summary>
        public Action<CameraSource, string, string> OnCreateSession;
        /// <summary>Cameras registered with the hub (true) or no longer (false).</summary>
        public Action<bool, string[]> Registed;
        /// <summary>Connected to the hub: the program registers its cameras (UpdateCameraStatus).</summary>
        public Action<bool> RegisterCameraIDs;
        /// <summary>(message, camera id, viewer id)</summary>
        public Action<string, string, string> GetWebRTCThumbnail;
        public Action<string, string, string> GetWebRTCTimeLine;
        /// <summary>(camera id, viewer id, time to play from)</summary>
        public Action<string, string, string> OnGetLocalFile;
        /// <summary>An offer named a camera not in CamList: the program refreshes CamList.</summary>
        public Action<string> UpdateCamList;
        /// <summary>(session id, play time, search ended)</summary>
        public Action<string, string, bool> UpdateRemotePlayTime;
        /// <summary>(camera id, viewer id)</summary>
        public Action<string, string> GetCamProperty;
        /// <summary>(camera id, viewer id, state)</summary>
        public Action<string, string, string> OnChangeCamState;
        public Action<string, string, string> OnChangeRecordState;

        private readonly string kind;
        // The cameras are registered under the user signed in when the server starts.
        private readonly string account = WellaNoSystem.Instance.username ?? "";
        private readonly SignalRConnHub hub;
        private readonly ConcurrentDictionary<string, ConcurrentQueue<string>> pendingCandidates = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

        /// <param name="kind">what registers: "camera"</param>
        /// <param name="cameraIds">cameras to register at once (empty entries are skipped)</param>
        public WebRTCServerSignalR(string kind, string[] cameraIds, List<CameraSource> camList, bool enableLive, string userAgent)
        {
            this.kind = kind;
            conncamIDs = (cameraIds ?? new string[0]).Where(id => !string.IsNullOrEmpty(id)).ToArray();
            CamList = camList ?? new List<CameraSource>();
            isWebRTC = enableLive;
            hub = new SignalRConnHub(DictUtil.GetValueWithDefault("signalrhost", DefaultHost), userAgent);
            hub.Connected = OnHubConnected;
            hub.Disconnected = () => Registed?.Invoke(false, conncamIDs ?? new string[0]);
            hub.Received = OnReceive;
            hub.Start();
        }

        /// <summary>Registers the cameras with their states (ids and states by index).</summary>
        public void UpdateCameraStatus(string[] cameraIDs, SignalRConnHub.CameraStatus[] status)
        {
            Register(cameraIDs, status);
        }

        public void AddNewCameraID(string[] cameraIDs)
        {
            conncamIDs = (conncamIDs ?? new string[0]).Union(cameraIDs).ToArray();
            Register(cameraIDs, null);
        }

        public void RemoveOldCameraID(string[] cameraIDs)
        {
            conncamIDs = (conncamIDs ?? new string[0]).Except(cameraIDs).ToArray();
            hub.Invoke<object>("Unregister", new object[] { cameraIDs });
            Registed?.Invoke(false, cameraIDs);
        }

        /// <summary>1 offers live viewing, 0 withdraws it; the cameras are registered again with it.</summary>
        public void SetSignlRProperty(int enableLive)
        {
            isWebRTC = enableLive == 1;
            Register(conncamIDs, CameraStatus);
        }

        /// <summary>Sends a message from a camera to a viewer.</summary>
        public void OnSendMessage(string msg, string cameraID, string remoteViewerID)
        {
            hub.Invoke<bool>("Send", remoteViewerID, cameraID, msg);
        }

        /// <summary>Tells a viewer where its playback is: time (sent in UTC), file state, play state,
        /// speed mode and the camera's state.</summary>
        public void SendSyncVideoProgressByRemote(DateTime time, string fileStatus, string cameraID, string remoteViewerID, string status, string speedMode, SignalRConnHub.CameraStatus cameraStatus)
        {
            OnSendMessage(new JObject
            {
                ["type"] = "SyncVideoProgress",
                ["time"] = time.ToUniversalTime().ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["fileStatus"] = fileStatus,
                ["status"] = status,
                ["speedMode"] = speedMode,
                ["cameraStatus"] = (int)cameraStatus
            }.ToString(Formatting.None), cameraID, remoteViewerID);
        }

        /// <summary>Tells a viewer it was refused: the camera has count of limit viewers.</summary>
        public void SendLimitCommond(string cameraID, string remoteViewerID, int count, int limit)
        {
            OnSendMessage(new JObject { ["type"] = "limit", ["count"] = count, ["limit"] = limit }.ToString(Formatting.None), cameraID, remoteViewerID);
        }

        /// <summary>Hands the candidates a viewer sent before its session existed to the session.</summary>
        public void AddCandidates(string sessionID)
        {
            WebRtcSession session;
            ConcurrentQueue<string> queue;
            if (!UserList.TryGetValue(sessionID, out session) || session.WebRtc == null || !pendingCandidates.TryGetValue(sessionID, out queue))
                return;
            string candidate;
            while (queue.TryDequeue(out candidate))
                session.WebRtc.AddIceCandidate(candidate);
        }

        /// <summary>Newest folder first.</summary>
        public void SortAsFolderCreationTime(ref DirectoryInfo[] dirs)
        {
            Array.Sort(dirs, (a, b) => b.CreationTime.CompareTo(a.CreationTime));
        }

        public void Dispose()
        {
            foreach (WebRtcSession session in UserList.Values)
            {
                if (!session.Cancel.IsCancellationRequested)
                    session.Cancel.Cancel();
            }
            hub.Dispose();
        }

        private void OnHubConnected()
        {
            if (conncamIDs.Length > 0)
                Register(conncamIDs, null);
            RegisterCameraIDs?.Invoke(true);
        }

        private void Register(string[] cameraIDs, SignalRConnHub.CameraStatus[] status)
        {
            if (cameraIDs == null)
                return;
            int[] states = status == null ? null : status.Select(s => (int)s).ToArray();
            hub.Invoke<string[]>("Register", kind, account, cameraIDs, states, isWebRTC)
                .ContinueWith(t =>
                {
                    if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        Registed?.Invoke(true, t.Result);
                });
        }

        private CameraSource FindCamera(string cameraID)
        {
            return CamList.ToArray().FirstOrDefault(c => c != null && c.ID == cameraID);
        }

        /// <summary>A message from a viewer (from) to a camera (to).</summary>
        private void OnReceive(string from, string to, string message)
        {
            JObject msg = JObject.Parse(message);
            string type = (string)msg["type"];
            string sessionID = from + to;
            WebRtcSession session;
            UserList.TryGetValue(sessionID, out session);
            switch (type)
            {
                case "offer":
                    CameraSource cam = FindCamera(to);
                    if (cam == null)
                    {
                        UpdateCamList?.Invoke(to);
                        cam = FindCamera(to);
                    }
                    if (cam == null)
                    {
                        LogUtil.LogInfo("Offer for an unknown camera " + to);
                        break;
                    }
                    OnCreateSession?.Invoke(cam, from, (string)msg["sdp"]);
                    AddCandidates(sessionID);
                    break;
                case "candidate":
                    pendingCandidates.GetOrAdd(sessionID, k => new ConcurrentQueue<string>()).Enqueue((string)msg["candidate"]);
                    AddCandidates(sessionID);
                    break;
                case "GetTimeLine":
                    GetWebRTCTimeLine?.Invoke(message, to, from);
                    break;
                case "GetCameraThumbnail":
                    GetWebRTCThumbnail?.Invoke(message, to, from);
                    break;
                case "GetLocalFile":
                    OnGetLocalFile?.Invoke(to, from, (string)msg["time"]);
                    break;
                case "speed":
                    lock (RemoteViewSpeedList)
                    {
                        RemoteViewSpeedList.RemoveAll(s => s.sessionID == sessionID);
                        RemoteViewSpeedList.Add(new RemoteViewSpeed { sessionID = sessionID, speed = StringUtil.StrToDouble((string)msg["speed"], 1) });
                    }
                    session?.OnMessage(msg);
                    break;
                case "GetCamProperty":
                    GetCamProperty?.Invoke(to, from);
                    break;
                case "ChangeCamState":
                    OnChangeCamState?.Invoke(to, from, (string)msg["state"]);
                    break;
                case "ChangeRecordState":
                    OnChangeRecordState?.Invoke(to, from, (string)msg["state"]);
                    break;
                default:
                    if (session != null)
                        session.OnMessage(msg);
                    else
                        LogUtil.LogInfo("No session " + sessionID + " for message " + type);
                    break;
            }
        }
    }
}
