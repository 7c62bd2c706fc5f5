using System.Collections.Concurrent;
using Allabex.Core.WebNext.Models.Core;

namespace Allabex.Core.WebNext.Models.BackgroundTask;

/// <summary>
/// The tasks running in the background, by session id.
/// </summary>
public static class BackgroundTaskProvider
{
    public static readonly ConcurrentDictionary<string, object> Handlers = new();

    /// <summary>
    /// The task of the session id when it runs for the user's client; else null.
    /// </summary>
    public static BackgroundTask GetBackgroundTask(string sessionId, UserSession user)
    {
        return sessionId != null && Handlers.TryGetValue(sessionId, out var task) && task is BackgroundTask bg && bg.ClientId == user.ClientId ? bg : null;
    }

    public static void RegisterBackgroundTask(BackgroundTask task)
    {
        Handlers.TryAdd(task.SessionId, task);
    }

    public static void UnregisterBackgroundTask(BackgroundTask task)
    {
        Handlers.TryRemove(task.SessionId, out _);
    }
}
