/*
 * Loads the movements that control one document's movement on an account. Each of the seven names
 * in ARGUMENTS becomes a parameter of budget.acc_state_move_ctrl, taking its value from the
 * identifier's SpParameters under that name. The returned data set is wrapped as a list counted by
 * its first table's rows.
 */
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The movements that control a document's movement on an account (budget.acc_state_move_ctrl), as a list.
    /// </summary>
    public class AccStateMoveCtrlAdapter : DocumentListAdapter<AccStateMoveCtrlIdentifier, DocumentListOutcome>
    {
        /// <summary>
        /// Parameters are created in this order, and each name's first letter sets its type: names
        /// starting with n are sent as integers and the others as strings.
        /// </summary>
        private static readonly string[] ARGUMENTS = { "nLink", "nDocLink", "nObject", "dDate", "cField", "cGrpVars", "cGrpVals" };

        private readonly IAdapterContext m_context;

        public AccStateMoveCtrlAdapter(IAdapterContext context)
        {
            m_context = context;
        }

        public override async Task<DocumentListOutcome> LoadOutcomeAsync(AccStateMoveCtrlIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var settings = m_context.DataSource.ConnectionSettings;
            var dbAccess = m_context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var parameters = ARGUMENTS.Select(name =>
            {
                string value = null;
                // When SpParameters is null, or a name is missing from it, value stays null.
                identifier.SpParameters?.TryGetValue(name, out value);
                // A missing n value becomes 0 and any other missing value stays null. For example,
                // an absent nLink gives 0, while a non-numeric nLink makes int.Parse throw
                // FormatException.
                return dbAccess.CreateParameter(name, name[0] == 'n' ? int.Parse(value ?? "0") : value);
            }).ToArray();

            var data = await dbAccess.ExecuteDataSetAsync(settings, null, CommandType.StoredProcedure, "budget.acc_state_move_ctrl", 0, cancellationToken, parameters)
                .ConfigureAwait(false);
            // The count is 0 when the procedure returns no tables.
            return new DocumentListOutcome { Data = data, AllRowsCount = data.Tables.Count > 0 ? data.Tables[0].Rows.Count : 0 };
        }
    }
}
