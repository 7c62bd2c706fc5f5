#if NETFRAMEWORK
using System.Drawing;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// Opens a document of an object for editing in its form.
    /// </summary>
    public class DocumentEditPresenter
    {
        /// <summary>
        /// The icon of the document's object (the resource named by its object code); null when the object
        /// has none (the form keeps its default icon).
        /// </summary>
        public static Icon LoadIcon(DocumentEditIdentifier identifier)
        {
            if (identifier == null || string.IsNullOrEmpty(identifier.ObjectCode))
                return null;
            return Core.ResourceProvider.ResourceProvider.LoadIcon(identifier.ObjectCode)
                ?? Core.ResourceProvider.ResourceProvider.LoadIconFromImage(identifier.ObjectCode);
        }
    }
}
#endif
