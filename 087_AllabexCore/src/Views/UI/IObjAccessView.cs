using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The access of a user to the objects (and the navigator's nodes), a check box per right;
    /// saving is asked for with a <see cref="SavingViewEventArgs"/>.
    /// </summary>
    public interface IObjAccessView : IView, IBaseNestedView
    {
        event ViewEventHandler<IObjAccessView, ToolbarAccessEventArgs> AccessToolbar;

        /// <summary>The changes were saved (or not).</summary>
        void OnOutcomeSaved(bool success);
    }
}
