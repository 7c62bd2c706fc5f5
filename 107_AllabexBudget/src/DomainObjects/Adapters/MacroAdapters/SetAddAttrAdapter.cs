using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers.MacroIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters.MacroAdapters
{
    /// <summary>
    /// Sets an additional attribute of records (budget.add_props_values).
    /// </summary>
    public class SetAddAttrAdapter : BaseAdapter
    {
        public SetAddAttrAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Gives every record of the links the value of the attribute, and returns the attribute of
        /// those records after the change (link, name, value).
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(SetAddAttrIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.add_attr_set", 0, cancellationToken, ("obj_code", identifier.ObjectCode),
                    ("links", BudgetCommands.Links(identifier.Links)), ("name", identifier.Name), ("value", identifier.Value)).ConfigureAwait(false)
            };
        }
    }
}
