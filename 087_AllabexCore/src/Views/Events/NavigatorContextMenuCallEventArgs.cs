using System;
using System.Drawing;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user calls the context menu of a node of a navigation tree; subscribers fill in
    /// <see cref="Menu"/> (and <see cref="MenuFilter"/>).
    /// </summary>
    public class NavigatorContextMenuCallEventArgs : ViewEventArgs
    {
        public NavigatorContextMenuCallEventArgs(INode<INavigationItem> node, string nodeId, Point point)
        {
            NavigationNodeItem = node;
            NodeId = nodeId;
            Point = point;
        }

        public INode<INavigationItem> NavigationNodeItem { get; private set; }

        /// <summary>The id of the node in the tree.</summary>
        public string NodeId { get; private set; }

        /// <summary>Where the menu is shown.</summary>
        public Point Point { get; private set; }

        /// <summary>The menu to show; null shows none.</summary>
        public ITreeStruct<ILeaf> Menu { get; set; }

        /// <summary>Tells whether a menu item is offered for the node.</summary>
        public Func<ILeaf, INode<INavigationItem>, bool> MenuFilter { get; set; }
    }
}
