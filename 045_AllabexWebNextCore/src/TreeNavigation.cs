using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Navigation trees of the server (nodes of <see cref="INavigationItem"/>) as the web client's
    /// tree nodes.
    /// </summary>
    public static class TreeNavigation
    {
        /// <summary>
        /// A node of the web client's tree.
        /// </summary>
        public class WebAccessNode
        {
            public string id { get; set; }

            public string text { get; set; }

            public string code { get; set; }

            public string iconCls { get; set; }

            public bool leaf { get; set; }

            public bool expandable { get; set; }

            /// <summary>
            /// The user's rights to the item.
            /// </summary>
            public int access { get; set; }

            /// <summary>
            /// The child nodes; null for a leaf.
            /// </summary>
            public List<WebAccessNode> children { get; set; }
        }

        /// <summary>
        /// The web nodes of the nodes, each with its children: id is the item's link, text its name.
        /// </summary>
        public static List<WebAccessNode> GetTree(IEnumerable<INode<INavigationItem>> nodes)
        {
            return TreeList.GetTree<WebAccessNode>(nodes, false);
        }
    }
}
