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

        /// <summary>
        /// Where the operation tells its progress (the view's context while it runs in it); null: nowhere.
        /// </summary>
        public IProgress<Allabex.Core.Multithreading.ProgressInfo> Progress { get; set; }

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
