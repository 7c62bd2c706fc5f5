using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// View of the selection result screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISelectionResultView : IView
    {
        bool IsOpened { get; }
    }
}
