using System.Data;
using Allabex.Core.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Loads the users and their groups (dbo.users: link, link_up of the group, name, is_group,
    /// disabled).
    /// </summary>
    public class UsersGroupsAdapter : BaseAdapter
    {
        public UsersGroupsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The users and groups, groups first, by name. With a user id other than 0 only that user
        /// and the groups are loaded; disabled users are left out when the identifier asks so.
        /// </summary>
        public Task<UserGroupsOutcome> LoadOutcomeAsync(UsersGroupsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return LoadOutcomeAsync(Arguments, identifier, cancellationToken);
        }

        /// <summary>
        /// The same on the connection of the caller's arguments.
        /// </summary>
        public async Task<UserGroupsOutcome> LoadOutcomeAsync(CommandArguments arguments, UsersGroupsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var userId = dbAccess.CreateParameter("user_id", identifier.UserId);
            var noDisabled = dbAccess.CreateParameter("no_disabled", identifier.DoNotShowDisabledUsers);
            var text = "select link, link_up, name, is_group from dbo.users where (is_group or " + dbAccess.GetParameterPlaceholder(userId.ParameterName) +
                       " = 0 or link = " + dbAccess.GetParameterPlaceholder(userId.ParameterName) + ") and not (" +
                       dbAccess.GetParameterPlaceholder(noDisabled.ParameterName) + " and disabled) order by is_group desc, name";
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text, text, 0, cancellationToken, userId, noDisabled)
                .ConfigureAwait(false);
            return new UserGroupsOutcome { Data = data };
        }
    }
}
