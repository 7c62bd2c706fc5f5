namespace Allabex.Meta.Views
{
    /// <summary>
    /// The dictionary of budget classification codes: the list of codes and the fields of the active one.
    /// </summary>
    public interface IDictionaryKBKView : IBaseDocumentEditView
    {
    }
}
