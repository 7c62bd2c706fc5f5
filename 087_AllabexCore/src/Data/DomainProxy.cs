using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Runs domain calls in the process of the application: the call is made when the token is
    /// not cancelled, and its result or error is passed on.
    /// </summary>
    public class DomainProxy : IDomainProxy
    {
        public async Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> call, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return await call().ConfigureAwait(false);
        }
    }
}
