using System.Collections.Generic;
using Allabex.Budget.DomainObjects.Items;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The tree of the budget hierarchy: its nodes open, and each kind of node has its own
    /// context menu.
    /// </summary>
    public interface IBudgetHierarchyView : ITreeView
    {
        event ViewEventHandler<IBudgetHierarchyView, NavigatorNodeOpenEventArgs> NodeOpen;

        event ViewEventHandler<IBudgetHierarchyView, NavigatorContextMenuClickEventArgs> ContextMenuClick;

        /// <summary>
        /// The context menu of each kind of node.
        /// </summary>
        void SetContextMenu(Dictionary<BudgetNodeType, TreeStructure> contextMenu);
    }
}
