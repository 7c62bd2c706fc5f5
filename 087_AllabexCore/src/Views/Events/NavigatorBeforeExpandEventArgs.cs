using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A node of a navigation tree is about to be expanded (its branch may have to be loaded).
    /// </summary>
    public class NavigatorBeforeExpandEventArgs : ViewEventArgs
    {
        public INode<INavigationItem> NavigationNodeItem { get; set; }

        /// <summary>The id of the node in the tree.</summary>
        public string NodeId { get; set; }
    }
}
