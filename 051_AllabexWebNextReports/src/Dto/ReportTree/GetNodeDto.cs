/*
 * Converts a tree navigation node into a plain Node object. GetNode reads the changed and checked
 * flags, the text, the icon class, the navigation item, the children and the parent from a
 * WebAccessNode. It returns a new Node that holds the same values in public fields.
 */
using Allabex.Core.WebNext.Models.Trees;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.WebNext.Reports.Dto.ReportTree;

public class GetNodeDto
{
    /// <summary>
    /// Возвращает узел
    /// </summary>
    /// <param name="node">Узел дерева</param>
    /// <returns>Класс Node</returns>
    public static Node GetNode(TreeNavigationItem.WebAccessNode node)
    {
        // The children list is assigned rather than copied, so the source and the result refer to
        // the same list.
        return new Node
        {
            changed = node.changed,
            @checked = node.@checked,
            text = node.text,
            iconCls = node.iconCls,
            INode = node.INode,
            children = node.children,
            parent = node.parent
        };
    }
    /// <summary>
    /// Класс, описывающий один узел
    /// </summary>
    public class Node
    {
        public bool changed;
        public bool @checked;
        public string text;
        public string iconCls;
        public NavigationItem INode;
        public List<TreeNavigationItem.WebAccessNode> children;
        public TreeNavigationItem.WebAccessNode parent;
    }
}
