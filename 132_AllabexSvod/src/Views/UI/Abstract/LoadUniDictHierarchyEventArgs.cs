namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load uni dict hierarchy request.
    /// </summary>
    public class LoadUniDictHierarchyEventArgs : EventArgs
    {
        public DateTime Date { get; set; }

        public int HistoryLink { get; set; }
    }
}
