using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// A table of a saved form the saved form table screen opens: the saved form, the table, the
    /// objects (rows) it is limited to and, for a sub-table, the cell of the parent table it is filtered by.
    /// </summary>
    public class SavedFormTableIdentifier : IOutcomeIdentifier
    {
        public int SavedFormLink { get; set; }

        public int TableLink { get; set; }

        /// <summary>Links of the objects (rows) the table is limited to.</summary>
        public List<int> ObjectLinks { get; set; }

        /// <summary>The cell of the parent table a sub-table is filtered by (null: not a sub-table).</summary>
        public ReportTableCell FilterCell { get; set; }
    }
}
