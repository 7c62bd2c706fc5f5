using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Runs a call of the domain objects (an adapter method) on behalf of the caller, wherever the
    /// domain objects live, and gives its result.
    /// </summary>
    public interface IDomainProxy
    {
        Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> func, CancellationToken cancellationToken = default);
    }
}
