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
    }
}
