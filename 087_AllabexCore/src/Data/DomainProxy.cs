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
        /// <summary>
        /// Runs the command with the arguments as <see cref="ExecuteCommand{T}"/> does, for an operation the user may stop:
        /// <paramref name="cancelToken"/> is the id of the background operation it runs in.
        /// </summary>
        public static T ExecuteCancellableCommand<T>(Guid cancelToken, Allabex.Core.ServiceHelper.DomainCommand<T> command, CommandArguments arguments)
        {
            return command(arguments);
        }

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
