using System;

namespace Allabex.Core
{
    /// <summary>
    /// Base of the objects that hold resources: Dispose() and a finalizer's Dispose(false) both
    /// end in Dispose(bool), which frees the managed resources (only when disposing) and the
    /// native ones once.
    /// </summary>
    public abstract class DisposableObject : IDisposable
    {
        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the managed resources; called once, from Dispose().
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
        }

        /// <summary>
        /// Frees the native resources; called once, from Dispose() or the finalizer.
        /// </summary>
        protected virtual void CleanUpNativeResources()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (disposing)
                    {
                        CleanUpManagedResources();
                    }

                    CleanUpNativeResources();
                }
            }
            finally
            {
                IsDisposed = true;
            }
        }
    }
}
