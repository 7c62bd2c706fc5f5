using Allabex.WorkScheduler;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// Settings of a trigger that fires on a schedule.
    /// </summary>
    public class ScheduledTriggerSettings
    {
        public string Description { get; set; }

        public Schedule Schedule { get; set; }
    }
}
