/*
 * Declares four schedule states: none, one-time, recurring and outdated.
 */
namespace Allabex.WorkScheduler
{
    public enum ScheduleType
    {
        None,
        OneTime,
        Recurring,
        Outdated,
    }
}
