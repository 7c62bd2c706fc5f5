using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The departments panel: the departments and the ones the user has chosen
    /// (budget.departments, budget.user_departments).
    /// </summary>
    public class DepartmentsAdapter : BaseAdapter
    {
        public DepartmentsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Whether the departments panel is turned on (setting DEPARTS_PANEL = 1).
        /// </summary>
        public async Task<BoolResult> IsDepartsPanelEnabledAsync(CancellationToken cancellationToken = default)
        {
            var value = await this.ScalarAsync("budget.setting_get", cancellationToken, ("code", "DEPARTS_PANEL")).ConfigureAwait(false);
            return new BoolResult(Convert.ToString(value) == "1");
        }

        public async Task<DepartmentsOutcome> LoadOutcomeAsync(EmptyIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new DepartmentsOutcome
            {
                Data = await this.SelectAsync("budget.departments_select", 0, cancellationToken, ("user_id", this.UserId())).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// Sets the state of the check box of one department for the user.
        /// </summary>
        public async Task<QueryResult> SaveCbStateAsync(int state, string link, CancellationToken cancellationToken = default)
        {
            await this.ScalarAsync("budget.user_department_state_save", cancellationToken, ("user_id", this.UserId()), ("link", link), ("state", state))
                .ConfigureAwait(false);
            return new QueryResult(0);
        }

        /// <summary>
        /// The user's chosen departments become exactly those of the links.
        /// </summary>
        public async Task<QueryResult> SaveChangesAsync(List<string> links, CancellationToken cancellationToken = default)
        {
            await this.ScalarAsync("budget.user_departments_save", cancellationToken, ("user_id", this.UserId()), ("links", BudgetCommands.Links(links)))
                .ConfigureAwait(false);
            return new QueryResult(0);
        }
    }
}
