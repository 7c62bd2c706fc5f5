using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// The database-server tree: the server node with one folder node per database under it
    /// (holding the database's node),
    /// and the access the user has to them.
    /// </summary>
    public class DbTreeOutcome
    {
        public INode<INavigationItem> Tree { get; set; }

        public DbAccessMask DbAccess { get; set; }
    }
}
