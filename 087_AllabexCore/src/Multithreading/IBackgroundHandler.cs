namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Runs one background operation for its owner and gives what it ended with.
    /// </summary>
    public interface IBackgroundHandler : System.IDisposable
    {
        /// <summary>
        /// The handler has been given up (disposed); it runs no more operations.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Runs the operation again (after it failed).
        /// </summary>
        void RetryOperation();

        /// <summary>
        /// Kind of the handler, as asked for.
        /// </summary>
        BGHandlerTypes HandlerType { get; }

        /// <summary>
        /// Object the operation runs for.
        /// </summary>
        object Owner { get; }

        /// <summary>
        /// Arguments the operation runs with (an object[]).
        /// </summary>
        object Arguments { get; }

        /// <summary>
        /// What the operation gave when it ended.
        /// </summary>
        object Result { get; }

        /// <summary>
        /// The error the operation ended with, if any.
        /// </summary>
        System.Exception Error { get; }

        /// <summary>
        /// The operation is running.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// The handler can start the operation (it is not running).
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// The operation was asked to stop; it checks this between its steps.
        /// </summary>
        bool CancellationPending { get; }

        /// <summary>
        /// Text telling what the operation is doing now.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// The id the operation's long commands are cancelled by (the server commands it runs are told it).
        /// </summary>
        System.Guid CancelToken { get; }

        /// <summary>
        /// How far the operation has come, in percent.
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// Starts the operation; <paramref name="message"/> tells the user what is being done.
        /// </summary>
        System.IAsyncResult ExecuteOperation(string message);

        /// <summary>
        /// Asks the operation to stop.
        /// </summary>
        void CancelOperation();

        /// <summary>
        /// Reports how far the operation has come.
        /// </summary>
        void ReportProgress(int percent, string message);
    }
}
