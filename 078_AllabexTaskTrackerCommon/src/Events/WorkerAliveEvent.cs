/*
 * Heartbeat message naming a worker, whose id cannot change once it is constructed.
 */
namespace Allabex.TaskTracker.Common.Events;

public sealed class WorkerAliveEvent
{
    public WorkerAliveEvent(string workerId)
    {
        WorkerId = workerId;
    }

    public string WorkerId { get; }
}
