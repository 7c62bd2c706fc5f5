using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What a report calculation screen (a control sums check and its protocol, a calculation) runs:
    /// the action, the saved forms (by links or as a check context), the tables, groups and rules it
    /// is limited to, the mode of the check and the form of its protocol, and whether the calculation
    /// is deferred (the web client runs it after the screen opens).
    /// </summary>
    public class ReportCalculationsIdentifier : IOutcomeIdentifier
    {
        public ActionType ActionType { get; set; }

        /// <summary>The check is run after the screen opens (not while it is built).</summary>
        public bool DeferredCalculate { get; set; }

        /// <summary>The saved forms to check and how.</summary>
        public SavedFormCheckKSContext CheckKSContext { get; set; }

        /// <summary>Links of the saved forms to check.</summary>
        public List<int> FormsLinks { get; set; }

        /// <summary>Links of the tables the check is limited to.</summary>
        public List<int> TableLinks { get; set; }

        /// <summary>Links of the groups of rules the check is limited to.</summary>
        public List<int> GroupsLinks { get; set; }

        /// <summary>Links of the rules the check is limited to.</summary>
        public List<int> RuleLinks { get; set; }

        public CheckKSMode CheckMode { get; set; }

        public KSProtocolType ProtocolType { get; set; }

        /// <summary>The protocol is shown as html.</summary>
        public bool ShowAsHtml { get; set; }

        /// <summary>The check runs in the debug mode (its protocol tells more).</summary>
        public bool Debug { get; set; }
    }
}
