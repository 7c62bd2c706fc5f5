using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The save of a service module's document: the record saved through the save function the object registry names
    /// for its object, as any document is.
    /// </summary>
    public class ServiceModuleEditAdapter : SaveDocumentAdapter
    {
        public ServiceModuleEditAdapter(IAdapterContext context) : base(context)
        {
        }

        public Task<HtmlResult> ServiceModuleSaveAsync(CommandArguments arguments, DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            return SaveDocumentAsync(arguments, identifier, cancellationToken);
        }
    }
}
