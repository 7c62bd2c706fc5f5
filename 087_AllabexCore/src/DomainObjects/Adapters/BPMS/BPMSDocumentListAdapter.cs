using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters.BPMS
{
    /// <summary>
    /// Adapter of the document lists opened through the business processes (BPMS): the list procedure of
    /// the list's object, as the plain document lists run it.
    /// </summary>
    public class BPMSDocumentListAdapter : DocumentListAdapter
    {
#if !NETFRAMEWORK
        public BPMSDocumentListAdapter(IAdapterContext context, DocumentSettingsAdapter documentSettingsAdapter) : base(context, documentSettingsAdapter)
        {
        }
#endif

        public BPMSDocumentListAdapter()
        {
        }
    }
}
