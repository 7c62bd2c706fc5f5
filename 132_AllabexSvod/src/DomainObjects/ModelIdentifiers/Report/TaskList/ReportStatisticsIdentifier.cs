using System;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The identifier of the report statistics: the navigation mode, the period and organizations
    /// chosen in the navigation, and the forms, users and statuses the statistics are counted for.
    /// </summary>
    public class ReportStatisticsIdentifier : IOutcomeIdentifier, ICloneable
    {
        public ReportNavigationMode NavigationMode { get; set; }

        public int? Year { get; set; }

        public int? PeriodType { get; set; }

        public int? PeriodNumber { get; set; }

        /// <summary>The chosen organizations of the budget tree.</summary>
        public object TreeLinks { get; set; }

        /// <summary>The forms the statistics are counted for.</summary>
        public object FormLinks { get; set; }

        /// <summary>The users the statistics are counted for.</summary>
        public object UserLinks { get; set; }

        /// <summary>The report statuses the statistics are counted for.</summary>
        public object SavedFormStatusesLinks { get; set; }

        /// <summary>Whether the statistics are broken down by organization.</summary>
        public bool OrganizationDetalize { get; set; }

        /// <summary>The chosen organizations of the budget tree, as the statistics procedures take them.</summary>
        public object GetBudgetTreeLinks()
        {
            return TreeLinks;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
