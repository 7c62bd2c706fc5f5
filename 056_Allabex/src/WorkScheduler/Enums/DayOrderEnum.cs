namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Day of a month order.
    /// </summary>
    public enum DayOrderEnum
    {
        /// <summary>
        /// First day of a month.
        /// </summary>
        First = 0,
        /// <summary>
        /// Second day of a month.
        /// </summary>
        Second,
        /// <summary>
        /// Third day of a month.
        /// </summary>
        Third,
        /// <summary>
        /// Fourth day of a month.
        /// </summary>
        Fourth,
        /// <summary>
        /// Fifth day of a month.
        /// </summary>
        Fifth,
        /// <summary>
        /// Last day of a month.
        /// </summary>
        Last
    }
}
