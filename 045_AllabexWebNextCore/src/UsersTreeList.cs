using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The users and groups of a list shown as a tree (nodes built by UsersGroupsTreeAdapter) as the
    /// web client's nodes, as <see cref="TreeList"/> shows a list.
    /// </summary>
    public static class UsersTreeList
    {
        public static List<UsersGroupsTreeNode> GetTree(IEnumerable<INode<INavigationItem>> nodes, bool branch)
        {
            return TreeList.GetTree<UsersGroupsTreeNode>(nodes, branch);
        }
    }
}
