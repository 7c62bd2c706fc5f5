using System;

namespace Allabex.MQ.Core.Interfaces
{
    /// <summary>
    /// An object whose calls the broker runs: the queue its calls go to and how they share it.
    /// </summary>
    public interface IWorker
    {
        Version Version { get; }

        /// <summary>
        /// User the calls run for.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Queue of the calls, and the sub-queue within it (null for none).
        /// </summary>
        string QueueName { get; }

        string SubQueuePostfix { get; }

        /// <summary>
        /// Name of the task the calls belong to; null for none.
        /// </summary>
        string TaskName { get; }

        /// <summary>
        /// Calls of the worker's queue run one at a time.
        /// </summary>
        bool Exclusive { get; }
    }
}
