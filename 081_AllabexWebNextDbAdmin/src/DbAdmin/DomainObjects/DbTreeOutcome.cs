using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.DbAdmin.DomainObjects
{
    /// <summary>
    /// The database-server tree: the server node with one folder node per database under it.
    /// </summary>
    public class DbTreeOutcome
    {
        public INode<INavigationItem> Tree { get; set; }
    }
}
