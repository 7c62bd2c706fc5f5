using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Промежуточный класс загрузки моделей: what presenters load through the models, here the progress
    /// messages of the long operations (by the operation's guid, on its data source).
    /// </summary>
    public class LoadDataProxy
    {
        private readonly ConcurrentDictionary<(string, Guid), string> m_progressMessages = new ConcurrentDictionary<(string, Guid), string>();

        private readonly Allabex.DbClient.DbAccessProvider m_dbAccessProvider;

        public LoadDataProxy()
            : this(new Allabex.DbClient.DbAccessProvider())
        {
        }

        public LoadDataProxy(Allabex.DbClient.DbAccessProvider dbAccessProvider)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <summary>
        /// The result sets of the stored procedure of <paramref name="identifier"/>, called with its
        /// integer and string arguments (an empty argument is passed as null).
        /// </summary>
        public async Task<DataSet> GetDataSetAsync(DataSource dataSource, LoadDataIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var parameters = new List<DbParameter>();
            if (identifier.StoredProcedureIntParams != null)
            {
                foreach (var param in identifier.StoredProcedureIntParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? (object)param.Value.Value : DBNull.Value));
            }
            if (identifier.StoredProcedureStringParams != null)
            {
                foreach (var param in identifier.StoredProcedureStringParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, (object)param.Value ?? DBNull.Value));
            }
            return await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.StoredProcedure, 0,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
        }

        /// <summary>
        /// The first result set of the stored procedure of <paramref name="identifier"/> (an empty
        /// table when it returns none). The proxy keeps no cache of what it loads, so the data is
        /// read anew whether or not <paramref name="noCache"/> is set.
        /// </summary>
        public async Task<DataTable> GetDataTableAsync(DataSource dataSource, LoadDataIdentifier identifier, CancellationToken cancellationToken = default, bool noCache = false)
        {
            var data = await GetDataSetAsync(dataSource, identifier, cancellationToken).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// Synchronises the organisations with the register of budget-funded institutions (UBP)
        /// of the Electronic Budget (dbo.sync_org_with_rubp; with <paramref name="activeOnly"/> = 1
        /// only the organisations marked for the check); the procedure writes the protocol.
        /// </summary>
        public Task SyncOrgWithRubp(DataSource dataSource, int? activeOnly = null, CancellationToken cancellationToken = default)
        {
            return GetDataSetAsync(dataSource, new LoadDataIdentifier
            {
                EntityID = "SYNC_ORG_WITH_RUBP",
                StoredProcedure = "dbo.sync_org_with_rubp",
                StoredProcedureIntParams = new() { { "active_only", activeOnly } }
            }, cancellationToken);
        }

        /// <summary>
        /// The counterparties to check against the legal-entity register (EGRUL) on
        /// <paramref name="onDate"/> (dbo.sync_with_egrul_data: those with an INN not checked since
        /// that date; all of them without a date), with the fields the check fills.
        /// </summary>
        public async Task<DataTable> SyncWithEgrulDataAsync(DataSource dataSource, DateTime? onDate, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.sync_with_egrul_data", 0,
                cancellationToken, dbAccess.CreateParameter("onDate", onDate.HasValue ? (object)onDate.Value : DBNull.Value)).ConfigureAwait(false);
            var table = data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
            // the check writes its results into the rows
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            return table;
        }

        /// <summary>
        /// The dictionary of organisations (dbo.get_dict_organizations): the organisation
        /// <paramref name="linkOrganization"/> or all of them (null), those not closed on
        /// <paramref name="date"/> (any date: null).
        /// </summary>
        public async Task<DataTable> GetDictOrganizationsAsync(DataSource dataSource, int? linkOrganization = null, DateTime? date = null, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.get_dict_organizations", 0,
                cancellationToken, dbAccess.CreateParameter("link_organization", linkOrganization.HasValue ? (object)linkOrganization.Value : DBNull.Value),
                dbAccess.CreateParameter("date", date.HasValue ? (object)date.Value : DBNull.Value)).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The protocol of the export to the state institutions (GKU) of the kind
        /// <paramref name="mode"/> on <paramref name="onDate"/> (dbo.get_protocol_of_sending_gku): the
        /// subject and body of the message, its recipients, then pairs of records and the headers of
        /// their columns.
        /// </summary>
        public async Task<DataSet> GetProtocolOfSendingGKUAsync(DataSource dataSource, int mode, DateTime? onDate, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            return await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.get_protocol_of_sending_gku", 4,
                cancellationToken, dbAccess.CreateParameter("mode", mode),
                dbAccess.CreateParameter("onDate", onDate.HasValue ? (object)onDate.Value : DBNull.Value)).ConfigureAwait(false);
        }

        /// <summary>
        /// The operation <paramref name="guid"/> tells how far it is.
        /// </summary>
        public void SetStrProgressMessage(DataSource dataSource, Guid guid, string message)
        {
            m_progressMessages[(dataSource?.ToString(), guid)] = message;
        }

        /// <summary>
        /// The last progress message of the operation <paramref name="guid"/>; empty when it told none.
        /// </summary>
        public string GetStrProgressMessage(DataSource dataSource, Guid guid)
        {
            return m_progressMessages.TryGetValue((dataSource?.ToString(), guid), out string message) ? message : string.Empty;
        }
    }
}
