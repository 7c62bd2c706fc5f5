using System;
using System.Xml.Serialization;

namespace Allabex.WinCrypto
{
    /// <summary>
    ///   Disposed event arguments
    /// </summary>
    public class DisposedEventArgs : EventArgs
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="DisposedEventArgs" /> class.
        /// </summary>
        /// <param name="disposing"> If set to <c>true</c> disposed was called because object assumed to be disposed, otherwise <c>false</c> disposed called from finalizer. </param>
        public DisposedEventArgs(bool disposing)
        {
            Disposing = disposing;
        }

        /// <summary>
        ///   Returns true if disposed was called from <see cref="System.IDisposable.Dispose" />, otherwise false
        /// </summary>
        public bool Disposing { get; private set; }
    }

    /// <summary>
    ///   Base class for object with IDisposable Idiom
    /// </summary>
    [Serializable]
    public abstract class DisposableObject : IDisposable
    {
        /// <summary>
        ///   Флаг определяет, был ли вызван Dispose у объекта
        /// </summary>
        [XmlIgnore]
        public bool IsDisposed { get; protected set; }

        /// <summary>
        ///   SyncRoot
        /// </summary>
        public object SyncRoot = new object();

        /// <summary>
        ///   Occurs when the object is disposed
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<DisposedEventArgs> Disposed;

        /// <summary>
        ///   Выполняется по IDisposable
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization after disposing keeps a finalizer in a subclass from
            // cleaning up a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Verifies that object is not disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Throws when object is disposed.</exception>
        public void VerifyNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
        }

        /// <summary>
        ///   Fires the <see cref="Disposed" /> event.
        /// </summary>
        /// <param name="e">
        ///   The <see cref="Allabex.WinCrypto.DisposedEventArgs"/> instance containing the event data.
        /// </param>
        private void FireDisposed(DisposedEventArgs e)
        {
            var handler = Disposed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        ///   Preforms cleanup of managed objects in idiom of IDisposable, meaning, that
        ///   rereferenced objects will be destroyed by garbage collector correctly.
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
        }

        /// <summary>
        ///   Preforms cleanup of unmanaged objects in idiom of IDisposable, meaning, that 
        ///   rereferenced objects will be destroyed by garbage collector correctly. This
        ///   method is called from finalizer.
        /// </summary>
        protected virtual void CleanUpNativeResources()
        {
        }

        /// <summary>
        ///   Override Dispose in decendants to provide the cleanup of managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        ///   If set to <c>true</c> disposed was called because object assumed to be
        ///   disposed by <see cref="System.IDisposable.Dispose" />, otherwise <c>false</c> disposed called
        ///   from finalizer.
        /// </param>
        /// <remarks>This method sets the <see cref="DisposableObject.IsDisposed"/> flag to <c>true</c></remarks>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls do nothing, so resources are released and
                // the event fires at most once.
                if (!IsDisposed)
                {
                    // Managed objects are touched only from Dispose; from a finalizer they may
                    // already be collected.
                    if (disposing)
                    {
                        CleanUpManagedResources();
                    }

                    CleanUpNativeResources();

                    // Subscribers are told whether disposal came from Dispose or from the
                    // finalizer.
                    FireDisposed(new DisposedEventArgs(disposing));
                }
            }
            finally
            {
                // Set in finally so the object counts as disposed even if a cleanup step or
                // handler throws.
                IsDisposed = true;
            }
        }
    }
}
