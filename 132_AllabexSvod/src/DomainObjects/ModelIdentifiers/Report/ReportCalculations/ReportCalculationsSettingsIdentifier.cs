using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What the settings screen of a report calculation (a check of the control sums, an autofill, a
    /// consolidation) is opened for: the action, the saved forms (and the links of the objects it works
    /// on), the mode of the check and whether the control sums are checked after the calculation.
    /// </summary>
    public class ReportCalculationsSettingsIdentifier : IOutcomeIdentifier
    {
        public ActionType ActionType { get; set; }

        public List<SavedFormOpenInfo> SavedForms { get; set; }

        /// <summary>Links of the objects (saved forms) the action works on.</summary>
        public List<int> ObjectLinks { get; set; }

        public CheckKSMode CheckKSMode { get; set; }

        /// <summary>Check the control sums after the calculation.</summary>
        public bool CheckKS { get; set; }
    }
}
