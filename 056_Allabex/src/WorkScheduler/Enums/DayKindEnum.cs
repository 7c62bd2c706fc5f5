namespace Allabex.WorkScheduler.Enums
{
    /// <summary>
    /// Day of the month.
    /// </summary>
    public enum DayKindEnum
    {
        /// <summary>
        /// Monday.
        /// </summary>
        Monday = 0,
        /// <summary>
        /// Tuesday.
        /// </summary>
        Tuesday = 1,
        /// <summary>
        /// Wednesday.
        /// </summary>
        Wednesday = 2,
        /// <summary>
        /// Thursday.
        /// </summary>
        Thursday = 3,
        /// <summary>
        /// Friday.
        /// </summary>
        Friday = 4,
        /// <summary>
        /// Saturday.
        /// </summary>
        Saturday = 5,
        /// <summary>
        /// Sunday.
        /// </summary>
        Sunday = 6,
        /// <summary>
        /// Day.
        /// </summary>
        Day = 7,
        /// <summary>
        /// Weekday.
        /// </summary>
        Weekday = 8,
        /// <summary>
        /// Weekend day.
        /// </summary>
        WeekendDay = 9
    }
}
