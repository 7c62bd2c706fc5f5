/*
 * Broker topology names: exchanges for task events, cancellation and RPC requests, and queues for
 * status, results, heartbeats and each request kind.
 */
namespace Allabex.TaskTracker.Common;

public static class TopologyNames
{
    public const string TASK_EVENT_EXCHANGE = "task.events";

    public const string TASK_STATUS_QUEUE = "task.status";
    public const string TASK_STATUS_QUEUE_APP = "task.status.app";
    public const string TASK_RESULT_QUEUE = "task.result";

    /// <summary>
    /// Also serves as the routing key RoutingKeys.WORKER_ALIVE, so renaming it changes both.
    /// </summary>
    public const string WORKER_ALIVE_QUEUE = "worker.alive";

    public const string TASK_CANCELING_EXCHANGE = "task.canceling";

    /// <summary>
    /// The request queue names below are the matching RoutingKeys values with a task. or tasks.
    /// prefix, so create pairs with task.create and list with tasks.list.
    /// </summary>
    public const string RPC_REQUEST_EXCHANGE = "rpc.requests";

    public const string TASK_CREATE_QUEUE = "task.create";
    public const string TASK_INFO_QUEUE = "task.info";
    public const string TASK_ACTUAL_RESULT_QUEUE = "task.actual.result";
    public const string TASK_ALL_RESULTS_QUEUE = "task.all.results";

    public const string TASKS_LIST_QUEUE = "tasks.list";
    public const string TASKS_CANCELING_LIST_QUEUE = "tasks.canceling.list";
}
