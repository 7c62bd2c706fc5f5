using Allabex.SMEV.Service2.Threading;
using System;
using System.Threading;

namespace Allabex.SMEV.Service2.SmevWorkers;

    /// <summary>
    /// Counts running workers so that shutdown can wait for them to finish.
    /// </summary>
    public static class WorkersSynchronizer
{
    private static readonly Synchronized<bool> Shutdown = new Synchronized<bool>(false);
    private static readonly CountdownEvent CountdownEvent = new CountdownEvent(0);
    public static bool IsShutdown => Shutdown;

    public static void BeginShutdown() =>
        Shutdown.Value = true;

    /// <summary>
    /// The count starts at zero, so the event begins set. AddCount throws on a set CountdownEvent,
    /// so the first worker after an idle period uses Reset(1) instead.
    /// </summary>
    public static void BeginWorker()
    {
        // The check and the change are one step under the lock, so workers starting at the same
        // time cannot both reset the count to one.
        lock (CountdownEvent)
        {
            // https://docs.microsoft.com/en-us/dotnet/api/system.threading.countdownevent
            if (CountdownEvent.IsSet)
            {
                // вторая итерация
                CountdownEvent.Reset(1);
            }
            else
            {
                CountdownEvent.AddCount(1);
            }
        }
    }

    public static void EndWorker()
    {
        lock (CountdownEvent)
        {
            CountdownEvent.Signal(1);
        }
    }

    /// <summary>
    /// Returns true as soon as the count reaches zero, or false when the timeout expires first.
    /// </summary>
    public static bool WaitWorker(TimeSpan timeout) => CountdownEvent.Wait(timeout);
}
