using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// The document of a form is to be brought in line with the data the client holds.
    /// </summary>
    public class DocumentSyncWithClientDataEventArgs : DocumentEventArgs
    {
        public DocumentSyncWithClientDataEventArgs(DocumentOutcomeInfo outcomeInfo)
            : base(outcomeInfo)
        {
        }
    }
}
