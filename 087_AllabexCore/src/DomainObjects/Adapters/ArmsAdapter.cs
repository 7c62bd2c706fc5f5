using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The ARMs (workplace profiles) of the administration: makes new profiles (dbo.arms_create) and sets a profile for users
    /// (dbo.arms_users).
    /// </summary>
    public class ArmsAdapter : BaseAdapter
    {
        public ArmsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Makes a profile of each item's code and name; the items get the links of their profiles
        /// and are given back.
        /// </summary>
        public async Task<List<INavigationItem>> CreateArmsAsync(CommandArguments arguments, List<INavigationItem> items, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            foreach (var item in items)
            {
                var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.arms_create", cancellationToken,
                    dbAccess.CreateParameter("cCode", item.Code), dbAccess.CreateParameter("cName", item.Name)).ConfigureAwait(false);
                item.Link = table.Rows[0]["link"].ToString();
            }
            return items;
        }

        /// <summary>
        /// Makes the profile the users' only one: each user of the links leaves the other profiles; the users set.
        /// </summary>
        public async Task<int> SetArmAsync(CommandArguments arguments, string armLink, List<string> userLinks, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var set = 0;
            foreach (var userLink in userLinks)
            {
                var nArm = dbAccess.CreateParameter("nArm", int.Parse(armLink));
                var nUser = dbAccess.CreateParameter("nUser", int.Parse(userLink));
                var text = "delete from dbo.arms_users where user_link = " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + "; insert into dbo.arms_users (arm_link, user_link) values (" +
                           dbAccess.GetParameterPlaceholder(nArm.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + ")";
                await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, text, cancellationToken, nUser, nArm).ConfigureAwait(false);
                set++;
            }
            return set;
        }
    }
}
