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
        /// Runs the query text of the data source's server: <paramref name="USql"/> on SQL Server,
        /// <paramref name="Tsql"/> on PostgreSQL; gives its result sets.
        /// </summary>
        public Task<DataSet> ExecuteQueryAsync(DataSource dataSource, string USql, string Tsql, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var text = arguments.DataSourceType == Allabex.DbClient.DataSourceTypes.Postgre ? Tsql : USql;
            return dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.Text, text, 0, cancellationToken);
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

        /// <summary>
        /// The versions of the tree of organisations and budgets (dbo.get_budget_tree_versions):
        /// LINK_HISTORY, DATE (the day the version begins) and END_DATE.
        /// </summary>
        public Task<DataTable> GetBudgetTreeVersionsListAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_budget_tree_versions", cancellationToken);
        }

        /// <summary>The dictionary of budgets (dbo.get_dict_budgets): the budget <paramref name="linkBudget"/> or all of them.</summary>
        public Task<DataTable> GetDictBudgetsAsync(DataSource dataSource, int? linkBudget = null, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_dict_budgets", ct, ("link_budget", linkBudget));
        }

        /// <summary>The dictionary of the types of organisations (dbo.get_dict_org_types): the type <paramref name="linkOrgType"/> or all of them.</summary>
        public Task<DataTable> GetDictOrgTypesAsync(DataSource dataSource, int? linkOrgType = null, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_dict_org_types", ct, ("link_org_type", linkOrgType));
        }

        /// <summary>The organisations not closed on <paramref name="date"/> (all of them: null).</summary>
        public Task<DataTable> GetDictOrganizationsAsync(DataSource dataSource, DateTime? date, CancellationToken ct)
        {
            return GetDictOrganizationsAsync(dataSource, null, date, ct);
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree, all of them, for its administration (dbo.get_budget_tree_for_admin).</summary>
        public Task<DataTable> GetBudgetTreeForAdminAsync(DataSource dataSource, int versionLink, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_budget_tree_for_admin", ct, ("link_history", versionLink));
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree the signed-in user has rights on (dbo.get_budget_tree_for_user).</summary>
        public Task<DataTable> GetBudgetTreeForUserAsync(DataSource dataSource, int versionLink, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_budget_tree_for_user", ct, ("link_history", versionLink));
        }

        /// <summary>
        /// The nodes of the current version of the tree with the rights the groups of the user
        /// <paramref name="userLink"/> give on them in the application's mode <paramref name="appMode"/>
        /// (dbo.get_group_right_tree).
        /// </summary>
        public Task<DataTable> GetGroupRightTreeAsync(DataSource dataSource, int? userLink, int appMode, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_group_right_tree", ct, ("user_link", userLink), ("app_mode", appMode));
        }

        /// <summary>
        /// The users with rights on the nodes <paramref name="treeLinks"/> of the version
        /// <paramref name="versionLink"/> on <paramref name="date"/>, in the mode
        /// <paramref name="mode"/>, seen from the user <paramref name="userLink"/> (dbo.get_users_list).
        /// </summary>
        public Task<DataTable> GetUsersListAsync(DataSource dataSource, Allabex.Core.DomainObjects.OutcomeIdentifiers.SettingMode mode, DateTime date,
            List<int> treeLinks, int versionLink, int userLink, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_users_list", ct, ("mode", (int)mode), ("date", date),
                ("tree_links", treeLinks == null ? null : string.Join(",", treeLinks)), ("version_link", versionLink), ("user_link", userLink));
        }

        private async Task<DataTable> GetProcedureTableAsync(DataSource dataSource, string procedure, CancellationToken cancellationToken, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(dataSource);
            var dbAccess = m_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            var parameters = arguments.Select(a => dbAccess.CreateParameter(a.Name, a.Value ?? DBNull.Value)).ToArray();
            var data = await dbAccess.ExecuteDataSetAsync(commandArguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, 0,
                cancellationToken, parameters).ConfigureAwait(false);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }
    }
}
