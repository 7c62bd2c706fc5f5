using System.Threading;
using Allabex.Core.Multithreading;

namespace Allabex.Core.Views.Multithreading
{
    /// <summary>
    /// A background operation run for a view: its frame covers the view while it runs.
    /// </summary>
    public interface IBackgroundHandlerInViewContext : IBackgroundHandler
    {
        /// <summary>
        /// Whether and how the user may cancel the operation.
        /// </summary>
        CancelPolicy CancelPolicy { get; }

        /// <summary>
        /// Token cancelled when the user cancels the operation.
        /// </summary>
        CancellationToken CancelToken { get; }

        /// <summary>
        /// The view context the handler's operation runs in.
        /// </summary>
        Allabex.Core.Views.Abstract.ViewContext.ViewContext ViewContext { get; }
    }
}
