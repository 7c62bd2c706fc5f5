/*
 * Routing key strings for status and result events, worker heartbeats, and the request kinds.
 */
namespace Allabex.TaskTracker.Common;

public static class RoutingKeys
{
    public const string STATUS = "status";
    public const string RESULT = "result";

    /// <summary>
    /// Reuses the queue name, so this key is "worker.alive" and changes whenever
    /// TopologyNames.WORKER_ALIVE_QUEUE does.
    /// </summary>
    public const string WORKER_ALIVE = TopologyNames.WORKER_ALIVE_QUEUE;

    public const string CREATE = "create";
    public const string INFO = "info";
    public const string ACTUAL_RESULT = "actual.result";
    public const string ALL_RESULTS = "all.results";

    public const string LIST = "list";
    public const string CANCELING_LIST = "canceling.list";
}
