using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A navigation node dragged in a tree and dropped onto another node.
    /// </summary>
    public class NavigationItemDragDropEventArgs : DragDropEventArgs
    {
        public NavigationItemDragDropEventArgs(string sourceId, INode<INavigationItem> draggedNodeItem, string draggedNode)
        {
            SourceID = sourceId;
            DraggedNodeItem = draggedNodeItem;
            DraggedNode = draggedNode;
        }

        /// <summary>The id of the source the dragged node comes from.</summary>
        public string SourceID { get; private set; }

        public INode<INavigationItem> DraggedNodeItem { get; private set; }

        /// <summary>The id of the dragged node in the tree.</summary>
        public string DraggedNode { get; private set; }

        public INode<INavigationItem> TargetNodeItem { get; set; }
    }
}
