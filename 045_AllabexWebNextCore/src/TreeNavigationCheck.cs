using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Navigation trees of the server whose items can be checked (the rights to the buttons of a
    /// toolbar) as the web client's tree nodes with check boxes.
    /// </summary>
    public static class TreeNavigationCheck
    {
        /// <summary>
        /// A node of the web client's tree with its check box.
        /// </summary>
        public class WebAccessNode : TreeNavigation.WebAccessNode
        {
            /// <summary>
            /// Whether the item is checked.
            /// </summary>
            public bool @checked { get; set; }

            /// <summary>
            /// The id of the node's parent (empty at the top).
            /// </summary>
            public string parentId { get; set; }
        }

        /// <summary>
        /// The web nodes of the nodes under the parent of the given id, each with its children and
        /// checked as its item is.
        /// </summary>
        public static List<WebAccessNode> GetTree(IEnumerable<INode<INavigationItem>> nodes, string parentId)
        {
            var result = new List<WebAccessNode>();
            foreach (var node in nodes)
            {
                var hasChildren = node.DirectChildren.Count > 0;
                var web = new WebAccessNode
                {
                    id = node.Data.Link,
                    text = node.Data.Name,
                    code = node.Data.Code,
                    iconCls = node.Data.Image,
                    access = node.Data.Access,
                    leaf = !hasChildren,
                    expandable = hasChildren,
                    @checked = node.Data is NavigationItem item && item.Checked == true,
                    parentId = parentId
                };
                if (hasChildren)
                    web.children = GetTree(node.DirectChildren.Nodes, web.id).ConvertAll(child => (TreeNavigation.WebAccessNode)child);
                result.Add(web);
            }
            return result;
        }
    }
}
