using Allabex.Core.Data;

namespace Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations
{
    /// <summary>
    /// What a svod of a saved form runs on: the saved form and its data source, the period (type, number,
    /// year), the kind of the svod and whether the data the saved form holds are overwritten.
    /// </summary>
    public class SvodCalculationContext
    {
        public DataSource DataSource { get; set; }

        public int SavedFormLink { get; set; }

        public int PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public int Year { get; set; }

        public ReportSvodType SvodType { get; set; }

        /// <summary>Overwrite the data the saved form holds.</summary>
        public bool Overwrite { get; set; }
    }
}
