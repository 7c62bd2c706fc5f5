/*
 * Lists the movements on a set of chosen accounts. LoadOutcomeAsync resolves the database access
 * from the context, passes the identifier's links as a single parameter built by
 * BudgetCommands.Links, runs the stored procedure budget.acc_state_move and wraps the returned
 * data set as a list.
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
    /// The movements on the chosen accounts (budget.acc_state_move), as a list.
    /// </summary>
    public class AccStateMoveAdapter2 : DocumentListAdapter<AccStateMoveIdentifier, DocumentListOutcome>
    {
        private readonly IAdapterContext m_context;

        public AccStateMoveAdapter2(IAdapterContext context)
        {
            m_context = context;
        }

        public override async Task<DocumentListOutcome> LoadOutcomeAsync(AccStateMoveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var settings = m_context.DataSource.ConnectionSettings;
            // The access object is chosen by the data source type, and the same connection
            // settings are then passed with the call.
            var dbAccess = m_context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var links = dbAccess.CreateParameter("links", BudgetCommands.Links(identifier.Links));
            var data = await dbAccess.ExecuteDataSetAsync(settings, null, CommandType.StoredProcedure, "budget.acc_state_move", 0, cancellationToken, links)
                .ConfigureAwait(false);
            // AllRowsCount counts only the first table's rows, and it is 0 when the procedure
            // returns no table at all.
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
