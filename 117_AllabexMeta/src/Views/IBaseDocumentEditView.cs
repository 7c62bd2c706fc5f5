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

        /// <summary>
        /// Checks the form's fields before the document is saved: true when a field is wrong (empty where a value
        /// is required ...), <paramref name="htmlMessage"/> telling which.
        /// </summary>
        bool PrimaryControl(out string htmlMessage);

        /// <summary>Shows the protocol <paramref name="htmlResult"/> under <paramref name="caption"/> beside the form.</summary>
        Allabex.Core.Views.IHtmlProtocol ShowProtocol(string caption, Allabex.Core.DomainObjects.HtmlResult htmlResult, bool allowIgnoring);

        /// <summary>The protocol shown beside the form (null: none); the form's toolbar is off while one is shown.</summary>
        Allabex.Core.Views.IHtmlProtocol Protocol { get; set; }

        /// <summary>The document's changes are accepted (saved): the caption and the toolbar follow.</summary>
        void UpdateOnDataAccepted(object state);
    }
}
