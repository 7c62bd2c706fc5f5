namespace Allabex.Svod.Utils.Constants
{
    /// <summary>
    /// The numbers of the kinds of reporting periods that the presenters name.
    /// </summary>
    public static class PeriodTypes
    {
        /// <summary>A day: the period's number is the day of the year (the period type 16 a notice's report is made for).</summary>
        public const byte Day = 16;

        /// <summary>A month; its number is shown in no part, so reading it refuses.</summary>
        public static byte Month
        {
            get { throw new System.NotSupportedException("The number of the month period type is shown in no part."); }
        }
    }
}
