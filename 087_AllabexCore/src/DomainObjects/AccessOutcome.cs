using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The access of a user (or group) to the objects of the complex: the tree of the objects and,
    /// where it is given, the tree of the navigator's nodes (null: none), each node with the
    /// user's access.
    /// </summary>
    public class AccessOutcome : Outcome
    {
        public AccessOutcome()
        {
            TreeObjects = NodeTree<INavigationItem>.Provider.NewTree();
        }

        public ITree<INavigationItem> TreeObjects { get; set; }

        public ITree<INavigationItem> TreeNavigator { get; set; }
    }
}
