namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's split table columns request.
    /// </summary>
    public class SplitTableColumnsEventArgs : EventArgs
    {
        public object SplitResult { get; set; }
    }
}
