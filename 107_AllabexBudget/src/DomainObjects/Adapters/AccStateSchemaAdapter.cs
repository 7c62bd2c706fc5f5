/*
 * Loads the chosen accounts of a movements list together with their budgets. The identifier's
 * links go to budget.acc_state_schema as a single parameter built by BudgetCommands.Links, and the
 * whole data set is returned as a relational outcome.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The chosen accounts of a movements list with their budgets (budget.acc_state_schema).
    /// </summary>
    public class AccStateSchemaAdapter : BaseAdapter
    {
        public AccStateSchemaAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<RelationalOutcome> LoadOutcomeAsync(AccStateSchemaIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // The tables keep the names the data set gives them, since nothing renames them here.
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.acc_state_schema", 0, cancellationToken, ("links", BudgetCommands.Links(identifier.Links))).ConfigureAwait(false)
            };
        }
    }
}
