using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Budget accounts: an account with its mode, and the synthetic accounts chosen for users.
    /// </summary>
    public class BudgetAccountAdapter : BaseAdapter
    {
        public BudgetAccountAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The account of the link (table "account": link, account, name, mode, budget) and the modes
        /// an account can have (table "modes": mode, name).
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(BudgetAccountIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.budget_account_edit", 2, cancellationToken, ("link", identifier.Link)).ConfigureAwait(false);
            data.Tables[0].TableName = "account";
            data.Tables[1].TableName = "modes";
            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }

        /// <summary>
        /// For each of the users, adds the synthetic accounts of insLinks to those chosen for the object
        /// and takes out those of delLinks.
        /// </summary>
        public async Task<SaveResult> SetBAccountsAsync(List<string> userLinks, List<string> insLinks, List<string> delLinks, string objCode,
            CancellationToken cancellationToken = default)
        {
            var count = await this.ScalarAsync("budget.user_baccounts_save", cancellationToken, ("users", BudgetCommands.Links(userLinks)),
                ("ins", BudgetCommands.Links(insLinks)), ("del", BudgetCommands.Links(delLinks)), ("obj_code", objCode)).ConfigureAwait(false);
            return new SaveResult { ErrorID = 0, OutputMessage = Convert.ToString(count) };
        }
    }
}
