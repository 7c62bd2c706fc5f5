using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The setting "dates restricted per user" (LDR): when it is on, the locked days are kept for each
    /// account, and an account without locked days is open on every day.
    /// </summary>
    public class LockedDayDetalizationSettingsAdapter : BaseAdapter
    {
        public LockedDayDetalizationSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The state of the setting (enabled) and how many accounts have no locked days
        /// (accounts_without_locks). The identifier is not used.
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome { Data = await this.SelectAsync("budget.ldr_settings_select", 0, cancellationToken).ConfigureAwait(false) };
        }

        /// <summary>
        /// Checks before the setting is turned on: result 2 when some accounts have no locked days
        /// (they would be open on every day), else 0.
        /// </summary>
        public async Task<HtmlResult> CheckSaveDetalizationSettingsAsync(CancellationToken cancellationToken = default)
        {
            var table = (await LoadOutcomeAsync(null, cancellationToken).ConfigureAwait(false)).ToDataTable();
            var count = Convert.ToInt32(table.Rows[0]["accounts_without_locks"]);
            return count > 0
                ? new HtmlResult($"Счетов без закрытых дней: {count}. Они будут открыты во все дни.") { Result = 2 }
                : new HtmlResult("Проверка пройдена") { Result = 0 };
        }

        /// <summary>
        /// Turns the setting on or off.
        /// </summary>
        public async Task<HtmlResult> BatchSaveDetalizationSettingsAsync(bool enable, CancellationToken cancellationToken = default)
        {
            await this.ScalarAsync("budget.setting_save", cancellationToken, ("code", "LDR"), ("value", enable ? "1" : "0")).ConfigureAwait(false);
            return new HtmlResult(enable ? "Ограничение дат для пользователей включено" : "Ограничение дат для пользователей выключено");
        }
    }
}
