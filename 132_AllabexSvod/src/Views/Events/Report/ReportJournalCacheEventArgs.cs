namespace Allabex.Svod.Views.Events.Report
{
    /// <summary>
    /// Data of the view's report journal cache request.
    /// </summary>
    public class ReportJournalCacheEventArgs : EventArgs
    {
        public object AppTime { get; set; }

        public string StatusCode { get; set; }
    }
}
