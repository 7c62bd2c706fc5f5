using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Extensions;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// SignalR hub of the web client. Every connection joins the group of its client id (from the
    /// sign-in, or the temporary id of the HTTP session), so messages for a client reach all its
    /// open pages.
    /// </summary>
    public class SignalRHub : Hub
    {
        /// <summary>
        /// Open connections of each client id.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> s_clientConnections = new();

        private static IHubContext<SignalRHub> s_hubContext;

        public SignalRHub(IHubContext<SignalRHub> hubContext)
        {
            s_hubContext = hubContext;
        }

        public override async Task OnConnectedAsync()
        {
            var clientId = GetConnectionClientId();
            if (!string.IsNullOrEmpty(clientId))
            {
                await Groups.AddToGroupAsync(Context.ConnectionId, clientId).ConfigureAwait(false);
                s_clientConnections.GetOrAdd(clientId, _ => new ConcurrentDictionary<string, byte>()).TryAdd(Context.ConnectionId, 0);
            }

            await base.OnConnectedAsync().ConfigureAwait(false);
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            var clientId = GetConnectionClientId();
            if (!string.IsNullOrEmpty(clientId) && s_clientConnections.TryGetValue(clientId, out var connections))
            {
                connections.TryRemove(Context.ConnectionId, out _);
                if (connections.IsEmpty)
                {
                    s_clientConnections.TryRemove(clientId, out _);
                }
            }

            await base.OnDisconnectedAsync(exception).ConfigureAwait(false);
        }

        private string GetConnectionClientId()
        {
            var clientId = Context.User.GetClientId();
            return string.IsNullOrEmpty(clientId) ? Context.GetHttpContext()?.GetTempClientId() : clientId;
        }

        /// <summary>
        /// Proxy to the pages of the client; null when the client has no open connection. A host built on the web
        /// core maps the web core's hub at the pages' path (/signalr): a page connected there is the client's page too.
        /// </summary>
        public static IClientProxy GetClientProxy(string clientId)
        {
            if (string.IsNullOrEmpty(clientId) || s_hubContext == null
                || !s_clientConnections.TryGetValue(clientId, out var connections) || connections.IsEmpty)
            {
                return Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(clientId);
            }

            return s_hubContext.Clients.Group(clientId);
        }

        /// <summary>
        /// The typed client of the client id: each call goes to the pages of the client under the
        /// method's own name (<see cref="ClientProxy"/>).
        /// </summary>
        public static ITypedHubClient GetTypedClientProxy(string clientId) => new TypedHubClient(clientId);

        /// <summary>
        /// Calls the method on the pages of the client; nothing is sent when it has no open
        /// connection.
        /// </summary>
        public static async Task ClientProxy(string clientId, string method, params object[] args)
        {
            var proxy = GetClientProxy(clientId);
            if (proxy != null)
            {
                await proxy.SendCoreAsync(method, args).ConfigureAwait(false);
            }
        }
    }
}
