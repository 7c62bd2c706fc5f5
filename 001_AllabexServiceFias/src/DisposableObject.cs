namespace Allabex.ServiceFias
{
    /// <summary>
    /// Base of objects that free resources once: managed ones on Dispose, both kinds from a
    /// finalizer through Dispose(false).
    /// </summary>
    public abstract class DisposableObject : IDisposable, IAsyncDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public ValueTask DisposeAsync()
        {
            Dispose();
            return ValueTask.CompletedTask;
        }

        protected void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
                CleanUpManagedResources();

            _disposed = true;
        }

        protected virtual void CleanUpManagedResources()
        {
        }
    }
}
