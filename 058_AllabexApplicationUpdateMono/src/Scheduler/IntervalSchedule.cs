/*
 * A schedule holding one IntervalTask, whose Time is the gap between runs rather than a time of
 * day.
 */
using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// Updates every given interval.
    /// </summary>
    [Serializable]
    public class IntervalSchedule : UpdateSchedule
    {
        public IntervalSchedule(TimeSpan interval)
        {
            Tasks.Add(new IntervalTask(interval));
        }
    }
}
