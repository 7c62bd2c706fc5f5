namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's load budget hierarchy version request.
    /// </summary>
    public class LoadBudgetHierarchyVersionEventArgs : EventArgs
    {
        public int VersionLink { get; set; }

        public DateTime Date { get; set; }
    }
}
