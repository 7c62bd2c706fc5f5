using System.Data;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// The tree of organisations and budgets of a version (<see cref="RelationalOutcome.Data"/>:
    /// the tree's nodes) with the list of the tree's versions (LINK_HISTORY, DATE, END_DATE).
    /// </summary>
    public class BudgetHierarchyOutcome : RelationalOutcome
    {
        public DataTable HistoryTable { get; set; }
    }
}
