using System;

namespace Allabex.DbClient
{
    /// <summary>
    /// Base class for objects that follow the IDisposable idiom: managed resources are cleaned up
    /// from Dispose, native ones from Dispose and from the finalizer, each at most once.
    /// </summary>
    public abstract class DisposableObject : IDisposable
    {
        /// <summary>
        /// Whether Dispose has run.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Throws ObjectDisposedException once the object is disposed.
        /// </summary>
        public void VerifyNotDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().ToString());
        }

        /// <summary>
        /// Cleans up managed objects; called from Dispose only.
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
        }

        /// <summary>
        /// Cleans up native resources; called from Dispose and from the finalizer.
        /// </summary>
        protected virtual void CleanUpNativeResources()
        {
        }

        /// <summary>
        /// disposing is true when called from Dispose and false when called from a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            if (disposing)
                CleanUpManagedResources();
            CleanUpNativeResources();
            IsDisposed = true;
        }
    }
}
