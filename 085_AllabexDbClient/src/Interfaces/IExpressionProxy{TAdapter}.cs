using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient.Interfaces
{
    /// <summary>
    /// Runs a call on an adapter of TAdapter given as an expression (which a proxy that runs the adapter
    /// elsewhere can send). A base of <see cref="IProxy{TAdapter}"/>, so a lambda still binds to the
    /// proxy's own delegate overload and only an expression comes here.
    /// </summary>
    public interface IExpressionProxy<TAdapter>
    {
        /// <summary>
        /// Calls the adapter's method the expression names and returns its result.
        /// </summary>
        Task<TResult> ExecuteAsync<TResult>(Expression<Func<TAdapter, Task<TResult>>> expression, CancellationToken cancellationToken = default);
    }
}
