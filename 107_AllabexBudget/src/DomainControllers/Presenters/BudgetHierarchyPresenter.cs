using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.UI.Bookmarks;

namespace Allabex.Budget.DomainControllers.Presenters
{
    /// <summary>
    /// The tree of the budget hierarchy of the connected user (opened in the background with the
    /// navigator); the desktop's bookmarks to its nodes come from it.
    /// </summary>
    public class BudgetHierarchyPresenter : SimplePresenter, IBookmarkSource
    {
    }
}
