/*
 * Loads the data-group toolbar state by running the stored procedure
 * dbo.smev_data_group_filter_load. It copies three named columns from position (0, 0) of the
 * result: the display text, the current group and the number of groups. The client is opened from
 * the data source's connection settings and disposed when loading ends.
 */
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Commands;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.OutcomeIdentifiers.Toolbars;
using Allabex.SMEV.DomainObjects.Outcomes.Toolbars;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;

namespace Allabex.SMEV.DomainObjects.Adapters.Toolbars
{
    public class DataGroupToolbarAdapter : CommandAdapter, IAsyncLoadingAdapter<DataGroupToolbarIdentifier, DataGroupToolbarOutcome>
    {
        private readonly KsDbClientFactory m_ksDbClientFactory;

        public DataGroupToolbarAdapter(IAdapterContext context, KsDbClientFactory ksDbClientFactory) 
            : base(context)
        {
            m_ksDbClientFactory = ksDbClientFactory;
        }

        public async Task<DataGroupToolbarOutcome> LoadOutcomeAsync(DataGroupToolbarIdentifier identifier, CancellationToken cancellationToken)
        {
            var outcome = new DataGroupToolbarOutcome();

            using var client = await m_ksDbClientFactory.GetDbClientAsync(DataSource.ConnectionSettings, cancellationToken).ConfigureAwait(false);

            var data = await client.ExecuteDataSetSpAsync("dbo.smev_data_group_filter_load", 1).ConfigureAwait(false);
            
            outcome.TextDataGroup = data.GetCellValue(0, 0, "text_data_group").To<string>();
            var currentDataGroup = data.GetCellValue(0, 0, "current_data_group");
            // A database null becomes a null int instead of being converted. Text and count are
            // converted without a null check.
            outcome.CurrentDataGroup = currentDataGroup != DBNull.Value ? currentDataGroup.To<int>() : default(int?);
            outcome.DataGroupCount = data.GetCellValue(0, 0, "data_group_count").To<int>();

            return outcome;
        }
    }
}
