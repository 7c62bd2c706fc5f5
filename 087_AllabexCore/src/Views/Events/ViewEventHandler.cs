using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// An event of the view <paramref name="sender"/>.
    /// </summary>
    public delegate void ViewEventHandler<TView, TEventArgs>(TView sender, TEventArgs e) where TEventArgs : EventArgs;
}
