namespace Allabex.WebNext.Core
{
    /// <summary>
    /// A node of the users' tree (a user or a group) in the web client.
    /// </summary>
    public class UsersGroupsTreeNode : TreeNavigation.WebAccessNode
    {
    }
}
