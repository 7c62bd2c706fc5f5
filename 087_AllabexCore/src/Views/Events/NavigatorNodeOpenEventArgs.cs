using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user opens a node of a navigation tree.
    /// </summary>
    public class NavigatorNodeOpenEventArgs : ViewEventArgs
    {
        public NavigatorNodeOpenEventArgs(INode<INavigationItem> node, string nodeId)
        {
            Node = node;
            NodeId = nodeId;
        }

        public INode<INavigationItem> Node { get; private set; }

        /// <summary>The id of the node in the tree.</summary>
        public string NodeId { get; private set; }
    }
}
