using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// What the screen of a new task of a report is opened for: the budget and the organization.
    /// </summary>
    public class ReportNewTaskIdentifier : IOutcomeIdentifier
    {
        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }
    }
}
