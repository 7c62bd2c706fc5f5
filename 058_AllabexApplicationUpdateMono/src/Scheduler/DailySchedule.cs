using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// Updates at a time of day on the given days of the week.
    /// </summary>
    [Serializable]
    public class DailySchedule : UpdateSchedule
    {
        public DailySchedule(TimeSpan time, UpdateScheduleDays days)
        {
            Tasks.Add(new DailyTask(time, days));
        }
    }
}
