/*
 * Loads the general view of balances for an object code and mode by calling the
 * budget.general_view procedure on the context's data source, and wraps its tables as a list
 * outcome counted by the first table's rows.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The general view of the balances (budget.general_view), as a list.
    /// </summary>
    public class GeneralViewAdapter : DocumentListAdapter<GeneralViewIdentifier, DocumentListOutcome>
    {
        private readonly IAdapterContext m_context;

        public GeneralViewAdapter(IAdapterContext context)
        {
            m_context = context;
        }

        public override async Task<DocumentListOutcome> LoadOutcomeAsync(GeneralViewIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var settings = m_context.DataSource.ConnectionSettings;
            var dbAccess = m_context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            // Calls the procedure directly rather than through BudgetCommands.SelectAsync, so the
            // columns' ReadOnly flags stay as the server returns them.
            var data = await dbAccess.ExecuteDataSetAsync(settings, null, CommandType.StoredProcedure, "budget.general_view", 0, cancellationToken,
                    dbAccess.CreateParameter("obj_code", identifier.ObjectCode), dbAccess.CreateParameter("mode", identifier.Mode))
                .ConfigureAwait(false);
            // When no table comes back, AllRowsCount is 0 instead of failing on Tables[0].
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
