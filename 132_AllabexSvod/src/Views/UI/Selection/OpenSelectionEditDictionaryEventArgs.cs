namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// Data of the view's open selection edit dictionary request.
    /// </summary>
    public class OpenSelectionEditDictionaryEventArgs : EventArgs
    {
        public object Container { get; set; }
    }
}
