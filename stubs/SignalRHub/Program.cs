// Stand-in for the cloud signalling hub (the maker's SignalR server, which can't be had here): an ASP.NET
// Core SignalR hub on 127.0.0.1 at /camerahub. The program registers its cameras and a viewer its own id;
// the hub relays each message to the connection that registered its addressee, within one account.
// Usage: dotnet SignalRHub.dll <port>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SignalRHub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // Thumbnails travel as base64 JPEGs inside messages.
            builder.Services.AddSignalR(o => o.MaximumReceiveMessageSize = 16 << 20);
            builder.Services.AddSingleton<Registry>();
            WebApplication app = builder.Build();
            app.MapHub<CameraHub>("/camerahub");
            Console.WriteLine("Signalling hub stand-in on http://127.0.0.1:" + port + "/camerahub");
            app.Run();
        }
    }

    /// <summary>One registered id: a camera of the program or a viewer.</summary>
    public class Peer
    {
        public string Id { get; set; }
        public string Account { get; set; }
        public string ConnectionId { get; set; }
    }

    public class Registry
    {
        public readonly ConcurrentDictionary<string, Peer> Peers = new ConcurrentDictionary<string, Peer>();
    }

    public class CameraHub : Hub
    {
        private readonly Registry registry;

        public CameraHub(Registry registry)
        {
            this.registry = registry;
        }

        /// <summary>Registers ids for this connection (kind, status and live are not kept); returns the ids registered.</summary>
        public string[] Register(string kind, string account, string[] ids, int[] status, bool live)
        {
            List<string> done = new List<string>();
            for (int i = 0; i < (ids ?? new string[0]).Length; i++)
            {
                if (string.IsNullOrEmpty(ids[i]))
                    continue;
                registry.Peers[ids[i]] = new Peer { Id = ids[i], Account = account ?? "", ConnectionId = Context.ConnectionId };
                done.Add(ids[i]);
            }
            return done.ToArray();
        }

        public void Unregister(string[] ids)
        {
            foreach (string id in ids ?? new string[0])
            {
                Peer p;
                if (id != null && registry.Peers.TryGetValue(id, out p) && p.ConnectionId == Context.ConnectionId)
                    registry.Peers.TryRemove(id, out p);
            }
        }

        /// <summary>Relays message from the caller's id to the owner of id to; false when to is not
        /// registered, from is not the caller's or the two are of different accounts.</summary>
        public async Task<bool> Send(string to, string from, string message)
        {
            Peer target, source;
            if (to == null || from == null || !registry.Peers.TryGetValue(to, out target) || !registry.Peers.TryGetValue(from, out source)
                || source.ConnectionId != Context.ConnectionId || source.Account != target.Account)
                return false;
            await Clients.Client(target.ConnectionId).SendAsync("Receive", from, to, message);
            return true;
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            foreach (Peer p in registry.Peers.Values.Where(p => p.ConnectionId == Context.ConnectionId).ToList())
            {
                Peer removed;
                registry.Peers.TryRemove(p.Id, out removed);
            }
            return base.OnDisconnectedAsync(exception);
        }
    }
}
