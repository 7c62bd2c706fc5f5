using System;
using System.Collections.Generic;
using Allabex.ApplicationUpdate.Mono.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// The schedule of updates: a list of tasks (each due at its time of day).
    /// </summary>
    [Serializable]
    public class UpdateSchedule
    {
        public UpdateSchedule()
        {
            Tasks = new List<ScheduleTask>();
        }

        public List<ScheduleTask> Tasks { get; private set; }

        /// <summary>
        /// The schedule a settings element describes: an interval, days of the week at a time,
        /// or the element's own tasks.
        /// </summary>
        public static UpdateSchedule CreateFromConfigSettings(ScheduleConfigurationElement settings)
        {
            TimeSpan time = settings.Time ?? ScheduleTask.DefaultTime.TimeOfDay;
            switch (settings.Mode)
            {
                case ScheduleType.Interval:
                    return new IntervalSchedule(time);
                case ScheduleType.Daily:
                    return new DailySchedule(time, settings.Days ?? UpdateScheduleDays.All);
                default:
                    var schedule = new UpdateSchedule();
                    if (settings.Tasks != null)
                    {
                        foreach (ScheduleTask task in settings.Tasks)
                            schedule.Tasks.Add((ScheduleTask)task.Clone());
                    }
                    return schedule;
            }
        }
    }
}
