namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's paste cells request.
    /// </summary>
    public class PasteCellsEventArgs : EventArgs
    {
        public object PasteMode { get; set; }
    }
}
