using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.BPMS
{
    /// <summary>
    /// The save of a document of the business process system: checked, saved and finished through the functions the
    /// object registry names for its object, as any document is.
    /// </summary>
    public class BPMSSaveDocumentAdapter : SaveDocumentAdapter
    {
        public BPMSSaveDocumentAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
