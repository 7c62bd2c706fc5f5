using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The budget classification codes of the budgets (budget.kbk) with their sums of the budget
    /// schedule (br_sum) and of the limits of budget obligations (lbo_sum).
    /// </summary>
    public class DictionaryKBKAdapter : BaseAdapter
    {
        public DictionaryKBKAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The codes of the identifier's budget matching its parts.
        /// </summary>
        public async Task<DocumentKBKSelectOutcome> LoadOutcomeAsync(DictionaryKBKIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new DocumentKBKSelectOutcome { Data = await this.SelectAsync("budget.kbk_select", 0, cancellationToken, Arguments(identifier)).ConfigureAwait(false) };
        }

        /// <summary>
        /// Totals of the matching codes: br_sum, lbo_sum and rest (br_sum - lbo_sum).
        /// </summary>
        public async Task<DataSetResult> LoadSumsAsync(DictionaryKBKIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new DataSetResult(await this.SelectAsync("budget.kbk_sums", 0, cancellationToken, Arguments(identifier)).ConfigureAwait(false));
        }

        private static (string, object)[] Arguments(DictionaryKBKIdentifier identifier)
        {
            string Part(string key) => identifier.Kbk != null && identifier.Kbk.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value) ? value : null;
            return new (string, object)[]
            {
                ("budget_link", identifier.BudgetLink), ("kvsr", Part("kvsr")), ("kfsr", Part("kfsr")), ("kcsr", Part("kcsr")), ("kvr", Part("kvr")),
                ("kosgu", Part("kosgu"))
            };
        }
    }
}
