using Allabex.Core.Data;
using Allabex.Core.Tree;
using Allabex.Smeta.DomainObjects.Items;
using System.Data;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
    /// <summary>
    /// Результат иерархии (общего/краткого вида) документа
    /// </summary>
    [System.SerializableAttribute()]
    public class BudgetHierarchyOutcome : RelationalOutcome
    {
        public ITree<BudgetHierarchyItem> Tree { get; set; } // Набор данных - структура по документу

        /// <summary>
        /// Assumes Data is set and holds at least one table.
        /// </summary>
        public DataTable HistoryTable => Data.Tables[0];
    }
}
