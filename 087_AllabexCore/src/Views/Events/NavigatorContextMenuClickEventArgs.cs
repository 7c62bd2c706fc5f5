using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user clicks an item of the context menu of a node of a navigation tree.
    /// </summary>
    public class NavigatorContextMenuClickEventArgs : ViewEventArgs
    {
        public NavigatorContextMenuClickEventArgs(INode<INavigationItem> node, string nodeId, ILeaf menuItem)
        {
            Node = node;
            NodeId = nodeId;
            MenuItem = menuItem;
        }

        public INode<INavigationItem> Node { get; private set; }

        /// <summary>The id of the node in the tree.</summary>
        public string NodeId { get; private set; }

        /// <summary>The clicked item of the menu.</summary>
        public ILeaf MenuItem { get; private set; }
    }
}
