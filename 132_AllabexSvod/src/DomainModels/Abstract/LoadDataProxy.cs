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
                    parameters.Add(dbAccess.CreateParameter(param.Key, param.Value.HasValue ? param.Value.Value : DBNull.Value));
            }
            if (identifier.StoredProcedureStringParams != null)
            {
                foreach (var param in identifier.StoredProcedureStringParams)
                    parameters.Add(dbAccess.CreateParameter(param.Key, (object)param.Value ?? DBNull.Value));
            }
            // 1: the procedure may give its result sets as cursors (PostgreSQL reads them in a transaction of the call)
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, identifier.StoredProcedure, 1,
                cancellationToken, parameters.ToArray()).ConfigureAwait(false);
            // the screens edit the rows they read, while a function's result comes with read-only columns
            foreach (DataTable table in data.Tables)
                foreach (DataColumn column in table.Columns)
                    column.ReadOnly = false;
            return data;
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
                cancellationToken, dbAccess.CreateParameter("onDate", onDate.HasValue ? onDate.Value : DBNull.Value)).ConfigureAwait(false);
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
                cancellationToken, dbAccess.CreateParameter("link_organization", linkOrganization.HasValue ? linkOrganization.Value : DBNull.Value),
                dbAccess.CreateParameter("date", date.HasValue ? date.Value : DBNull.Value)).ConfigureAwait(false);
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
                dbAccess.CreateParameter("onDate", onDate.HasValue ? onDate.Value : DBNull.Value)).ConfigureAwait(false);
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

        /// <summary>
        /// The dictionary of report forms (dbo.get_dict_forms: LINK_FORM, FORM_CODE, NAME, PERIOD_TYPE, BEGIN_DATE,
        /// LIQUIDATION): the form <paramref name="formLink"/> or all of them (null).
        /// </summary>
        public Task<DataTable> GetDictFormsAsync(DataSource dataSource, int? formLink = null, CancellationToken ct = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.get_dict_forms", ct, ("link_form", formLink));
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

        /// <summary>
        /// The full XML of the imported power of attorney (MCHD) <paramref name="link"/>, for the
        /// list of the imported powers to show.
        /// </summary>
        public Task<string> GetFullMchdXmlAsync(DataSource dataSource, int link, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("Where the imported powers of attorney (MCHD) and their XML are kept is shown in no part.");
        }

        /// <summary>The saved form <paramref name="savedFormLink"/> (dbo.get_saved_form_description; null: none).</summary>
        public async Task<DataRow> GetSavedFormDescriptionAsync(DataSource dataSource, int savedFormLink, CancellationToken cancellationToken = default)
        {
            var table = await GetProcedureTableAsync(dataSource, "dbo.get_saved_form_description", cancellationToken, ("link_saved_form", savedFormLink)).ConfigureAwait(false);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// The exchange format set for the signed file of the saved form <paramref name="savedFormLink"/> alone
        /// (dbo.get_saved_form_special_exchange_format_for_eds, 031 sql/saved_form_export_protocol.sql); null: none is set.
        /// </summary>
        public async Task<int?> GetSavedFormSpecialExchangeFormatForEdsAsync(DataSource dataSource, int savedFormLink, CancellationToken cancellationToken = default)
        {
            var table = await GetProcedureTableAsync(dataSource, "dbo.get_saved_form_special_exchange_format_for_eds", cancellationToken,
                ("link_saved_form", savedFormLink)).ConfigureAwait(false);
            return table.Rows.Count > 0 && !(table.Rows[0][0] is DBNull) ? Convert.ToInt32(table.Rows[0][0]) : null;
        }

        /// <summary>
        /// The exchange formats of the form <paramref name="formLink"/> (dbo.get_form_eod_formats, 031 sql/saved_form_batch_export.sql:
        /// LINK_FORM, TYPE_FORMAT, NAME, IS_DISABLE) as the first table of a data set.
        /// </summary>
        public async Task<DataSet> GetFormEodFormatsAsync(DataSource dataSource, int formLink, CancellationToken cancellationToken = default)
        {
            var data = new DataSet();
            data.Tables.Add((await GetProcedureTableAsync(dataSource, "dbo.get_form_eod_formats", cancellationToken, ("link_form", formLink)).ConfigureAwait(false)).Copy());
            return data;
        }

        /// <summary>
        /// What the job that mails the reports of forms in their exchange formats reads: <paramref name="mode"/> 0 its settings
        /// (the message, the recipients, the organisations and the headers of their columns), 1 the reports to send on <paramref name="onDate"/>.
        /// </summary>
        public Task<DataSet> GetDataForExportFormAsync(DataSource dataSource, int mode, DateTime? onDate, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("Where the mailing of the reports of forms in their exchange formats keeps its settings and which reports it sends is shown in no part.");
        }

        /// <summary>
        /// Records a run of the import of the production calendar (dbo.msc_calendar_import_save): <paramref name="status"/>
        /// 2 with the message read (<paramref name="data"/>), 3 with the error that stopped it.
        /// </summary>
        public Task MscCalendarAsync(DataSource dataSource, int status, string data, CancellationToken cancellationToken = default)
        {
            return GetProcedureTableAsync(dataSource, "dbo.msc_calendar_import_save", cancellationToken, ("status", status), ("data", data));
        }

        /// <summary>
        /// The reports of the task <paramref name="taskCode"/> to create on a run of the job that forms reports by task.
        /// Which reports of a task are due is shown in no part, so it refuses.
        /// </summary>
        public Task<DataSet> CheckReportsOnStartAsync(DataSource dataSource, string taskCode, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("Which reports of the task " + taskCode + " are due for creation is shown in no part.");
        }

        /// <summary>
        /// The reports of the accountant's calendar (the planner's tasks of the user with their state ISTATUS, 0: not submitted).
        /// </summary>
        public Task<DataTable> PlannigTasksAsync(DataSource dataSource, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException("Which reports the accountant's calendar lists and how their state is worked out is shown in no part.");
        }

        private async Task<DataTable> GetProcedureTableAsync(
DataSource dataSource, string procedure, CancellationToken cancellationToken, params (string Name, object Value)[] arguments)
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
