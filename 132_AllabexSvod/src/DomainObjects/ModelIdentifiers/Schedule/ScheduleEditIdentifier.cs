using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule
{
    /// <summary>
    /// The schedule (timing) opened in the schedule editor: its link.
    /// </summary>
    public class ScheduleEditIdentifier : IOutcomeIdentifier
    {
        public int ScheduleLink { get; set; }
    }
}
