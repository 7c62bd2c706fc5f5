using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations
{
    /// <summary>
    /// What the creation of reports (saved forms) is opened for: the task, the budget and organization,
    /// the period, the application and the type of the classifier the saved forms are created with.
    /// </summary>
    public class ReportCreationIdentifier : IOutcomeIdentifier
    {
        public int TaskLink { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public Period Period { get; set; }

        /// <summary>Link of the application the saved forms are created in.</summary>
        public int? AppLink { get; set; }

        /// <summary>Link of the type of the classifier the saved forms are created with.</summary>
        public int? ClassifierTypeLink { get; set; }
    }
}
