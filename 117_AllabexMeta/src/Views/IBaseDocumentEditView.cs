namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view that edits a document through the controls of its form.
    /// </summary>
    public interface IBaseDocumentEditView : IDocumentView
    {
        /// <summary>Index of the active data row of the table.</summary>
        int GetDataRowIndex(string tableName);
    }
}
