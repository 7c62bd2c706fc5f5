using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.BPMS
{
    /// <summary>
    /// Routes of the business process system (BPMS).
    /// </summary>
    public class BPMSAdapter : BaseAdapter
    {
        public BPMSAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Checks the licence sub-key of the route (database function dbo.bpms_check_sub_key, giving
        /// a result code and message): Result 0 when the route may run, else the message why not.
        /// </summary>
        public async Task<HtmlResult> CheckSubKeyAsync(string routerCode, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var route = dbAccess.CreateParameter("route", routerCode);
            var table = await dbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                $"select result, message from dbo.bpms_check_sub_key({dbAccess.GetParameterPlaceholder(route.ParameterName)})", cancellationToken, route).ConfigureAwait(false);
            var row = table.Rows[0];
            return new HtmlResult(row["message"] as string) { Result = System.Convert.ToInt32(row["result"]) };
        }
    }
}
