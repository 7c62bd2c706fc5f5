using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// A task due at <see cref="ScheduleTask.Time"/> on the days of the week it names.
    /// </summary>
    [Serializable]
    public class DailyTask : ScheduleTask
    {
        public DailyTask(TimeSpan time, UpdateScheduleDays days)
            : base(time)
        {
            Days = days;
        }

        public UpdateScheduleDays Days { get; set; }

        public override DateTime GetNextTime(DateTime after)
        {
            if (Days == UpdateScheduleDays.None)
                return DateTime.MaxValue;
            DateTime next = base.GetNextTime(after);
            // UpdateScheduleDays numbers the days as DayOfWeek does, one bit each: Sun = 1 << 0.
            while (((int)Days & (1 << (int)next.DayOfWeek)) == 0)
                next = next.AddDays(1);
            return next;
        }
    }
}
