namespace Allabex.SMEV.Utils;

/// <summary>
/// Base of objects that free resources: Dispose frees the managed ones once, a finalizer of a
/// subclass calls Dispose(false).
/// </summary>
public abstract class DisposableObject : IDisposable
{
    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed)
            return;

        if (disposing)
            CleanUpManagedResources();

        IsDisposed = true;
    }

    /// <summary>
    /// Frees the managed resources; runs on Dispose only.
    /// </summary>
    protected virtual void CleanUpManagedResources()
    {
    }
}
