using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The access of a user to the buttons of an object's toolbar, a check box each; saving is
    /// asked for with a <see cref="Events.SavingViewEventArgs"/>.
    /// </summary>
    public interface IToolbarAccessView : IView, IBaseNestedView
    {
        /// <summary>The changes were saved (or not).</summary>
        void OnOutcomeSaved(bool success);
    }
}
