using System.Collections.Generic;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums
{
    /// <summary>
    /// The export of control-sum rules: the mode (<see cref="ExportMode"/>), the groups or forms
    /// (<see cref="BaseSvodExportIdentifier.Links"/>), the forms and rules it is limited to, whether
    /// the target's system or user rules are deleted first, and whether only the titles go out.
    /// </summary>
    public class CheckSumsExportIdentifier : BaseSvodExportIdentifier
    {
        public CheckSumsExportIdentifier()
        {
        }

        public CheckSumsExportIdentifier(CheckSumsExportMode exportMode)
        {
            ExportMode = exportMode;
        }

        public CheckSumsExportMode ExportMode { get; set; }

        public List<int> FormLinks { get; set; }

        public List<int> RuleLinks { get; set; }

        public bool DelSystemRules { get; set; }

        public bool DelUserRules { get; set; }

        public bool ExportOnlyTitle { get; set; }
    }
}
