using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList
{
    /// <summary>
    /// The identifier of a report task list: the navigation mode it was opened in and the filter
    /// (periods, forms, organizations of the budget tree) the navigation passed to it.
    /// </summary>
    public class ReportTaskListIdentifier : IOutcomeIdentifier, ICloneable
    {
        public ReportNavigationMode NavigationMode { get; set; }

        /// <summary>The chosen periods (the navigation's distinct periods).</summary>
        public List<Period> Periods { get; set; }

        /// <summary>The codes of the chosen forms; null when the form filter is off.</summary>
        public object FormsCodes { get; set; }

        /// <summary>The chosen organizations of the budget tree; null when the organization filter is off.</summary>
        public object TreeLinks { get; set; }

        /// <summary>The load contexts of the navigation's view state.</summary>
        public object LoadContexts { get; set; }

        public int? Year { get; set; }

        public int? PeriodType { get; set; }

        public int? PeriodNumber { get; set; }

        public ViewShowMode ShowMode { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
