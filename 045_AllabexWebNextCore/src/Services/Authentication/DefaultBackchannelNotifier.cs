using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.Core.Services.Authentication;

/// <summary>
/// Calls the method on the open pages of the client through the SignalR hub (the group of the
/// client id); nothing is sent when the client has no open page.
/// </summary>
public class DefaultBackchannelNotifier : IBackchannelNotifier
{
    private readonly IHubContext<SignalRHub> m_hubContext;

    public DefaultBackchannelNotifier(IHubContext<SignalRHub> hubContext)
    {
        m_hubContext = hubContext;
    }

    public Task NotifyAsync(string clientId, string method, object arg = null)
    {
        return m_hubContext.Clients.Group(clientId).SendAsync(method, arg);
    }
}
