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
        /// The executors the tasks may be given to, when the tasks come from two tables (their values and their states'
        /// values), as a dictionary of the object (dbo.bpms_change_executor_list, a procedure of the user's database).
        /// </summary>
        public async Task<DocumentListOutcome> GetChangeExecutorDictionaryDataAsync(Allabex.Core.Data.CommandArguments arguments, Allabex.Core.DomainObjects.BPMS.BPMSGuids guids,
            string objectCode, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.bpms_change_executor_list", 0, cancellationToken,
                dbAccess.CreateParameter("cObjCode", objectCode),
                dbAccess.CreateParameter("cValues", Newtonsoft.Json.JsonConvert.SerializeObject(guids.Values)),
                dbAccess.CreateParameter("cValuesStatus", Newtonsoft.Json.JsonConvert.SerializeObject(guids.ValuesStatus))).ConfigureAwait(false);
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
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
