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
    public class UserInfoAdapter : BaseAdapter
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
    }
}
