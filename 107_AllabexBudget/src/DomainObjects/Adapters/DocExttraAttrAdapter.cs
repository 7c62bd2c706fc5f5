using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Extra attributes of documents (budget.documents).
    /// </summary>
    public class DocExttraAttrAdapter : BaseAdapter
    {
        public DocExttraAttrAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The territory codes (OKATO) of the documents of the links (link, okato).
        /// </summary>
        public async Task<RelationalOutcome> GetOKATO(List<string> links, CancellationToken cancellationToken = default)
        {
            return new RelationalOutcome
            {
                Data = await this.SelectAsync("budget.documents_okato", 0, cancellationToken, ("links", BudgetCommands.Links(links))).ConfigureAwait(false)
            };
        }
    }
}
