using System.Data;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's load budgets dictionary request.
    /// </summary>
    public class LoadBudgetsDictionaryEventArgs : EventArgs
    {
        public DataTable Budgets { get; set; }
    }
}
