namespace Allabex.Svod.Views.Events.Report.PrintForm
{
    /// <summary>
    /// Data of the view's delete reports request.
    /// </summary>
    public class DeleteReportsEventArgs : EventArgs
    {
        public object SavedFormIds { get; set; }

        public bool IsRecycle { get; set; }
    }
}
