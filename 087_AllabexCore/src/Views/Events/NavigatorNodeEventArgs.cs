using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A node of the navigator becomes active.
    /// </summary>
    public class NavigatorNodeEventArgs : ViewEventArgs
    {
        public INode<INavigationItem> NavigationNodeItem { get; set; }

        /// <summary>The id of the node in the tree.</summary>
        public string NodeId { get; set; }
    }
}
