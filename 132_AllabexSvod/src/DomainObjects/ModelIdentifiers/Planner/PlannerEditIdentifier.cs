using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Planner
{
    /// <summary>
    /// The task of the planner (timing) opened in its editor: its link (a new one: negative), and
    /// for a copy the task whose data it takes.
    /// </summary>
    public class PlannerEditIdentifier : IOutcomeIdentifier
    {
        public int ScheduleLink { get; set; }

        public int? CopyLink { get; set; }
    }
}
