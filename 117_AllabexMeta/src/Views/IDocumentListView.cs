namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view of a list of documents.
    /// </summary>
    public interface IDocumentListView : IDocumentView
    {
    }
}
