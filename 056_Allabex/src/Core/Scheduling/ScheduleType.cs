/*
 * Kinds of schedule; None (0) remains whenever a parameterless constructor is used.
 */
namespace Allabex.Core.Scheduling
{
    public enum ScheduleType
    {
        None = 0,
        OneTime = 1,
        Recurring = 2,
        Outdated = 3
    }
}
