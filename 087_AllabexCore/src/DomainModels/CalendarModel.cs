using Allabex.Core.DomainObjects;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Model of the holiday calendar: the calendar of the application, once loaded.
    /// </summary>
    public class CalendarModel : ISimpleModel
    {
        /// <summary>
        /// The holiday calendar of the application; null until it is loaded.
        /// </summary>
        public static CalendarOutcome CalendarOutcome { get; set; }

        /// <summary>The data source the calendar is shown for.</summary>
        public Allabex.Core.Data.DataSource DataSource { get; set; }

        public Allabex.Core.Identifiers.EntityIdentifier EntityID { get; set; }

        /// <summary>The calendar is only shown here: there is nothing to save.</summary>
        public Allabex.Core.DomainObjects.Abstract.ISaveResult Save(object saveParameters)
        {
            throw new System.NotSupportedException("Календарь выходных дней только для просмотра");
        }
    }
}
