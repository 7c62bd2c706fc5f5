using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Core.Hub;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.Core.WebNext.Models.Notification;

/// <summary>
/// Messages to the pages of a user's session over SignalR.
/// </summary>
public class Notification
{
    private readonly UserSession m_userSession;

    public Notification(UserSession userSession)
    {
        m_userSession = userSession;
    }

    /// <summary>
    /// Shows a toast on the user's pages (method "ShowToast"); dropped when none is open.
    /// </summary>
    public async Task ShowToast(ToastConfig config)
    {
        var proxy = SignalRHub.GetClientProxy(m_userSession?.ClientId);
        if (proxy != null)
            await proxy.SendAsync("ShowToast", config).ConfigureAwait(false);
    }
}
