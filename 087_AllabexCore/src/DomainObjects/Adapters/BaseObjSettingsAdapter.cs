using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The adapter of the objects' settings that the access adapters of the parts are made with.
    /// </summary>
    public class BaseObjSettingsAdapter : BaseAdapter
    {
        public BaseObjSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The tree of the objects with the access of the identifier's user to each (sql: 087/sql/obj_access.sql,
        /// dbo.obj_access_get: link, self_link, code, name, image, access_base, hot_key, access), in the first table.
        /// </summary>
        public Task<DataSet> LoadDataSetAsync(CommandArguments arguments, ObjSettingsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            return dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.obj_access_get", 0, cancellationToken,
                dbAccess.CreateParameter("nUser", identifier.User));
        }
    }
}
