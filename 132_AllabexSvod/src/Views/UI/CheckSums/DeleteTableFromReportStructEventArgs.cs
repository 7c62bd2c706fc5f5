namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's delete table from report struct request.
    /// </summary>
    public class DeleteTableFromReportStructEventArgs : EventArgs
    {
        public int TableLink { get; set; }
    }
}
