using System.Threading;

namespace Allabex.WCF.Common.MultiThreading
{
    /// <summary>
    /// Makes the reader/writer locks that ReadLock and WriteLock take.
    /// </summary>
    public static class LockerFactory
    {
        public static ReaderWriterLockSlim GetLocker()
        {
            return new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }
    }
}
