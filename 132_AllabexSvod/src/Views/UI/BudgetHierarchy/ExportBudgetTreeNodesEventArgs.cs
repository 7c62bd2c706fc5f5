using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's export budget tree nodes request.
    /// </summary>
    public class ExportBudgetTreeNodesEventArgs : EventArgs
    {
        public int VersionLink { get; set; }

        public List<int> BudgetHierarchyLinks { get; set; }
    }
}
