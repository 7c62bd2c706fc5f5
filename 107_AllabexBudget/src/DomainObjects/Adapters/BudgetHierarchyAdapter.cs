using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The hierarchy of the budgets with their accounts, and the handlers of the accounts.
    /// </summary>
    public class BudgetHierarchyAdapter : BaseAdapter
    {
        public BudgetHierarchyAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// One table of the budgets (kind "B") and their accounts (kind "A", under their budget):
        /// kind, link, link_up, code, name, handler. The identifier is not used.
        /// </summary>
        public async Task<DataSetResult> LoadDataSetAsync(IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new DataSetResult(await this.SelectAsync("budget.budget_hierarchy_select", 0, cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Takes the handler off the account; an account that does not exist gives result -1.
        /// </summary>
        public async Task<QueryResult> ResetAccountHandlerAsync(int account, CancellationToken cancellationToken = default)
        {
            var count = Convert.ToInt32(await this.ScalarAsync("budget.account_handler_reset", cancellationToken, ("account", account)).ConfigureAwait(false));
            return count == 0 ? new QueryResult(-1, $"Счет {account} не найден") : new QueryResult(0);
        }
    }
}
