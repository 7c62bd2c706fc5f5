namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view of a list of documents.
    /// </summary>
    public interface IDocumentListView : IDocumentView
    {
        /// <summary>Switches the list between its flat and its tree (hierarchy) display.</summary>
        void SwitchMode();
    }
}
