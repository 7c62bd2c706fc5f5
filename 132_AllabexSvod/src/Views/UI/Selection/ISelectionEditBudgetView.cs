using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// View of the selection edit budget screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISelectionEditBudgetView : IView
    {
        event ViewEventHandler<ISelectionEditBudgetView, OpenSelectionEditDictionaryEventArgs> OpenBudgetDictionary;
        event ViewEventHandler<ISelectionEditBudgetView, OpenSelectionEditDictionaryEventArgs> OpenOrganizationDictionary;
        event ViewEventHandler<ISelectionEditBudgetView, OpenSelectionEditDictionaryEventArgs> OpenTree;

        object AfterBudgetDictionaryOpened();
        object AfterOrganizationDictionaryOpened();
        object AfterTreeOpened();
    }
}
