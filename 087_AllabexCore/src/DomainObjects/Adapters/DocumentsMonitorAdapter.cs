using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The new-document monitor: the documents new for the user of the arguments since a stamp
    /// (dbo.documents_monitor_new).
    /// </summary>
    public class DocumentsMonitorAdapter : BaseAdapter
    {
        public DocumentsMonitorAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The documents new since the stamp (object code, link, name, stamp); the outcome's stamp is the
        /// last of theirs, or the given one when none is new.
        /// </summary>
        public async Task<MonitorOutcome> GetNewDocumentsAsync(CommandArguments arguments, long stamp, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.documents_monitor_new", 0, cancellationToken,
                dbAccess.CreateParameter("nStamp", stamp)).ConfigureAwait(false);
            var rows = data.Tables[0].Rows.Cast<DataRow>();
            return new MonitorOutcome { Data = data, Stamp = rows.Select(row => Convert.ToInt64(row["stamp"])).DefaultIfEmpty(stamp).Max() };
        }
    }
}
