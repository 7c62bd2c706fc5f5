using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An event of a view that its presenter handles asynchronously (the view awaits the handler).
    /// </summary>
    public delegate Task AsyncViewEventHandler<TView, TEventArgs>(TView sender, TEventArgs e, CancellationToken cancellationToken) where TEventArgs : EventArgs;
}
