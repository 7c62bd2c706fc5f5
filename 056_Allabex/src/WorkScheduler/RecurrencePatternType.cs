/*
 * Two kinds of recurrence pattern: Explicit (0) and Calculated (1).
 */
namespace Allabex.WorkScheduler
{
    public enum RecurrencePatternType
    {
        Explicit = 0,
        Calculated
    }
}
