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
    /// of the group, name; or of the users' list: link_self) as a tree: each user or group under its group.
    /// </summary>
    public class UsersGroupsTreeAdapter : ListTreeAdapter
    {
        /// <summary>
        /// The branch under the node <paramref name="linkSelf"/> (the whole tree when null), down to
        /// <paramref name="depth"/> levels (all levels when 0).
        /// </summary>
        public Task<NavigationTreeOutcome> BuildNavigationTreeOutcomeAsync(CommandArguments arguments, UsersGroupsIdentifier identifier, DataSet data, int depth, string linkSelf, CancellationToken cancellationToken = default)
        {
            // The users' list of the cache (UsersListController: dbo.admin_users_groups) names the group link_self.
            var relUp = data?.Tables.Count > 0 && data.Tables[0].Columns.Contains("link_self") ? "link_self" : "link_up";
            var columns = new DocumentListIdentifier { RelKey = "link", RelUp = relUp, ShownColumnName = "name" };
            return BuildNavigationTreeOutcomeAsync(arguments, columns, data, depth, linkSelf, cancellationToken);
        }
    }
}
