using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Shows the users and their groups (the rows of <see cref="UsersGroupsAdapter"/>: link, link_up
    /// of the group, name) as a tree: each user or group under the group of its link_up.
    /// </summary>
    public class UsersGroupsTreeAdapter : ListTreeAdapter
    {
        /// <summary>
        /// The branch under the node <paramref name="linkSelf"/> (the whole tree when null), down to
        /// <paramref name="depth"/> levels (all levels when 0).
        /// </summary>
        public Task<NavigationTreeOutcome> BuildNavigationTreeOutcomeAsync(CommandArguments arguments, UsersGroupsIdentifier identifier, DataSet data, int depth, string linkSelf, CancellationToken cancellationToken = default)
        {
            var columns = new DocumentListIdentifier { RelKey = "link", RelUp = "link_up", ShownColumnName = "name" };
            return BuildNavigationTreeOutcomeAsync(arguments, columns, data, depth, linkSelf, cancellationToken);
        }
    }
}
