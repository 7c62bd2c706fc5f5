namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Mode of day of a month setting.
    /// </summary>
    public enum DayModeEnum
    {
        /// <summary>
        /// Set creation day with day number.
        /// </summary>
        NumberOfDay = 0,
        /// <summary>
        /// Sets day of month as a kind of day.
        /// </summary>
        KindOfDay = 1
    }
}
