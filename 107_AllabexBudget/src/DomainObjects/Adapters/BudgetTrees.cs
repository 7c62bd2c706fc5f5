using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Navigation trees from the rows of a table (link, link_up, code, name).
    /// </summary>
    internal static class BudgetTrees
    {
        /// <summary>
        /// A node for each row under the node of its link_up; rows whose link_up is empty or names no
        /// row are at the top. A node with children is a folder.
        /// </summary>
        public static ITree<INavigationItem> Build(DataTable table)
        {
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var rows = table.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToList();
            var links = new HashSet<string>(rows.Select(row => Convert.ToString(row["link"])));
            var children = rows.ToLookup(row => row["link_up"] == DBNull.Value ? null : Convert.ToString(row["link_up"]));

            void Add(Func<INavigationItem, INode<INavigationItem>> addChild, DataRow row)
            {
                var link = Convert.ToString(row["link"]);
                var item = new NavigatorNode
                {
                    Link = link,
                    SelfLink = row["link_up"] == DBNull.Value ? null : Convert.ToString(row["link_up"]),
                    Code = Convert.ToString(row["code"]),
                    Name = Convert.ToString(row["name"]),
                    IsFold = children[link].Any()
                };
                var node = addChild(item);
                foreach (var child in children[link])
                    Add(node.AddChild, child);
            }

            foreach (var row in rows.Where(row => row["link_up"] == DBNull.Value || !links.Contains(Convert.ToString(row["link_up"]))))
                Add(tree.AddChild, row);
            return tree;
        }
    }
}
