using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Checks and saves the row of a file attached to a document (the object DOCUMENT_MODE_PRIMARY_IMAGE:
    /// its link, the document's link as link_up, the file's path in the storage, name, size, note and order)
    /// through the functions the object registry names for that object, as any document is saved.
    /// </summary>
    public class ImagesListSaveAdapter : SaveDocumentAdapter
    {
        public ImagesListSaveAdapter(IAdapterContext context) : base(context)
        {
        }
    }
}
