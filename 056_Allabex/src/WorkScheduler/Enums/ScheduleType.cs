namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Determines schedule type.
    /// </summary>
    public enum ScheduleType
    {
        /// <summary>
        /// To perform once.
        /// </summary>
        OneTime,
        /// <summary>
        /// To recurr.
        /// </summary>
        Recurring,
        /// <summary>
        /// To check on time.
        /// </summary>
        Outdated
    }
}
