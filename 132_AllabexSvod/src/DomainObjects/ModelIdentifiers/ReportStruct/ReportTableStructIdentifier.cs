using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct
{
    /// <summary>
    /// A table of a report form whose structure the table structure screen opens: the form, the table
    /// and the date the structure stands on.
    /// </summary>
    public class ReportTableStructIdentifier : IOutcomeIdentifier
    {
        public int FormLink { get; set; }

        public int TableLink { get; set; }

        public DateTime Date { get; set; }
    }
}
