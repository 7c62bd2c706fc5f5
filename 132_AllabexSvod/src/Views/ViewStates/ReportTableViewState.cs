using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the report table view opens with.
    /// </summary>
    public class ReportTableViewState : IViewState
    {
        public bool ReadOnly { get; set; }

        public string BudgetName { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>The cell the table opens on (null: none); the group of its row becomes active.</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableCell ReportTableCell { get; set; }

        /// <summary>The group the table makes active when it opens (null: none).</summary>
        public Allabex.Svod.Utils.Structures.Report.SavedForm.ReportTableGroup NewActiveGroup { get; set; }
    }
}
