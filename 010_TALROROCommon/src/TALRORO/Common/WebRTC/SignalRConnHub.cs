using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using TALRORO.Common.Util;

namespace TALRORO.Common.WebRTC
{
    /// <summary>
    /// The connection to the cloud signalling hub: connects in the background and again after each loss,
    /// hands each message received ("Receive": from, to, message) to Received in arrival order on a
    /// worker thread, and sends calls in the order they are made.
    /// </summary>
    public class SignalRConnHub : IDisposable
    {
        /// <summary>A camera's state as the hub and the viewers see it.</summary>
        public enum CameraStatus
        {
            Disabled = 0,
            Offline = 1,
            LiveViewing = 2
        }

        public Action Connected;
        public Action Disconnected;
        public Action<string, string, string> Received;

        /// <summary>Seconds between two tries to connect.</summary>
        public int RetrySeconds = 5;

        private readonly HubConnection connection;
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private readonly object chainLock = new object();
        private Task receiveChain = Task.FromResult(0);
        private Task sendChain = Task.FromResult(0);

        public SignalRConnHub(string url, string userAgent)
        {
            connection = new HubConnectionBuilder()
                .WithUrl(url, o => { if (!string.IsNullOrEmpty(userAgent)) o.Headers["User-Agent"] = userAgent; })
                .Build();
            connection.On<string, string, string>("Receive", (from, to, message) =>
            {
                lock (chainLock)
                    receiveChain = receiveChain.ContinueWith(t => Handle(from, to, message));
            });
            connection.Closed += ex =>
            {
                if (!stop.IsCancellationRequested)
                {
                    LogUtil.LogInfo("Signalling hub connection lost: " + (ex == null ? "" : ex.Message));
                    Disconnected?.Invoke();
                    Task.Run(() => ConnectLoop());
                }
                return Task.FromResult(0);
            };
        }

        /// <summary>Starts connecting in the background.</summary>
        public void Start()
        {
            Task.Run(() => ConnectLoop());
        }

        /// <summary>Calls a hub method after the calls made before it; the task gives its result.</summary>
        public Task<T> Invoke<T>(string method, params object[] args)
        {
            lock (chainLock)
            {
                Task<T> call = sendChain.ContinueWith(t => connection.InvokeCoreAsync<T>(method, args)).Unwrap();
                sendChain = call.ContinueWith(t => LogFault(method, t));
                return call;
            }
        }

        public void Dispose()
        {
            stop.Cancel();
            // Off the caller's thread: a UI thread waiting here must not be the one the disposal resumes on.
            Task.Run(() => connection.DisposeAsync()).Wait(5000);
        }

        private async Task ConnectLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    await connection.StartAsync();
                    LogUtil.LogInfo("Connected to the signalling hub.");
                    Connected?.Invoke();
                    return;
                }
                catch (Exception ex)
                {
                    LogUtil.LogInfo("Signalling hub not reached: " + ex.Message);
                }
                try
                {
                    await Task.Delay(RetrySeconds * 1000, stop.Token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        private void Handle(string from, string to, string message)
        {
            try
            {
                Received?.Invoke(from, to, message);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        private static void LogFault(string method, Task t)
        {
            if (t.IsFaulted)
                LogUtil.LogError("Signalling hub call " + method + " failed: " + t.Exception.GetBaseException().Message);
        }
    }
}
