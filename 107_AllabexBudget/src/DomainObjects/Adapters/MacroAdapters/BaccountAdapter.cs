using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;

namespace Allabex.Budget.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Puts synthetic accounts of the debit or credit side into a correspondence selection or takes
    /// them out.
    /// </summary>
    public class BaccountAdapter : BaseAdapter
    {
        public BaccountAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Applies the change and gives the accounts of that side of the selection after it (kind,
        /// value). The side is "D" (debit) or "C" (credit).
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(BaccountIdentifier identifier, CancellationToken cancellationToken = default)
        {
            if (identifier.Side != "D" && identifier.Side != "C")
                throw new SoftException($"Неизвестная сторона проводки: {identifier.Side}");

            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.corr_selection_line_set", 0, cancellationToken, ("num", identifier.Num), ("kind", identifier.Side),
                    ("value", identifier.Baccount), ("checked", identifier.Checked)).ConfigureAwait(false)
            };
        }
    }
}
