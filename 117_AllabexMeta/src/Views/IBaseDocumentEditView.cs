namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view that edits a document through the controls of its form.
    /// </summary>
    public interface IBaseDocumentEditView : IDocumentView
    {
        /// <summary>Index of the active data row of the table.</summary>
        int GetDataRowIndex(string tableName);

        /// <summary>The index of the active data row of each table, by the table's one-based position in the data.</summary>
        System.Collections.Generic.Dictionary<int, int> PrepareActiveDataIndexes();
    }
}
