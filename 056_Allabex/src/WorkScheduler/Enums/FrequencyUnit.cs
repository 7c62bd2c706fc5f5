namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Determines frequency unit for recurrent events.
    /// </summary>
    public enum FrequencyUnit
    {
        /// <summary>
        /// Every day.
        /// </summary>
        Daily,
        /// <summary>
        /// Every week.
        /// </summary>
        Weekly,
        /// <summary>
        /// Every month.
        /// </summary>
        Monthly,
        /// <summary>
        /// Every year.
        /// </summary>
        Yearly
    }
}
