using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Budget.DomainObjects.Adapters
{
    /// <summary>
    /// Templates of the documents dictionary (budget.document_templates).
    /// </summary>
    public class DocumentTemplateEditAdapter : BaseAdapter
    {
        public DocumentTemplateEditAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Name of the template of the link; a null value when there is no such template.
        /// </summary>
        public async Task<StringResult> GetDocumentTemplateNameAsync(string link, CancellationToken cancellationToken = default)
        {
            var name = await this.ScalarAsync("budget.document_template_name", cancellationToken, ("link", link)).ConfigureAwait(false);
            return new StringResult(name as string);
        }
    }
}
