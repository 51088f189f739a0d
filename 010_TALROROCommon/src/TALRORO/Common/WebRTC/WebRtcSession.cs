using System;
using System.Globalization;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TALRORO.Common.Util;
using WebRtc.NET;

namespace TALRORO.Common.WebRTC
{
    /// <summary>
    /// One remote viewer of one camera: the peer connection that answers the viewer's offer and carries
    /// the camera's video and audio to it and the viewer's back. Messages for the viewer go out through
    /// OnSendMessage(message, srcCameraID, remoteViewerID); the viewer's messages for this session come in
    /// through WebRTCServerSignalR. Cancelling Cancel closes the connection; OnDisConnected follows.
    /// </summary>
    public class WebRtcSession
    {
        public string call;
        public string clientType;
        public string ver;
        public string remoteViewerID;
        public string srcCameraID;
        public bool islocalview;
        public bool isConnected;
        public bool IsStreamingPaused;
        public CancellationTokenSource Cancel = new CancellationTokenSource();
        public PeerConnection WebRtc;

        public Action<string, string, string> OnSendMessage;
        public OnCallbackRender OnRenderRemote;
        public OnCallbackAudio OnAudioRenderRemote;
        public Action<string> OnConnected;
        public Action<string> OnDisConnected;
        /// <summary>The viewer shows (true) or hides (false) its own camera for a call.</summary>
        public Action<bool> OnViewerUIChange;
        public Action<double> OnChangeSpeed;
        /// <summary>The viewer asks to play from a time; a time later than now means live.</summary>
        public Action<DateTime> OnChangeLocalPlayTime;
        /// <summary>The viewer pauses ("0") or resumes its stream.</summary>
        public event Action<string> OnPause;

        /// <summary>Creates the peer connection that sends width x height video; minPort/maxPort bound
        /// its local ports (0, 0: any). The viewer's offer is then given to WebRtc.OnOfferRequest.</summary>
        public unsafe void CreateSession(string userName, WebRTCServerSignalR.CameraSource cam, int width, int height, int minPort, int maxPort)
        {
            if (srcCameraID == null)
                srcCameraID = cam.ID;
            WebRtc = new PeerConnection(userName, width, height, minPort, maxPort);
            WebRtc.OnSuccessAnswer = sdp => Send(new JObject { ["type"] = "answer", ["sdp"] = sdp });
            WebRtc.OnIceCandidate = c => Send(new JObject { ["type"] = "candidate", ["candidate"] = c });
            WebRtc.OnRenderRemote = (yuv, w, h) => OnRenderRemote?.Invoke(yuv, w, h);
            WebRtc.OnAudioRenderRemote = (a, bits, rate, ch, frames) => OnAudioRenderRemote?.Invoke(a, bits, rate, ch, frames);
            WebRtc.OnConnected = () =>
            {
                isConnected = true;
                OnConnected?.Invoke(remoteViewerID);
            };
            WebRtc.OnClosed = () =>
            {
                isConnected = false;
                if (!Cancel.IsCancellationRequested)
                    Cancel.Cancel();
                Send(new JObject { ["type"] = "bye" });
                OnDisConnected?.Invoke(remoteViewerID);
            };
            Cancel.Token.Register(() => WebRtc.Close());
        }

        /// <summary>Tells the viewer the camera's state: running ("1") or stopped, recording ("1") or
        /// not, whether now is in its recording schedule ("1"), and this program's call/client/version.</summary>
        public void SendCamProperty(string camState, string recordState, string recordInSchedule, string motionState, string alertState, string audioState, bool ptz)
        {
            Send(new JObject
            {
                ["type"] = "camproperty",
                ["camstate"] = camState,
                ["recordstate"] = recordState,
                ["recordinschedule"] = recordInSchedule,
                ["motionstate"] = motionState,
                ["alertstate"] = alertState,
                ["audiostate"] = audioState,
                ["ptz"] = ptz ? "1" : "0",
                ["call"] = call,
                ["clientType"] = clientType,
                ["ver"] = ver
            });
        }

        /// <summary>Sends the viewer a command, e.g. "camproperty": ask for the camera's state again.</summary>
        public void SendCommond(string command)
        {
            Send(new JObject { ["type"] = "command", ["command"] = command });
        }

        /// <summary>A message of the viewer for this session (see WebRTCServerSignalR).</summary>
        internal void OnMessage(JObject msg)
        {
            switch ((string)msg["type"])
            {
                case "candidate":
                    WebRtc?.AddIceCandidate((string)msg["candidate"]);
                    break;
                case "pause":
                    OnPause?.Invoke((string)msg["state"]);
                    break;
                case "speed":
                    OnChangeSpeed?.Invoke(StringUtil.StrToDouble((string)msg["speed"], 1));
                    break;
                case "playtime":
                    OnChangeLocalPlayTime?.Invoke(StringUtil.StrToDate((string)msg["time"]).ToLocalTime());
                    break;
                case "call":
                    OnViewerUIChange?.Invoke((string)msg["show"] == "1");
                    break;
                case "bye":
                    if (!Cancel.IsCancellationRequested)
                        Cancel.Cancel();
                    break;
                default:
                    LogUtil.LogInfo("Unknown viewer message: " + msg.ToString(Formatting.None));
                    break;
            }
        }

        private void Send(JObject msg)
        {
            OnSendMessage?.Invoke(msg.ToString(Formatting.None), srcCameraID, remoteViewerID);
        }
    }
}
