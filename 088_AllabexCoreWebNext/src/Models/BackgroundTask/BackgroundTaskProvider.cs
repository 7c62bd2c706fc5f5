using System.Collections.Concurrent;

namespace Allabex.Core.WebNext.Models.BackgroundTask;

/// <summary>
/// The tasks running in the background, by session id.
/// </summary>
public static class BackgroundTaskProvider
{
    public static readonly ConcurrentDictionary<string, object> Handlers = new();

    public static void RegisterBackgroundTask(BackgroundTask task)
    {
        Handlers.TryAdd(task.SessionId, task);
    }

    public static void UnregisterBackgroundTask(BackgroundTask task)
    {
        Handlers.TryRemove(task.SessionId, out _);
    }
}
