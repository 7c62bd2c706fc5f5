using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// The plan (report group of the submission calendar) opened in the plan editor: its link.
    /// </summary>
    public class PlanEditIdentifier : IOutcomeIdentifier
    {
        public int Link { get; set; }
    }
}
