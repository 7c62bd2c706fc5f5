using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// The templates and data primitives of the text parser (budget.regexp_templates,
    /// budget.regexp_primitives).
    /// </summary>
    public class DataPrimitivesAdapter : BaseAdapter
    {
        public DataPrimitivesAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Table "templates" (link, name, template, orders), in order, and table "primitives" (link,
        /// name, pattern). The identifier is not used.
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(IOutcomeIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var data = await this.SelectAsync("budget.regexp_select", 2, cancellationToken).ConfigureAwait(false);
            data.Tables[0].TableName = "templates";
            data.Tables[1].TableName = "primitives";
            return new DocumentEditOutcome { Data = data };
        }

        /// <summary>
        /// Saves the order of the templates: pairs of template link and its place.
        /// </summary>
        public async Task<SaveResult> SaveOrdersAsync(List<string[]> templatesData, CancellationToken cancellationToken = default)
        {
            foreach (var template in templatesData ?? new List<string[]>())
                await this.ScalarAsync("budget.regexp_template_order_save", cancellationToken, ("link", Convert.ToInt32(template[0])),
                    ("orders", Convert.ToInt32(template[1]))).ConfigureAwait(false);
            return new SaveResult(false);
        }
    }
}
