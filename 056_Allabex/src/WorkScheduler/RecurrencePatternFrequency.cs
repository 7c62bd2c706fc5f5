/*
 * Units a recurrence pattern can repeat in, from daily to yearly.
 */
namespace Allabex.WorkScheduler
{
    public enum RecurrencePatternFrequency
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
