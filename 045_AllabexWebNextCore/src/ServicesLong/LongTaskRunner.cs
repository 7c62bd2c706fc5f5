using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.ServicesLong
{
    /// <summary>
    /// Runs long tasks in the background and keeps a cancellation source for each running task
    /// until it ends, so that <see cref="Cancel"/> can stop it by id.
    /// </summary>
    public class LongTaskRunner : ILongTaskRunner
    {
        private readonly ConcurrentDictionary<string, CancellationTokenSource> m_runningTasks = new();
        private readonly ILifetimeScope m_lifetimeScope;
        private readonly ILogger m_logger;

        public LongTaskRunner(ILifetimeScope lifetimeScope, ILoggerFactory loggerFactory)
        {
            m_lifetimeScope = lifetimeScope;
            m_logger = loggerFactory.CreateLogger<LongTaskRunner>();
        }

        /// <summary>
        /// Runs the action with a T resolved in a scope of its own, which ends with the task.
        /// </summary>
        public LongTaskInfo Execute<T>(Func<T, LongTaskInfo, CancellationTokenSource, Task> action, string description = null, bool polling = false)
        {
            return Execute(async (longTaskInfo, cancellationTokenSource) =>
            {
                await using var scope = m_lifetimeScope.BeginLifetimeScope();
                await action(scope.Resolve<T>(), longTaskInfo, cancellationTokenSource).ConfigureAwait(false);
            }, description, polling);
        }

        /// <summary>
        /// Starts the action and returns at once with the task's info. A task stopped by
        /// <see cref="Cancel"/> is marked canceled; a task that fails gets the error report.
        /// </summary>
        public LongTaskInfo Execute(Func<LongTaskInfo, CancellationTokenSource, Task> action, string description = null, bool polling = false)
        {
            var longTaskInfo = new LongTaskInfo { Polling = polling };
            if (description != null)
            {
                longTaskInfo.Description = description;
            }

            var cancellationTokenSource = new CancellationTokenSource();
            m_runningTasks[longTaskInfo.Id] = cancellationTokenSource;

            Task.Run(async () =>
            {
                try
                {
                    await action(longTaskInfo, cancellationTokenSource).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested)
                {
                    longTaskInfo.Canceled = true;
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, "Long task {Id} failed", longTaskInfo.Id);
                    longTaskInfo.ErrorInfo = ErrorManager.CreateError(ex);
                }
                finally
                {
                    m_runningTasks.TryRemove(longTaskInfo.Id, out _);
                }
            });

            return longTaskInfo;
        }

        /// <summary>
        /// Stops the running task of the id; an unknown or finished task is left as it is.
        /// </summary>
        public void Cancel(string id)
        {
            if (id != null && m_runningTasks.TryRemove(id, out var cancellationTokenSource))
            {
                cancellationTokenSource.Cancel();
            }
        }
    }
}
