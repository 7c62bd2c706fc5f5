namespace Allabex.ServiceFias
{
    public static class DisposableHelper
    {
        /// <summary>
        /// Disposes the object if it is disposable (asynchronously where it can be); anything else
        /// is left as it is.
        /// </summary>
        public static async ValueTask TryDispose(object obj)
        {
            if (obj is IAsyncDisposable asyncDisposable)
                await asyncDisposable.DisposeAsync().ConfigureAwait(false);
            else if (obj is IDisposable disposable)
                disposable.Dispose();
        }
    }
}
