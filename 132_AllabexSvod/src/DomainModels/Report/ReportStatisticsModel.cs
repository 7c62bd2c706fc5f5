using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;
using System.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;

namespace Allabex.Svod.DomainModels.Report
{
    /// <summary>
    /// The model of the report statistics: the identifier (period, organizations, forms, users, statuses) the statistics are counted for and the chart data last counted.
    /// </summary>
    public class ReportStatisticsModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The identifier the statistics are counted for.</summary>
        public ReportStatisticsIdentifier OutcomeIdentifier { get; private set; }

        /// <summary>The same identifier, as the presenter names it.</summary>
        public ReportStatisticsIdentifier Identifier => OutcomeIdentifier;

        /// <summary>What the statistics loaded for the identifier; null until they are opened.</summary>
        public object Outcome { get; set; }

        /// <summary>The data of the chart last counted; null until counted.</summary>
        public DataTable ChartData { get; set; }

        /// <summary>Replaces the identifier (the next count works with the new filter).</summary>
        public void ModifyOutcomeIdentifier(IOutcomeIdentifier identifier)
        {
            OutcomeIdentifier = (ReportStatisticsIdentifier)identifier;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
