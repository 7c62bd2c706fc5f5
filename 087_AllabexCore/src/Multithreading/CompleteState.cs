namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// How a background operation ended.
    /// </summary>
    public enum CompleteState
    {
        None = 0,
        Success,
        Canceled,
        Failed,
        /// <summary>The operation has ended (the same as <see cref="Success"/>).</summary>
        Complete = Success,

        /// <summary>The operation did not start: another one holds the lock (mutex) it needs.</summary>
        MutexLockFailed = 4
    }
}
