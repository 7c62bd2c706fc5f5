using Allabex.Core.DomainObjects;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Model of the holiday calendar: the calendar of the application, once loaded.
    /// </summary>
    public class CalendarModel
    {
        /// <summary>
        /// The holiday calendar of the application; null until it is loaded.
        /// </summary>
        public static CalendarOutcome CalendarOutcome { get; set; }
    }
}
