using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Logging;
using Allabex.Core.Utils;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Runs a background operation: on a pool thread when it is started from a user-interface
    /// thread (one with a synchronization context), the completion or failure callback then being
    /// posted back to that thread; on the calling thread otherwise. An error with no failure
    /// callback is logged and shown to the user.
    /// </summary>
    public class BackgroundHandler : IBackgroundHandler
    {
        private BackgroundHelper m_helper;
        private OnCompletedCommand m_completed;
        private OnFailedCommand m_failed;
        private TaskCompletionSource<object> m_operation;
        private volatile bool m_busy;
        private volatile bool m_cancel;

        [ThreadStatic]
        private static IBackgroundHandler t_completing;

        public BackgroundHandler(BGHandlerTypes handlerType, object owner, int id, BackgroundHelper helper, OnCompletedCommand completed, OnFailedCommand failed)
        {
            Setup(handlerType, owner, id, helper, completed, failed);
        }

        /// <summary>
        /// A handler of a class registered for a kind of handler (<see cref="MTManager.RegisterBGHandler{T}"/>);
        /// <see cref="MTManager"/> sets it up.
        /// </summary>
        protected BackgroundHandler()
        {
        }

        internal void Setup(BGHandlerTypes handlerType, object owner, int id, BackgroundHelper helper, OnCompletedCommand completed, OnFailedCommand failed)
        {
            if (helper == null)
                throw new ArgumentNullException("helper");
            HandlerType = handlerType;
            Owner = owner;
            Id = id;
            m_helper = helper;
            m_completed = completed;
            m_failed = failed;
        }

        /// <summary>
        /// Number the owner tells its operations apart by.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// The id the operation's long commands are cancelled by.
        /// </summary>
        public Guid CancelToken { get; } = Guid.NewGuid();

        public BGHandlerTypes HandlerType { get; private set; }

        public object Owner { get; private set; }

        public object Arguments
        {
            get { return m_helper.Arguments; }
        }

        public object Result { get; private set; }

        /// <summary>
        /// The handler whose completion callbacks run now on this thread (null outside them): the
        /// callbacks that are given only the complete state read the operation's result through it.
        /// </summary>
        public static IBackgroundHandler Completing
        {
            get { return t_completing; }
        }

        public Exception Error { get; private set; }

        public bool IsBusy
        {
            get { return m_busy; }
        }

        public bool IsReady
        {
            get { return !m_busy; }
        }

        public bool CancellationPending
        {
            get { return m_cancel; }
        }

        public string Message { get; private set; }

        public int Progress { get; private set; }

        /// <summary>
        /// Raised when the operation reports its progress (on the operation's thread).
        /// </summary>
        public event EventHandler ProgressChanged;

        /// <summary>
        /// Whether and how the user may cancel the operation.
        /// </summary>
        public CancelPolicy CancelPolicy { get; set; }

        public void ReportProgress(int percent, string message)
        {
            Progress = percent;
            Message = message;
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void CancelOperation()
        {
            m_cancel = true;
        }

        /// <summary>
        /// Starts the operation; the result stands for the running operation and completes when it ends.
        /// </summary>
        public virtual IAsyncResult ExecuteOperation(string message)
        {
            if (m_busy)
                throw new InvalidOperationException("Операция уже выполняется.");
            m_busy = true;
            m_cancel = false;
            Result = null;
            Error = null;
            Message = message;
            Progress = 0;
            var operation = m_operation = new TaskCompletionSource<object>();
            MTManager.OnOperationStarted(this);

            var context = SynchronizationContext.Current;
            if (context == null)
            {
                Finish(Run());
                return operation.Task;
            }
            ThreadPool.QueueUserWorkItem(state =>
            {
                var outcome = Run();
                context.Post(s => Finish(outcome), null);
            });
            return operation.Task;
        }

        private CompleteState Run()
        {
            try
            {
                object result;
                var done = m_helper.Operation(this, out result, m_helper.Arguments);
                Result = result;
                return done && !m_cancel ? CompleteState.Success : CompleteState.Canceled;
            }
            catch (Exception ex)
            {
                Error = ex;
                return CompleteState.Failed;
            }
        }

        private void Finish(CompleteState state)
        {
            m_busy = false;
            MTManager.OnOperationFinished(this);
            var outer = t_completing;
            t_completing = this;
            try
            {
                OnWorkerCompleted(new RunWorkerCompletedEventArgs(Result, state == CompleteState.Failed ? Error : null, state == CompleteState.Canceled));
            }
            finally
            {
                t_completing = outer;
                if (m_operation != null)
                    m_operation.TrySetResult(Result);
            }
        }

        /// <summary>
        /// The operation has ended: the owner is told (completed, or failed with the error).
        /// </summary>
        protected virtual void OnWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (m_completed != null)
                    m_completed(Owner, e.Cancelled ? CompleteState.Canceled : CompleteState.Success);
                return;
            }
            if (m_failed != null)
            {
                m_failed(Owner, Error);
                return;
            }
            ErrorHelper.ShowError(Message ?? "Ошибка выполнения операции", Error);
        }

        /// <summary>
        /// Runs the operation again (after it failed) with the same message.
        /// </summary>
        public void RetryOperation()
        {
            ExecuteOperation(Message);
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (m_busy)
                m_cancel = true;
            IsDisposed = true;
        }
    }
}
