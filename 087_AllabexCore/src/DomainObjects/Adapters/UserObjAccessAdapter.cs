using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The access of a user to the parts of an object (the administration's access tree).
    /// </summary>
    public class UserObjAccessAdapter : BaseAdapter
    {
        public UserObjAccessAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// How many buttons the toolbar of the object of the arguments (its code) has (sql: 087/sql/toolbar.sql, dbo.toolbar_buttons).
        /// </summary>
        public async Task<QueryResult> HasToolbarAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var cObj = dbAccess.CreateParameter("cObj", arguments[0]);
            var count = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select count(*) from dbo.toolbar_buttons where obj_code = " + dbAccess.GetParameterPlaceholder(cObj.ParameterName), cancellationToken, cObj).ConfigureAwait(false);
            return new QueryResult(System.Convert.ToInt32(count));
        }
    }
}
