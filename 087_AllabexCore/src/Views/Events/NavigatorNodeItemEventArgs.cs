using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// Something is to be done with a node of a navigation tree (null: with no node).
    /// </summary>
    public class NavigatorNodeItemEventArgs : ViewEventArgs
    {
        public INode<INavigationItem> NavigationNodeItem { get; set; }

        /// <summary>The id (link) of the node in the tree.</summary>
        public string NodeLink { get; set; }
    }
}
