using System.Collections.Concurrent;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.Core.WebNext.Models.Core.Hub;

/// <summary>
/// SignalR hub of the web client. Every connection joins the group of its client id (from the
/// sign-in), so messages for a client reach all its open pages.
/// </summary>
public class SignalRHub : Microsoft.AspNetCore.SignalR.Hub
{
    private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> s_clientConnections = new();

    private static IHubContext<SignalRHub> s_hubContext;

    public SignalRHub(IHubContext<SignalRHub> hubContext)
    {
        s_hubContext = hubContext;
    }

    public override async Task OnConnectedAsync()
    {
        var clientId = UserSessionAccessor.GetClientId(Context.GetHttpContext());
        if (!string.IsNullOrEmpty(clientId))
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, clientId).ConfigureAwait(false);
            s_clientConnections.GetOrAdd(clientId, _ => new ConcurrentDictionary<string, byte>()).TryAdd(Context.ConnectionId, 0);
        }

        await base.OnConnectedAsync().ConfigureAwait(false);
    }

    public override async Task OnDisconnectedAsync(Exception exception)
    {
        var clientId = UserSessionAccessor.GetClientId(Context.GetHttpContext());
        if (!string.IsNullOrEmpty(clientId) && s_clientConnections.TryGetValue(clientId, out var connections))
        {
            connections.TryRemove(Context.ConnectionId, out _);
            if (connections.IsEmpty)
                s_clientConnections.TryRemove(clientId, out _);
        }

        await base.OnDisconnectedAsync(exception).ConfigureAwait(false);
    }

    /// <summary>
    /// Proxy to the pages of the client; null when the client has no open connection.
    /// </summary>
    public static IClientProxy GetClientProxy(string clientId)
    {
        if (string.IsNullOrEmpty(clientId) || s_hubContext == null
            || !s_clientConnections.TryGetValue(clientId, out var connections) || connections.IsEmpty)
            return null;

        return s_hubContext.Clients.Group(clientId);
    }
}
