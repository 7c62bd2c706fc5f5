using System.Collections.Generic;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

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
        public List<Period> Periods { get; set; } = new List<Period>();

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

        /// <summary>The filter by form groups is switched off (all forms are listed).</summary>
        public bool FilterGroupsOff { get; set; }

        /// <summary>The filter by organizations is switched off (all organizations are listed).</summary>
        public bool FilterOrgOff { get; set; }

        /// <summary>Codes of the forms chosen in the filter.</summary>
        public List<string> FormCodes { get; set; } = new List<string>();

        /// <summary>What the lists opened from the filter load besides the reports (passed on to the task list as is).</summary>
        public object LoadContexts { get; set; }

        /// <summary>The codes of the forms chosen in the filter.</summary>
        public List<string> GetFormCodes()
        {
            return FormCodes;
        }
    }
}
