namespace Allabex.MQ.Core
{
    /// <summary>
    /// How the broker runs a worker call.
    /// </summary>
    public enum WorkerCallMode
    {
        /// <summary>
        /// The call runs at once and the caller waits for it.
        /// </summary>
        Direct = 0,

        /// <summary>
        /// The call runs later, in the worker's queue, after the calls posted before it.
        /// </summary>
        Deferred = 1,

        /// <summary>
        /// The call runs later, beside the other calls of the queue.
        /// </summary>
        DeferredConcurrent = 2,

        /// <summary>
        /// The call runs later beside the calls of other users, in order with the calls of the same
        /// user in the queue.
        /// </summary>
        DeferredConcurrentQueued = 3
    }
}
