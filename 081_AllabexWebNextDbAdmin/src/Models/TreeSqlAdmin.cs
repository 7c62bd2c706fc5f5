/*
 * Converts a navigation tree into SqlAdminNode objects, depth-first. GetTreeAsync walks each
 * sibling list, builds a node through GetNodeAsync and recurses into direct children. Nodes other
 * than folders and server nodes get their context menu from the list model, which
 * BuildNodeMenuItem turns into nested menu items. All awaits run one after another, so menus load
 * sequentially.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.DbAdmin.DomainModels;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Models 
{
    public static class TreeSqlAdmin
    {
        public static async Task<SqlAdminTree> GetTreeAsync(UserSession userSession, IEnumerable<INode<INavigationItem>> nodes, DbListModel model, CancellationToken cancellationToken = default)
        {
            var webNodes = new List<SqlAdminNode>();
            foreach (var node in nodes)
            {
                // Only the first node of each sibling list with Depth below 2 is expanded, and
                // only if it has children. Example: the first root at depth 0 and its first child
                // at depth 1 open, while the second child and every depth 2 node stay closed.
                var webNode = await GetNodeAsync(userSession, node, webNodes.Count == 0 && node.Depth < 2, model, cancellationToken);
                if (node.DirectChildCount > 0)
                {
                    var child = await GetTreeAsync(userSession, node.DirectChildren.Nodes, model, cancellationToken);
                    webNode.children = child.nodes;
                }

                webNodes.Add(webNode);
            }

            return new SqlAdminTree(webNodes);
        }

        private static async Task<SqlAdminNode> GetNodeAsync(UserSession user, INode<INavigationItem> node, bool expand, DbListModel model, CancellationToken cancellationToken)
        {
            // The cast throws for node data that is not a SqlAdminNavigationItem.
            var item = (SqlAdminNavigationItem)node.Data;
            var nodeType = item.SqlAdminNodeType;

            // A null Image leaves iconCls null; otherwise the lowercase name gets the ks-icon-
            // prefix, so Table becomes ks-icon-table.
            var image = item.Image?.ToLower();
            string iconCls = null;
            if (image != null)
            {
                iconCls = "ks-icon-" + image;
            }


            // The name is compared trimmed and lowercase against the session database; a null Name
            // never matches.
            var isCurrentDb = string.Equals(item.Name?.Trim().ToLower(), user.DataBase.Trim().ToLower());
            var isDisabledDb = item.IsReadOnly || item.IsDisabled;

            SqlAdminNodeMenuItem[] menu = null;
            // Folders and server nodes are marked loadable and get no menu; every other node type
            // gets a menu and is not loadable.
            var isLoadableBranch = nodeType == SqlAdminNodeType.Folder || nodeType == SqlAdminNodeType.ServerNode;
            if (nodeType != SqlAdminNodeType.Folder && nodeType != SqlAdminNodeType.ServerNode)
            {
                menu = await GetNodeMenuAsync(node, model, cancellationToken);
            }

            
            var sqlAdminNode = new SqlAdminNode
            {
                id = item.NodeId ?? "",
                text = item.Name ?? "",
                leaf = !node.HasChild,
                expandable = node.HasChild,
                expanded = node.HasChild && expand,
                @checked = null,
                iconCls = iconCls,
                isCurrentDb = isCurrentDb,
                isDisabledDb = isDisabledDb,
                isLoadableBranch = isLoadableBranch,
                INode = item,
                Menu = menu
            };
            
            
            return sqlAdminNode;
        }

        private static async Task<SqlAdminNodeMenuItem[]> GetNodeMenuAsync(INode<INavigationItem> node, DbListModel model, CancellationToken cancellationToken)
        {
            return (await model
                .GetMenuAsync(node, cancellationToken))
                .DirectChildren.Nodes
                .Select(BuildNodeMenuItem)
                .ToArray();
        }

        /// <summary>
        /// Disabled is true only when Mask equals DenyNode exactly. Checked is copied only when
        /// set, leaving the DTO default otherwise, and Children is filled recursively only for
        /// items that have children.
        /// </summary>
        public static SqlAdminNodeMenuItem BuildNodeMenuItem(INode<INavigationItem> menuItem)
        {
            var menuItemDto = new SqlAdminNodeMenuItem
            {
                Name = menuItem.Data.Name,
                NodeStyle = menuItem.Data.NodeStyle,
                PluginName = menuItem.Data.PluginName,
                Disabled = menuItem.Data.Mask == AccessMask.DenyNode,
                Code = menuItem.Data.Code
            };

            if (menuItem.Data.Checked.HasValue)
            {
                menuItemDto.Checked = menuItem.Data.Checked.Value;
            }

            if (menuItem.HasChild)
            {
                menuItemDto.Children = menuItem
                    .DirectChildren.Nodes
                    .Select(BuildNodeMenuItem)
                    .ToArray();
            }

            return menuItemDto;
        }
    }
}
