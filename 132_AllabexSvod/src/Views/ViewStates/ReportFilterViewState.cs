using System.Collections.Generic;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the report filter view opens with.
    /// </summary>
    public class ReportFilterViewState : IViewState
    {
        public int BudgetHierarchyLink { get; set; }

        /// <summary>
        /// The periods chosen in the filter.
        /// </summary>
        public List<ViewFilterPeriod> Periods { get; set; } = new List<ViewFilterPeriod>();

        /// <summary>
        /// Links of the periods (report tasks) chosen in the filter.
        /// </summary>
        public List<int> PeriodIds { get; set; } = new List<int>();

        /// <summary>
        /// The organisations chosen in the tree (link) with the budgets chosen under each (null for none).
        /// </summary>
        public Dictionary<int, List<int?>> TreeLinks { get; set; } = new Dictionary<int, List<int?>>();

        /// <summary>
        /// The same choice as <see cref="TreeLinks"/>, as it is taken for notifications.
        /// </summary>
        public Dictionary<int, List<int?>> TreeLinksForNotification { get; set; } = new Dictionary<int, List<int?>>();
    }
}
