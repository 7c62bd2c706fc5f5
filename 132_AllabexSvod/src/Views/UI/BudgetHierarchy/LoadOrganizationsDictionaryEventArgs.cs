using System.Collections.Generic;
using System.Data;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// Data of the view's load organizations dictionary request.
    /// </summary>
    public class LoadOrganizationsDictionaryEventArgs : EventArgs
    {
        public DateTime Date { get; set; }

        public DataTable Organizations { get; set; }

        public object SenderModel { get; set; }

        public List<int> BudgetHierarchyLinks { get; set; }
    }
}
