using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Core.Hub;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.Core.WebNext.Models.BackgroundTask;

/// <summary>
/// A task run in the background for a user: known by its session id while it runs
/// (<see cref="BackgroundTaskProvider"/>), telling the user's pages of its progress and result over
/// SignalR (method "BackgroundTaskCallback").
/// </summary>
public abstract class BackgroundTask
{
    /// <summary>
    /// Id of the task, made when it is made.
    /// </summary>
    public string SessionId { get; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Session of the user the task runs for.
    /// </summary>
    protected abstract UserSession UserSession { get; }

    public string ClientId => UserSession?.ClientId;

    /// <summary>
    /// Stops the task.
    /// </summary>
    public abstract Task Abort(CancellationToken cancellationToken);

    protected async Task SendSignalrResponse(object result)
    {
        var proxy = SignalRHub.GetClientProxy(ClientId);
        if (proxy != null)
            await proxy.SendAsync("BackgroundTaskCallback", result).ConfigureAwait(false);
    }
}
