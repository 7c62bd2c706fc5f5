using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.BPMS
{
    /// <summary>
    /// The tree of the business processes of the database: whether the user may use them (dbo.bpms_use) and their
    /// tree (dbo.bpms_tree), procedures of the user's database.
    /// </summary>
    public class BPMSTreeAdapter : BaseAdapter
    {
        public BPMSTreeAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Above 0 when the business processes are there for the database and its user.
        /// </summary>
        public async Task<QueryResult> GetBPMSUseAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var result = await dbAccess.ExecuteScalarAsync(arguments.ConnectionSettings, null, null, CommandType.StoredProcedure, "dbo.bpms_use", cancellationToken).ConfigureAwait(false);
            return new QueryResult(result == null || result is DBNull ? 0 : Convert.ToInt32(result));
        }

        /// <summary>
        /// The tree of the business processes, a row each, with the arguments as the procedure's parameters.
        /// </summary>
        public async Task<RelationalOutcome> GetTreeDataSetAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.bpms_tree", 0, cancellationToken).ConfigureAwait(false);
            return new RelationalOutcome { Data = data };
        }
    }
}
