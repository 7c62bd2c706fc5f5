using System.Collections.Generic;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// The export of versions of the budget hierarchy (<see cref="BaseSvodExportIdentifier.Links"/>).
    /// </summary>
    public class BudgetHierarchyExportIdentifier : BaseSvodExportIdentifier
    {
        /// <summary>The nodes of the tree chosen in the version exported (null: all of them).</summary>
        public List<int> SelectedRows { get; set; }
    }
}
