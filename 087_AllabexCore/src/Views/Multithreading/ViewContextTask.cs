using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// An operation built by <see cref="TaskBuilder"/>.
    /// </summary>
    public class ViewContextTask
    {
        private readonly Func<CancellationToken, Task> m_func;

        public ViewContextTask(Func<CancellationToken, Task> func)
        {
            m_func = func;
        }

        /// <summary>
        /// The source whose token the operation gets (cancelling it stops the operation); null: none.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public ViewContextTask WithCancellationTokenSource(CancellationTokenSource cancellationTokenSource)
        {
            CancellationTokenSource = cancellationTokenSource;
            return this;
        }

        public Task RunAsync()
        {
            var token = CancellationTokenSource?.Token ?? CancellationToken.None;
            token.ThrowIfCancellationRequested();
            return m_func(token);
        }
    }
}
