using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The extra data sources of the model's database (dbo.data_sources, 045/sql/data_sources.sql): other databases
    /// (a connection text "DataSourceType=...;Host=...;Database=...") or application services (a service address)
    /// the user works with beside the main one; and the connection of one of them.
    /// </summary>
    public class DataSourcesModel : BaseModel
    {
        private readonly DbAccessProvider m_dbAccessProvider;

        public DataSourcesModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The extra data sources, each with its id, name, complex and connection (its complexes' mask).
        /// </summary>
        public async Task<DataSourcesOutcome> GetDataAsync(object identifier = null, CancellationToken cancellationToken = default)
        {
            var table = await m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType).ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text,
                "select id, name, complex_id, connection, complex_mask, service_url from dbo.data_sources order by id", cancellationToken).ConfigureAwait(false);
            var outcome = new DataSourcesOutcome();
            foreach (DataRow row in table.Rows)
            {
                var serviceUrl = row["service_url"] as string;
                ConnectionSettings settings;
                if (row["connection"] is string text && DataProvider.ExtractValues(text) is { } values && values.DataSourceType != DataSourceTypes.None)
                {
                    settings = m_dbAccessProvider.ResolveDbAccess(values.DataSourceType).BuildConnectionSettings(values.ConnectionString);
                    settings.DataSourceType = values.DataSourceType;
                }
                else
                {
                    settings = new ConnectionSettings();
                }
                settings.ComplexMask = Convert.ToInt64(row["complex_mask"]);
                settings.ServiceUrl = serviceUrl;
                settings.ByWebService = !string.IsNullOrEmpty(serviceUrl);
                outcome.DataSources.Add(new DataSource(settings)
                {
                    Id = Convert.ToInt32(row["id"]),
                    Name = Convert.ToString(row["name"]),
                    ComplexId = row["complex_id"] is DBNull ? null : Convert.ToInt32(row["complex_id"]),
                    State = DataSourceState.Ready
                });
            }
            return outcome;
        }

        /// <summary>
        /// Connects the data source: a database is reached with its connection's credentials (a failure throws); an
        /// application service was asked what it is by the caller.
        /// </summary>
        public async Task ConnectDataSourceAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            if (dataSource.ConnectionSettings.ByWebService)
                return;
            await m_dbAccessProvider.ResolveDbAccess(dataSource.DataSourceType).ExecuteScalarAsync(dataSource.ConnectionSettings, null, null, CommandType.Text,
                "select 1", cancellationToken).ConfigureAwait(false);
        }
    }
}
