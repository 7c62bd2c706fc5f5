using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Puts revenue accounts of the fund managers into a correspondence selection or takes them out.
    /// </summary>
    public class RBSaccountAdapter : BaseAdapter
    {
        public RBSaccountAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Applies the change and gives the revenue accounts of the selection after it (kind, value).
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(RBSaccountIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.corr_selection_line_set", 0, cancellationToken, ("num", identifier.Num), ("kind", "R"),
                    ("value", identifier.Account), ("checked", identifier.Checked)).ConfigureAwait(false)
            };
        }
    }
}
