using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// What the database keeps of the signed-in user: the file of the thumbnail of the user's
    /// avatar (made beforehand by the system trigger UPDATE_AVATARS), as dbo.user_avatar gives it.
    /// </summary>
    public class UserInfoAdapter : BaseAdapter, IAsyncLoadingAdapter<Allabex.Core.DomainObjects.OutcomeIdentifiers.EmptyIdentifier, UserInfoOutcome>
    {
        public UserInfoAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Path of the avatar thumbnail of the user of the arguments' connection; null when the
        /// user has none.
        /// </summary>
        public async Task<StringResult> GetUserAvatarAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var result = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.user_avatar()", cancellationToken).ConfigureAwait(false);
            return new StringResult(result == null || result is DBNull ? null : Convert.ToString(result));
        }

        /// <summary>
        /// The row dbo.user_info gives of the user of the adapter's data source.
        /// </summary>
        public async Task<UserInfoOutcome> LoadOutcomeAsync(Allabex.Core.DomainObjects.OutcomeIdentifiers.EmptyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess();
            var user = dbAccess.CreateParameter("nUser", DataSource.ConnectionSettings.UserId);
            var data = await dbAccess.ExecuteDataSetAsync(DataSource.ConnectionSettings, null, null, CommandType.Text,
                $"select * from dbo.user_info({dbAccess.GetParameterPlaceholder(user.ParameterName)})", 0, cancellationToken, user).ConfigureAwait(false);
            return new UserInfoOutcome { Data = data };
        }
    }
}
