using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.WebNext.Models.Trees;

namespace Allabex.WebNext.Reports.Models;

/// <summary>
/// Attributes of the nodes a report's tree gets while edited (ReportTreeModel): every new or cloned node
/// takes a new link of its own (a GUID; the tree's save gives the real ones), is marked changed and
/// counts with sign plus (AccessBase 1); a level is a folder, a node of a picked row a leaf keeping the
/// row's link as its object link.
/// </summary>
public static class NodeAttributes
{
    private const string LEVEL_ICON = "ks-icon-folder";
    private const string LEVEL_IMAGE = "folder";
    private const string ROW_ICON = "ks-icon-currency";
    private const string ROW_IMAGE = "currency";

    private static string NewLink() => Guid.NewGuid().ToString("N");

    /// <summary>
    /// A new empty level.
    /// </summary>
    public static TreeNavigationItem.WebAccessNode SetAttributes()
    {
        return Create(string.Empty, true, 0);
    }

    /// <summary>
    /// A new node of the row the client picked: a level named after it (isLevel), else its leaf.
    /// </summary>
    public static TreeNavigationItem.WebAccessNode SetAttributes(Node node, bool isLevel)
    {
        var name = node.text ?? node.INode?.name ?? string.Empty;
        int.TryParse(node.INode?.link, out var objectLink);
        return Create(name, isLevel, objectLink);
    }

    /// <summary>
    /// The clone of a node: the same node under a new link, marked changed.
    /// </summary>
    public static TreeNavigationItem.WebAccessNode SetAttributes(TreeNavigationItem.WebAccessNode node)
    {
        node.INode.Link = NewLink();
        node.changed = true;
        return node;
    }

    private static TreeNavigationItem.WebAccessNode Create(string name, bool isLevel, int objectLink)
    {
        return new TreeNavigationItem.WebAccessNode
        {
            text = name,
            qtip = name,
            iconCls = isLevel ? LEVEL_ICON : ROW_ICON,
            leaf = !isLevel,
            changed = true,
            INode = new NavigationItem
            {
                Link = NewLink(),
                Name = name,
                Image = isLevel ? LEVEL_IMAGE : ROW_IMAGE,
                ObjectLink = objectLink,
                AccessBase = 1
            }
        };
    }
}
