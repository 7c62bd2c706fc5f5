using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The budgets and the user's access to them (budget.budgets, budget.user_budgets).
    /// </summary>
    public class BudgetsAdapter : BaseAdapter
    {
        public BudgetsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Every budget, checked where the user has access, and the user's budgets by link.
        /// </summary>
        public async Task<BudgetsOutcome> LoadOutcomeAsync(EmptyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.budgets_select", 0, cancellationToken, ("user_id", this.UserId())).ConfigureAwait(false);
            var outcome = new BudgetsOutcome { Data = data };
            foreach (var row in data.Tables[0].Rows.Cast<DataRow>().Where(row => (bool)row["checked"]))
                outcome.Budgets[Convert.ToInt32(row["link"])] = Convert.ToString(row["name"]);
            return outcome;
        }

        /// <summary>
        /// Gives the user access to exactly the budgets of the links.
        /// </summary>
        public async Task<QueryResult> SaveChangesAsync(List<string> links, CancellationToken cancellationToken = default)
        {
            var count = await this.ScalarAsync("budget.user_budgets_save", cancellationToken, ("user_id", this.UserId()), ("links", BudgetCommands.Links(links)))
                .ConfigureAwait(false);
            return new QueryResult(0, Convert.ToString(count));
        }
    }
}
