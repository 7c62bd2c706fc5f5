/*
 * Which occurrence of a day in a month; None is 0 and First is 1.
 */
namespace Allabex.WorkScheduler
{
    public enum RecurrencePatternOccurrenceOfDayInMonth
    {
        None = 0,
        First,
        Second,
        Third,
        Fourth,
        Last
    }
}
