using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The form of a distribution document. In split mode the form is that of the breakdown of one
    /// distribution line: the controls of the line table ("dispensed_corr") only.
    /// </summary>
    public class DispenseEditSchemaAdapter : DocumentEditSchemaAdapter
    {
        public DispenseEditSchemaAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<DocumentEditSchemaOutcome> LoadOutcomeAsync(DispenseEditSchemaIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var controls = await LoadControlsAsync(identifier.ObjectCode, cancellationToken).ConfigureAwait(false);
            if (identifier.DispenseSplitMode)
            {
                foreach (var row in controls.Rows.Cast<DataRow>()
                             .Where(row => !string.Equals(Convert.ToString(row["table_name"]), "dispensed_corr", StringComparison.OrdinalIgnoreCase)).ToList())
                    controls.Rows.Remove(row);
            }

            var schema = new DocumentEditSchemaOutcome { ObjectCode = identifier.ObjectCode };
            await BuildEditSchemaAsync(null, schema, controls, cancellationToken).ConfigureAwait(false);
            return schema;
        }
    }
}
