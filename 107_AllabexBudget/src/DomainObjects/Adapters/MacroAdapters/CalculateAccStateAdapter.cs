using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Calculates the state of budget accounts for a period from their postings (budget.postings).
    /// </summary>
    public class CalculateAccStateAdapter : BaseAdapter
    {
        public CalculateAccStateAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// For each account, correspondent and synthetic account with postings: the rest before the
        /// period (rest_begin), the receipts (debit) and payments (credit) in it and the rest after it
        /// (rest_end), in table "acc_state"; empty when there are no postings.
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(CalculateAccStateIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.acc_state_calculate", 0, cancellationToken, ("budget_link", identifier.BudgetLink),
                ("date_begin", identifier.BeginDate == DateTime.MinValue ? null : identifier.BeginDate.Date),
                ("date_end", identifier.EndDate == DateTime.MinValue ? null : identifier.EndDate.Date)).ConfigureAwait(false);
            data.Tables[0].TableName = "acc_state";
            return new DocumentEditOutcome { Data = data };
        }
    }
}
