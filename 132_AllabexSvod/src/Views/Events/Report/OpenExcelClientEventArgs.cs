namespace Allabex.Svod.Views.Events.Report
{
    /// <summary>
    /// Data of the view's open excel client request.
    /// </summary>
    public class OpenExcelClientEventArgs : EventArgs
    {
        public IEnumerable<int> SavedFormLinks { get; set; }
    }
}
