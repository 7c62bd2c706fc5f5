namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view of documents as a tree.
    /// </summary>
    public interface IDocumentTreeView : IDocumentView
    {
    }
}
