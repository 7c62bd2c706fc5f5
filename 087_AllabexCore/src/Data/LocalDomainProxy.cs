using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Runs the domain calls in this process, where the adapters are made: the call is made
    /// directly; a cancelled token stops it before it starts.
    /// </summary>
    public class LocalDomainProxy : IDomainProxy
    {
        public Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> func, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return func();
        }
    }
}
