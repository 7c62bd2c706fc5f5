namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's copy budget hierarchy version request.
    /// </summary>
    public class CopyBudgetHierarchyVersionEventArgs : EventArgs
    {
        public int VersionIn { get; set; }

        public int VersionOut { get; set; }
    }
}
