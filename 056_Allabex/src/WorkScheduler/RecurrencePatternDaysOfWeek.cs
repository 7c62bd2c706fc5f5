/*
 * Day flags starting at Sunday = 1, unlike WeeklySchedule.DaysOfWeekEnum, which starts at Monday =
 * 1; the last three members combine the weekday, weekend and all-day bits.
 */
using System;

namespace Allabex.WorkScheduler
{
    [Flags]
    public enum RecurrencePatternDaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        AllWeekendDays = Saturday | Sunday,
        AllWeekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        All = Monday | Tuesday | Wednesday | Thursday | Friday | Saturday | Sunday
    }
}
