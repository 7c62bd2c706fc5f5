/*
 * How a recurrence ends: never, after a count of occurrences, or at a date.
 */
namespace Allabex.WorkScheduler
{
    public enum RecurrenceRangeLimit
    {
        NoLimit = 0,
        LimitByNumberOfOccurrences = 1,
        LimitByDate = 2
    }
}
