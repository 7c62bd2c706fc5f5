using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.DbClient;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The map of the databases the application works with: the main one and the external ones
    /// linked to it (dbo.get_external_sources: LINK_DATABASE, NAME, SERVER, DATABASE_NAME; reached
    /// with the main one's connection settings on their own server and database), and the budgets
    /// and organisations whose data each external one keeps (dbo.get_external_source_orgs:
    /// LINK_DATABASE, LINK_BUDGET, LINK_ORGANIZATION); data_sources_map.sql. What no external
    /// database keeps is kept in the main one.
    /// </summary>
    public class SvodDataSourcesMap
    {
        private readonly ISvodDataSourceProvider m_dataSourceProvider;
        private DataSource m_mainDataSource;
        private DataTable m_orgs;

        public SvodDataSourcesMap()
        {
        }

        public SvodDataSourcesMap(ISvodDataSourceProvider dataSourceProvider)
        {
            m_dataSourceProvider = dataSourceProvider;
        }

        /// <summary>All the databases by their link: the main one and the external ones.</summary>
        public SerializableDictionary<int, DataSource> AllDataSources { get; set; }

        /// <summary>The external databases by their link.</summary>
        public SerializableDictionary<int, DataSource> ExternalDataSources { get; set; }

        /// <summary>Reads the map of the main database <paramref name="dataSource"/> (null: the one the map was made with, else the one the user logged in to).</summary>
        public void Fill(IBackgroundHandler backgroundHandler, DataSource dataSource = null)
        {
            FillAsync(dataSource, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>Reads the map of the main database <paramref name="dataSource"/> (null: the one the map was made with, else the one the user logged in to).</summary>
        public async Task FillAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            if (dataSource == null && m_dataSourceProvider != null)
                dataSource = await m_dataSourceProvider.GetMainDataSourceAsync(cancellationToken).ConfigureAwait(false);
            // a map made with nothing (the screens' and commands' own) reads the database the user logged in to
            dataSource ??= Allabex.Svod.Utils.SvodApplication.CurrentUser?.OriginalDataSource;
            if (dataSource == null)
                throw new InvalidOperationException("The main database of the map of the databases is not given");
            m_mainDataSource = dataSource;
            var (sources, _) = await GetExternalSourcesAsync(dataSource, cancellationToken).ConfigureAwait(false);
            ExternalDataSources = new SerializableDictionary<int, DataSource>();
            AllDataSources = new SerializableDictionary<int, DataSource> { { dataSource.Id, dataSource } };
            foreach (var source in sources)
            {
                ExternalDataSources[source.Id] = source;
                AllDataSources[source.Id] = source;
            }
            m_orgs = await new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                EntityID = "DATA_SOURCES_MAP",
                StoredProcedure = "dbo.get_external_source_orgs"
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>The database that keeps the data of the organisation of the budget (the main one when no external one does).</summary>
        public DataSource GetDataSource(int budgetLink, int organizationLink)
        {
            if (m_orgs != null)
            {
                foreach (DataRow row in m_orgs.Rows)
                {
                    if (Convert.ToInt32(row["link_budget"]) == budgetLink && Convert.ToInt32(row["link_organization"]) == organizationLink
                        && ExternalDataSources.TryGetValue(Convert.ToInt32(row["link_database"]), out var source))
                        return source;
                }
            }
            return m_mainDataSource;
        }

        /// <summary>The database that keeps the data of the organisation of the budget, the map read first when it is not.</summary>
        public async Task<DataSource> GetDataSourceAsync(DataSource dataSource, int budgetLink, int organizationLink, CancellationToken cancellationToken = default)
        {
            if (AllDataSources == null)
                await FillAsync(dataSource, cancellationToken).ConfigureAwait(false);
            return GetDataSource(budgetLink, organizationLink);
        }

        /// <summary>
        /// The pairs (budget, organisation) of the budgets given, by the database that keeps them;
        /// a budget no external database keeps goes to the main one as (budget, 0).
        /// </summary>
        public Dictionary<DataSource, List<KeyValuePair<int, int>>> GetDataSources(IEnumerable<int> budgetLinks)
        {
            var result = new Dictionary<DataSource, List<KeyValuePair<int, int>>>();
            foreach (var budgetLink in budgetLinks ?? Enumerable.Empty<int>())
            {
                var rows = m_orgs == null ? new DataRow[0] : m_orgs.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["link_budget"]) == budgetLink).ToArray();
                if (rows.Length == 0)
                    Add(result, m_mainDataSource, new KeyValuePair<int, int>(budgetLink, 0));
                foreach (var row in rows)
                {
                    var source = ExternalDataSources.TryGetValue(Convert.ToInt32(row["link_database"]), out var external) ? external : m_mainDataSource;
                    Add(result, source, new KeyValuePair<int, int>(budgetLink, Convert.ToInt32(row["link_organization"])));
                }
            }
            return result;
        }

        /// <summary>
        /// The external databases linked to <paramref name="dataSource"/> (its connection settings
        /// on their server and database) and the table they are described in.
        /// </summary>
        public static async Task<(List<DataSource> Sources, DataTable Description)> GetExternalSourcesAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            var table = await new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                EntityID = "DATA_SOURCES_MAP",
                StoredProcedure = "dbo.get_external_sources"
            }, cancellationToken).ConfigureAwait(false);
            var sources = new List<DataSource>();
            foreach (DataRow row in table.Rows)
            {
                var settings = (ConnectionSettings)dataSource.ConnectionSettings.Clone();
                settings.Server = Convert.ToString(row["server"]);
                settings.DataBase = Convert.ToString(row["database_name"]);
                sources.Add(new DataSource(settings)
                {
                    Id = Convert.ToInt32(row["link_database"]),
                    Name = Convert.ToString(row["name"]),
                    DisplayedName = Convert.ToString(row["name"])
                });
            }
            return (sources, table);
        }

        private static void Add(Dictionary<DataSource, List<KeyValuePair<int, int>>> result, DataSource source, KeyValuePair<int, int> pair)
        {
            if (!result.TryGetValue(source, out var pairs))
                result.Add(source, pairs = new List<KeyValuePair<int, int>>());
            pairs.Add(pair);
        }
    }
}
