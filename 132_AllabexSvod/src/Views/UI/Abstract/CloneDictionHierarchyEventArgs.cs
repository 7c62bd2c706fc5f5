namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's clone diction hierarchy request.
    /// </summary>
    public class CloneDictionHierarchyEventArgs : EventArgs
    {
        public int HistoryLink { get; set; }
    }
}
