namespace Allabex.Meta.Views
{
    /// <summary>
    /// A dictionary: the list of its records, from which rows are chosen (one or checked ones).
    /// </summary>
    public interface IDictionaryView : IBaseDocumentEditView
    {
    }
}
