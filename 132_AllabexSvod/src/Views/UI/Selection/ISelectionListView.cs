using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// View of the selection list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISelectionListView : IBaseDictionaryView
    {
        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
    }
}
