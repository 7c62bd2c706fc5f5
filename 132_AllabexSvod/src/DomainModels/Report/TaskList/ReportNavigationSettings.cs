namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The user's settings of the report navigation.
    /// </summary>
    public class ReportNavigationSettings
    {
        /// <summary>Whether a report list reloads by itself when the navigation filter changes; not set counts as on.</summary>
        public bool? AutoUpdateReportList { get; set; }

        /// <summary>How the nodes of the budget tree are shown.</summary>
        public Allabex.Svod.Utils.Structures.BudgetHierarchy.BudgetTreeNodeSettings TreeNodeSettings { get; set; }

        /// <summary>How the forms filter is shown (a simple tree or grouped).</summary>
        public Allabex.Svod.Utils.Enums.SavedFormFormFilterViewMode FormsTreeViewMode { get; set; }
    }
}
