/*
 * Converts a tree of group administration navigation nodes into plain WebAccessNode objects for a
 * web tree view. GetTree walks the nodes recursively, and GetNode copies each node's name, state
 * and selected data row columns. Children are attached only when a node has direct children.
 */
using Allabex.Core.DomainObjects.Items;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Utilities;
using System.Data;

namespace Allabex.WebNext.Core;

public class TreeGroupAdmin
{
    /// <summary>
    /// Output order follows input order. A node without direct children keeps children null.
    /// </summary>
    public static List<WebAccessNode> GetTree(IEnumerable<INode<INavigationItem>> nodes, string expandedNodes)
    {
        var ret = new List<WebAccessNode>();

        foreach (INode<INavigationItem> node in nodes)
        {
            WebAccessNode wNode;

            wNode = GetNode(node, expandedNodes);
            if (node.DirectChildCount > 0)
                wNode.children = GetTree(node.DirectChildren.Nodes, expandedNodes);

            ret.Add(wNode);
        }
        return ret;
    }

    static WebAccessNode GetNode(INode<INavigationItem>? node, string expandedNodes)
    {
        // A null node becomes a non-expandable placeholder with id -1 and a no-access caption.
        if (node is null)
            return new WebAccessNode() { id = "-1", text = "Нет доступа", leaf = true };

        // The cast throws InvalidCastException if the node data is not a GroupAdminTreeItem.
        GroupAdminTreeItem data = (GroupAdminTreeItem)node.Data;
        // Single quotes become double quotes, carriage returns become spaces and line feeds are
        // dropped, so O'Neil followed by CR LF and Ltd becomes O"Neil Ltd.
        string nodeName = data.Name.Replace("'", "\"").Replace("\r", " ").Replace("\n", "");

        string GetDataRowValue(DataRow row, string fieldName)
        {
            // A missing column and a null or DBNull value both give null, so absent columns never
            // throw here.
            if (!row.Table.Columns.Contains(fieldName))
            {
                return null;
            }

            var value = row[fieldName];
            return value.IsNullOrDBNull() ? null : value.ToString();
        }

        // Convert.ToInt32 turns a null string into 0, so link, link_self and corr are 0 when the
        // column is absent or empty. A non-numeric value throws FormatException.
        return new WebAccessNode()
        {
            id = data.NodeId,
            text = nodeName,
            leaf = !node.HasChild,
            expandable = node.HasChild,
            @checked = data.Checked,
            INode = data,
            link = Convert.ToInt32(GetDataRowValue(data.DataRow, "link")),
            link_self = Convert.ToInt32(GetDataRowValue(data.DataRow, "link_self")),
            dict_code = GetDataRowValue(data.DataRow, "dict_code"),
            dict_name = GetDataRowValue(data.DataRow, "dict_name"),
            uid = GetDataRowValue(data.DataRow, "uid"),
            group_name = GetDataRowValue(data.DataRow, "group_name"),
            group_note = GetDataRowValue(data.DataRow, "group_note"),
            inn = GetDataRowValue(data.DataRow, "inn"),
            code = GetDataRowValue(data.DataRow, "code"),
            corr_name = GetDataRowValue(data.DataRow, "corr_name"),
            sname = GetDataRowValue(data.DataRow, "sname"),
            corr = Convert.ToInt32(GetDataRowValue(data.DataRow, "corr")),
        };
    }

    /// <summary>
    /// INode keeps the source item itself alongside the copied column values.
    /// </summary>
    public class WebAccessNode
    {
        public string? id;
        public string? text;
        public bool leaf;
        public bool expandable;
        public bool? @checked;
        public NavigationItem? INode;
        public List<WebAccessNode>? children;
        public int link;
        public int link_self;
        public string? dict_code;
        public string? dict_name;
        public string? uid;
        public string? group_name;
        public string? group_note;
        public string? inn;
        public string? code;
        public string? corr_name;
        public string? sname;
        public int corr;
    }
}
