namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Work done in the background: gives its result, and false when it stopped without one
    /// (cancelled).
    /// </summary>
    public delegate bool BackgroundOperation(IBackgroundHandler bghandler, out object result, params object[] arguments);
}
