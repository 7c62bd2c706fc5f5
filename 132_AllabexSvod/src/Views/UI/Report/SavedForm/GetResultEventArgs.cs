namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's get result request.
    /// </summary>
    public class GetResultEventArgs : EventArgs
    {
        public object OutputStream { get; set; }
    }
}
