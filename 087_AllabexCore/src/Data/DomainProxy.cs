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

        /// <summary>
        /// Runs the domain command <paramref name="command"/> in this process with
        /// <paramref name="arguments"/> and gives its result.
        /// </summary>
        public static T ExecuteCommand<T>(Allabex.Core.ServiceHelper.DomainCommand<T> command, CommandArguments arguments)
        {
            return command(arguments);
        }

        /// <summary>
        /// The application server answered with a version other than the application's own.
        /// </summary>
        public static event EventHandler VersionMismatch;

        /// <summary>
        /// Tells the application that the server's version differs from its own.
        /// </summary>
        public static void OnVersionMismatch()
        {
            var handler = VersionMismatch;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }
}
