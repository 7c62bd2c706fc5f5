namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's open budget hierarchy tree request.
    /// </summary>
    public class OpenBudgetHierarchyTreeEventArgs : EventArgs
    {
        public DateTime? Version { get; set; }

        public int? LinkHistory { get; set; }
    }
}
