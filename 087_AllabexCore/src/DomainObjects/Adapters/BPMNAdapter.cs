using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Routes of the business processes (BPMN): a route opened as its object's edit procedure returns it,
    /// with the signed-in user's access to it (dbo.bpmn_route_access, sql/bpmn.sql of the web core).
    /// </summary>
    public class BPMNAdapter : DocumentEditAdapter
    {
        public BPMNAdapter(IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter) : base(context, documentSettingsAdapter)
        {
        }

        /// <summary>
        /// The route of the identifier; its AccessFlag is the user's access to it (0 when none is set).
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CommandArguments arguments, BPMNIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var outcome = await LoadOutcomeAsync(identifier, cancellationToken).ConfigureAwait(false);
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.bpmn_route_access", cancellationToken,
                dbAccess.CreateParameter("cObjCode", identifier.ObjectCode), dbAccess.CreateParameter("cLink", identifier.Link)).ConfigureAwait(false);
            outcome.AccessFlag = table.Rows.Count > 0 && !(table.Rows[0][0] is DBNull) ? Convert.ToInt32(table.Rows[0][0]) : 0;
            return outcome;
        }
    }
}
