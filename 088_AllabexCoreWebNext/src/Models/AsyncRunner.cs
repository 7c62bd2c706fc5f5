using Autofac;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Runs work on a T resolved in its own lifetime scope of the container, ended with the work; a
/// failure of the work is logged.
/// </summary>
public class AsyncRunner<T> : IAsyncRunner<T>
{
    private readonly ILifetimeScope m_scope;
    private readonly ILogger<AsyncRunner<T>> m_logger;

    public AsyncRunner(ILifetimeScope scope, ILogger<AsyncRunner<T>> logger)
    {
        m_scope = scope;
        m_logger = logger;
    }

    public Task RunAsync(Func<T, Task> work)
    {
        var scope = m_scope.BeginLifetimeScope();
        Task task;
        try
        {
            task = work(scope.Resolve<T>());
        }
        catch
        {
            scope.Dispose();
            throw;
        }
        return task.ContinueWith(t =>
        {
            if (t.IsFaulted)
                m_logger.LogError(t.Exception, "Фоновая задача {Task} завершилась с ошибкой", typeof(T).Name);
            scope.Dispose();
        }, TaskScheduler.Default);
    }
}
