using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient.Interfaces
{
    /// <summary>
    /// Runs calls on an adapter of TAdapter on behalf of the caller, wherever the adapter lives.
    /// </summary>
    public interface IProxy<TAdapter> : IExpressionProxy<TAdapter>
    {
        /// <summary>
        /// Calls the function on the adapter and returns its result.
        /// </summary>
        Task<TResult> ExecuteAsync<TResult>(Func<TAdapter, Task<TResult>> func, CancellationToken cancellationToken = default);

        /// <summary>
        /// Calls the function on the adapter on behalf of the command arguments (an
        /// Allabex.Core.Data.CommandArguments) the function itself is given, and returns its result.
        /// </summary>
        Task<TResult> ExecuteAsync<TResult>(Func<TAdapter, Task<TResult>> func, object arguments, CancellationToken cancellationToken = default)
        {
            return ExecuteAsync(func, cancellationToken);
        }

        /// <summary>
        /// Calls the action on the adapter.
        /// </summary>
        Task ExecuteAsync(Func<TAdapter, Task> action, CancellationToken cancellationToken = default);

        /// <summary>
        /// Runs the adapter's command of the given name with the command arguments (an
        /// Allabex.Core.Data.CommandArguments) and returns its result.
        /// </summary>
        Task<TResult> ExecuteAsync<TResult>(string commandName, object arguments, CancellationToken cancellationToken = default);
    }
}
