using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// An operation with a result built by <see cref="TaskBuilder"/>.
    /// </summary>
    public class ViewContextTask<TResult>
    {
        private readonly Func<CancellationToken, Task<TResult>> m_func;

        public ViewContextTask(Func<CancellationToken, Task<TResult>> func)
        {
            m_func = func;
        }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        /// <summary>
        /// Where the operation tells its progress (the view's context while it runs in it); null: nowhere.
        /// </summary>
        public IProgress<Allabex.Core.Multithreading.ProgressInfo> Progress { get; set; }

        public ViewContextTask<TResult> WithCancellationTokenSource(CancellationTokenSource cancellationTokenSource)
        {
            CancellationTokenSource = cancellationTokenSource;
            return this;
        }

        public Task<TResult> RunAsync()
        {
            var token = CancellationTokenSource?.Token ?? CancellationToken.None;
            token.ThrowIfCancellationRequested();
            return m_func(token);
        }
    }
}
