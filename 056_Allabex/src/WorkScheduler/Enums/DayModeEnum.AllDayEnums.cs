/*
 * Enumerations for choosing a day in a schedule: by number or by kind, a named day or group of
 * days, its order in the month, and a bit-flag set of weekdays.
 */
namespace Allabex.WorkScheduler.Enums
{
    public enum DayModeEnum
    {
        NumberOfDay,
        KindOfDay
    }

    //В качестве аналога можно использовать System.DayOfWeek 
    public enum DayKindEnum
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        Day,
        Weekday,
        WeekendDay
    }

    public enum DayOrderEnum
    {
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    //В аналоге можно использовать System.DayOfWeek 

    [System.Flags]
    public enum DaysOfWeekEnum
    {
        /// <summary>
        /// Monday is the lowest bit here, unlike RecurrencePatternDaysOfWeek, so values cannot be
        /// cast between the two.
        /// </summary>
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64
    }
}
