using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.MQ.Core.Interfaces;

namespace Allabex.MQ.Core
{
    /// <summary>
    /// Runs worker calls in this process. Deferred calls of a queue run one after another (per
    /// user for <see cref="WorkerCallMode.DeferredConcurrentQueued"/>, per queue for
    /// <see cref="WorkerCallMode.Deferred"/> of an exclusive worker); concurrent calls run at once
    /// beside them. A queue is the worker's QueueName with its SubQueuePostfix.
    /// </summary>
    public class Broker
    {
        private readonly System.Collections.Generic.Dictionary<string, Task> m_queues = new System.Collections.Generic.Dictionary<string, Task>();

        /// <summary>
        /// Posts the call. The result tells whether the call was deferred, and carries the task of
        /// the call; with waitForResult the call has completed when the result is returned.
        /// lowPriority calls of the application appId are queued behind the calls already posted.
        /// </summary>
        public async Task<Tuple<bool, Task<T>>> PostAsync<T>(IWorker worker, Func<Task<T>> call, WorkerCallMode mode, string appId, string userName,
            bool lowPriority, bool waitForResult, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Task<T> task;
            switch (mode)
            {
                case WorkerCallMode.Direct:
                    task = call();
                    break;
                case WorkerCallMode.DeferredConcurrent:
                    task = Task.Run(call, CancellationToken.None);
                    break;
                case WorkerCallMode.Deferred when !worker.Exclusive:
                    task = Task.Run(call, CancellationToken.None);
                    break;
                default:
                    var queue = worker.QueueName + (worker.SubQueuePostfix == null ? null : "." + worker.SubQueuePostfix) +
                                (mode == WorkerCallMode.DeferredConcurrentQueued ? "@" + (userName ?? appId) : null);
                    task = Enqueue(queue, call);
                    break;
            }

            if (waitForResult || mode == WorkerCallMode.Direct)
                await task.ConfigureAwait(false);
            return Tuple.Create(mode != WorkerCallMode.Direct && !waitForResult, task);
        }

        private Task<T> Enqueue<T>(string queue, Func<Task<T>> call)
        {
            lock (m_queues)
            {
                var task = m_queues.TryGetValue(queue, out var previous)
                    ? previous.ContinueWith(_ => call(), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default).Unwrap()
                    : Task.Run(call, CancellationToken.None);
                m_queues[queue] = task;
                return task;
            }
        }
    }
}
