using System.Threading;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// The synchronization contexts of the application: the one of its main (user interface)
    /// thread, captured when the main window starts, so work from other threads can be posted to it.
    /// </summary>
    public static class SynchronizationContexts
    {
        public static SynchronizationContext MainThreadSynchronizationContext { get; set; }
    }
}
