using System;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// A period chosen in the report filter: the organisation, budget and level it is for, and its start date.
    /// </summary>
    public class ViewFilterPeriod
    {
        /// <summary>All periods are chosen (no one period).</summary>
        public bool AllPeriods { get; set; }

        public DateTime StartDate { get; set; }

        public int IdOrg { get; set; }

        public int IdBudg { get; set; }

        public int IdLevel { get; set; }

        public int IdLevelTypeTask { get; set; }
    }
}
