/*
 * Reads the operations of an object's documents with one query and turns that flat table into a
 * tree, which is returned in an OperationTreeOutcome.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The operations of the documents of an object (budget.operations) as a tree.
    /// </summary>
    public class OperationTreeAdapter : BaseAdapter
    {
        public OperationTreeAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<OperationTreeOutcome> LoadOutcomeAsync(OperationTreeIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var operations = await this.SelectTableAsync("budget.operations_select", cancellationToken, ("obj_code", identifier.ObjectCode)).ConfigureAwait(false);
            // The tree is built by BudgetTrees.Build from the whole table, and the outcome keeps
            // only the tree, not the table.
            return new OperationTreeOutcome { Tree = BudgetTrees.Build(operations) };
        }
    }
}
