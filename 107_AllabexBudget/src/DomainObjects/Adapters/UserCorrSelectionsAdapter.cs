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
    /// The accounts and correspondents a user may use, with the rights to add (ins), select (sel) and
    /// administer (adm) them (budget.user_account_rights, budget.user_corr_rights).
    /// </summary>
    public class UserCorrSelectionsAdapter : BaseAdapter
    {
        public UserCorrSelectionsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Every account and every correspondent, each with the user's rights.
        /// </summary>
        public async Task<UserCorrSelectionsOutcome> LoadOutcomeAsync(UserCorrSelectionsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new UserCorrSelectionsOutcome
            {
                Accounts = await this.SelectAsync("budget.user_account_rights_select", 0, cancellationToken, ("user_id", identifier.UserId)).ConfigureAwait(false),
                Corrs = await this.SelectAsync("budget.user_corr_rights_select", 0, cancellationToken, ("user_id", identifier.UserId)).ConfigureAwait(false)
            };
        }

        /// <summary>
        /// The user's rights become exactly those of the lists (links of correspondents and accounts).
        /// </summary>
        public async Task<SaveResult> SaveChangesAsync(int userId, List<string> corrIns, List<string> corrSel, List<string> corrAdm, List<string> accIns,
            List<string> accSel, List<string> accAdm, CancellationToken cancellationToken = default)
        {
            await this.ScalarAsync("budget.user_corr_rights_save", cancellationToken, ("user_id", userId), ("ins", BudgetCommands.Links(corrIns)),
                ("sel", BudgetCommands.Links(corrSel)), ("adm", BudgetCommands.Links(corrAdm))).ConfigureAwait(false);
            await this.ScalarAsync("budget.user_account_rights_save", cancellationToken, ("user_id", userId), ("ins", BudgetCommands.Links(accIns)),
                ("sel", BudgetCommands.Links(accSel)), ("adm", BudgetCommands.Links(accAdm))).ConfigureAwait(false);
            return new SaveResult(false);
        }
    }
}
