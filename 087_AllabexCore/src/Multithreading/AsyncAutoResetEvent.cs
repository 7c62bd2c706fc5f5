using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// An event that lets one waiter through each time it is set: a set with no waiter leaves
    /// the event set for the next wait, a wait on a set event passes at once and resets it.
    /// </summary>
    public sealed class AsyncAutoResetEvent
    {
        private readonly Queue<TaskCompletionSource<bool>> m_waiters = new Queue<TaskCompletionSource<bool>>();
        private bool m_signaled;

        public AsyncAutoResetEvent(bool initialState)
        {
            m_signaled = initialState;
        }

        public Task WaitAsync(CancellationToken cancellationToken = default)
        {
            lock (m_waiters)
            {
                if (m_signaled)
                {
                    m_signaled = false;
                    return Task.CompletedTask;
                }
                var waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (cancellationToken.CanBeCanceled)
                    cancellationToken.Register(() => waiter.TrySetCanceled());
                m_waiters.Enqueue(waiter);
                return waiter.Task;
            }
        }

        public Task SetAsync(CancellationToken cancellationToken = default)
        {
            lock (m_waiters)
            {
                while (m_waiters.Count > 0)
                {
                    if (m_waiters.Dequeue().TrySetResult(true))
                        return Task.CompletedTask;
                }
                m_signaled = true;
                return Task.CompletedTask;
            }
        }

        public Task ResetAsync(CancellationToken cancellationToken = default)
        {
            lock (m_waiters)
            {
                m_signaled = false;
                return Task.CompletedTask;
            }
        }
    }
}
