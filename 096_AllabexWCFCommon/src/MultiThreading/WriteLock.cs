using System;
using System.Threading;

namespace Allabex.WCF.Common.MultiThreading
{
    /// <summary>
    /// Holds the write lock of the locker from construction until disposed.
    /// </summary>
    public class WriteLock : IDisposable
    {
        private readonly ReaderWriterLockSlim locker;

        public WriteLock(ReaderWriterLockSlim locker)
        {
            this.locker = locker;
            locker.EnterWriteLock();
        }

        public void Dispose()
        {
            locker.ExitWriteLock();
        }
    }
}
