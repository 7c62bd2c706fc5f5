using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.MQ.Core.LocalPool
{
    /// <summary>
    /// Pool of local background workers: runs a call of a worker taken from the application's
    /// services on the thread pool, apart from the request that posted it. Calls still running are
    /// cancelled when the pool is disposed.
    /// </summary>
    public class WorkersPool : IDisposable
    {
        private readonly IServiceProvider m_serviceProvider;
        private readonly CancellationTokenSource m_stopping = new CancellationTokenSource();

        public WorkersPool(IServiceProvider serviceProvider)
        {
            m_serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Posts the call of the worker <typeparamref name="TWorker"/> and returns once it is posted; the
        /// call gets the pool's token, since the caller's token ends with the caller.
        /// </summary>
        public Task ExecuteBackgroundAsync<TWorker>(Func<ILocalWorker, CancellationToken, Task> action, CancellationToken cancellationToken)
            where TWorker : ILocalWorker
        {
            cancellationToken.ThrowIfCancellationRequested();
            var worker = (ILocalWorker)m_serviceProvider.GetService(typeof(TWorker))
                         ?? throw new InvalidOperationException($"Обработчик {typeof(TWorker).FullName} не зарегистрирован.");
            var token = m_stopping.Token;
            Task.Run(async () =>
            {
                try
                {
                    await action(worker, token).ConfigureAwait(false);
                }
                catch (Exception ex) when (!token.IsCancellationRequested)
                {
                    Trace.TraceError($"{typeof(TWorker).Name}: {ex}");
                }
            }, CancellationToken.None);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            m_stopping.Cancel();
            m_stopping.Dispose();
        }
    }
}
