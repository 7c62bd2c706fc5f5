using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The rows of a list shown as a tree (nodes of <see cref="INavigationItem"/> built from the rows)
    /// as the web client's tree nodes: id is the row's key, text its shown text.
    /// </summary>
    public static class TreeList
    {
        /// <summary>
        /// The web nodes of the nodes. The whole tree (branch false) carries each node's children;
        /// a branch loaded on expanding a node (branch true) carries none: each of its nodes can be
        /// expanded, and its rows are asked for when it is.
        /// </summary>
        public static List<object> GetTree(IEnumerable<INode<INavigationItem>> nodes, bool branch)
        {
            return GetTree<TreeNavigation.WebAccessNode>(nodes, branch).Cast<object>().ToList();
        }

        /// <summary>
        /// The same, as web nodes of the given kind.
        /// </summary>
        public static List<TNode> GetTree<TNode>(IEnumerable<INode<INavigationItem>> nodes, bool branch) where TNode : TreeNavigation.WebAccessNode, new()
        {
            var result = new List<TNode>();
            foreach (var node in nodes)
            {
                var hasChildren = node.DirectChildren.Count > 0;
                result.Add(new TNode
                {
                    id = node.Data.Link,
                    text = node.Data.Name,
                    code = node.Data.Code,
                    iconCls = node.Data.Image,
                    access = node.Data.Access,
                    leaf = !branch && !hasChildren,
                    expandable = branch || hasChildren,
                    children = !branch && hasChildren ? GetTree<TNode>(node.DirectChildren.Nodes, false).ConvertAll(child => (TreeNavigation.WebAccessNode)child) : null
                });
            }
            return result;
        }
    }
}
