namespace Allabex.Core.Configuration.Update
{
    /// <summary>
    /// Kind of the stored update schedule.
    /// </summary>
    public enum UpdateScheduleType
    {
        /// <summary>
        /// At a set time.
        /// </summary>
        Time,

        /// <summary>
        /// Daily on the chosen days.
        /// </summary>
        Repeatedly,

        /// <summary>
        /// Every given interval.
        /// </summary>
        EveryTime
    }
}
