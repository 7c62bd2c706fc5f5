using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// A task due every <see cref="ScheduleTask.Time"/> (an interval).
    /// </summary>
    [Serializable]
    public class IntervalTask : ScheduleTask
    {
        public IntervalTask(TimeSpan interval)
            : base(interval)
        {
        }

        public override DateTime GetNextTime(DateTime after)
        {
            return after + Time;
        }
    }
}
