using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// What the screen of the copy of saved forms is opened for: the period of the list the reports are copied from, and
    /// the budget and organization all of them share (null: they differ).
    /// </summary>
    public class SavedFormsCopyIdentifier : IOutcomeIdentifier
    {
        public Period Period { get; set; }

        public int? BudgetLink { get; set; }

        public int? OrganizationLink { get; set; }
    }
}
