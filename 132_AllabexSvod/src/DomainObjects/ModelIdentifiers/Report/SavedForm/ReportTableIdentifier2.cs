using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// A table of a saved form the table screen (second generation) opens: the saved form, the table and, for a sub-table,
    /// the cell of the parent table it is filtered by.
    /// </summary>
    public class ReportTableIdentifier2 : IOutcomeIdentifier
    {
        public int SavedFormLink { get; set; }

        public int TableLink { get; set; }

        /// <summary>The cell of the parent table a sub-table is filtered by (null: not a sub-table).</summary>
        public ReportTableCell FilterCell { get; set; }
    }
}
