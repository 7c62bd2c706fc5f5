using System.Collections.Generic;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm
{
    /// <summary>
    /// What the report screen (second generation) opens: a saved form by its link (a new one: a fake link, made as a copy of
    /// <see cref="CopyLink"/> when given) or the saved form of a form for a task, budget, organization and
    /// period; whether it is opened exclusively.
    /// </summary>
    public class ReportIdentifier2 : IOutcomeIdentifier
    {
        public int SavedFormLink { get; set; }

        /// <summary>Links of several saved forms the screen goes through.</summary>
        public List<int> SavedFormLinks { get; set; }

        /// <summary>Saved form a new one is copied from.</summary>
        public int? CopyLink { get; set; }

        public int TaskLink { get; set; }

        public int FormLink { get; set; }

        public string FormCode { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        /// <summary>Code of the object (organization) of the saved form.</summary>
        public string ObjectCode { get; set; }

        public Period Period { get; set; }

        /// <summary>The saved form is opened for the current user only.</summary>
        public bool IsExclusive { get; set; }

        /// <summary>Version of the budget hierarchy the saved form is placed in.</summary>
        public int? BudgetHierarchyLink { get; set; }

        /// <summary>Table the screen opens on (null: the first).</summary>
        public int? TableLink { get; set; }

        /// <summary>The guid the report is opened under (null: none).</summary>
        public System.Guid? Guid { get; set; }
    }
}
