using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// Loads what the screens and tasks read from the data base, each loader on the data source of
    /// its <see cref="LoadDataContext2"/> (the background handler of the caller is passed along and
    /// may be null).
    /// </summary>
    public static class LoadDataModel2
    {
        /// <summary>The property of an option's settings object that holds its value.</summary>
        private const string VALUE_PROPERTY = "CHAR_VALUE";

        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        private static readonly LoadDataProxy s_proxy = new LoadDataProxy();

        /// <summary>
        /// The values of the options <paramref name="codes"/> as they stand for the connected user
        /// (his own value, else the common one; dbo.get_val): a table of CODE and VALUE, one row per code.
        /// </summary>
        public static DataTable GetCalculatedOptionsValues(IBackgroundHandler bgHandler, List<string> codes, LoadDataContext2 context)
        {
            var table = new DataTable("OPTIONS");
            table.Columns.Add("CODE", typeof(string));
            table.Columns.Add("VALUE", typeof(string));
            var settings = context.DataSource.ConnectionSettings;
            foreach (var code in codes)
                table.Rows.Add(code, GetOptionValue(context.DataSource, code, settings.UserLink));
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// The numeric value of the option <paramref name="code"/> for the user <paramref name="userLink"/>
        /// (null: the connected user); null when the option has no value.
        /// </summary>
        public static decimal? GetNumericOption(IBackgroundHandler bgHandler, string code, int? userLink, LoadDataContext2 context)
        {
            var value = GetOptionValue(context.DataSource, code, userLink ?? context.DataSource.ConnectionSettings.UserLink);
            if (string.IsNullOrEmpty(value))
                return null;
            return decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The last message a long operation started on the server (<paramref name="guid"/>, its call
        /// id) left about how far it is (dbo.get_str_progress_message); empty when it left none.
        /// </summary>
        public static string GetStrProgressMessage(IBackgroundHandler bgHandler, Guid guid, LoadDataContext2 context)
        {
            var arguments = new CommandArguments(context.DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var callId = dbAccess.CreateParameter("call_id", guid);
            var result = dbAccess.ExecuteScalar(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.get_str_progress_message(" + dbAccess.GetParameterPlaceholder(callId.ParameterName) + ")", callId);
            return result == null || result is DBNull ? string.Empty : result.ToString();
        }

        /// <summary>Clears the server's cache of the universal dictionaries (as <see cref="LoadDataModel.RaDictionCacheClear"/>).</summary>
        public static void RaDictionCacheClear(IBackgroundHandler bgHandler, int? dictionLink, bool full, LoadDataContext2 context)
        {
            LoadDataModel.RaDictionCacheClear(context.DataSource, dictionLink, full);
        }

        /// <summary>
        /// The print template <paramref name="templateName"/> as the report manager takes it.
        /// </summary>
        public static DataSet GetPrintTemplate(IBackgroundHandler bgHandler, string templateName, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("Where the print templates are kept and in what form is shown in no file.");
        }

        /// <summary>
        /// The data of the report of the reporting deadlines of the period (<paramref name="year"/>, <paramref name="periodType"/>,
        /// <paramref name="periodNumber"/>) for the kinds of organisations chosen, in <paramref name="mode"/>.
        /// </summary>
        public static DataSet GetDataReportDeadlines(IBackgroundHandler bgHandler, int year, int periodType, int periodNumber,
            bool isOgv, bool isVmo, bool isTgvf, bool isBudg, bool isBuh, string mode, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("The procedure that gives the data of the report of the reporting deadlines is named in no file.");
        }

        /// <summary>
        /// Name of the print template of the GIS ZhKKh action <paramref name="entityId"/>.
        /// </summary>
        public static string GetGisZppTemplateName(IBackgroundHandler bgHandler, string entityId, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("The procedure that gives a GIS ZhKKh action's print template is named in no file.");
        }

        /// <summary>
        /// Data printed for the GIS ZhKKh action <paramref name="entityId"/>.
        /// </summary>
        public static DataSet GetGisZppPrintData(IBackgroundHandler bgHandler, string entityId, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("The procedure that gives a GIS ZhKKh action's print data is named in no file.");
        }

        /// <summary>
        /// Print settings (Nastr) of the GIS ZhKKh action <paramref name="entityId"/>.
        /// </summary>
        public static DataSet GetGisZppPrintCnastr(IBackgroundHandler bgHandler, string entityId, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("The procedure that gives a GIS ZhKKh action's print settings is named in no file.");
        }

        /// <summary>
        /// The result sets of a query text: <paramref name="queryPg"/> on a PostgreSQL data source,
        /// <paramref name="query"/> on the others.
        /// </summary>
        public static DataSet ExecuteQuery(IBackgroundHandler bgHandler, string query, string queryPg, LoadDataContext2 context)
        {
            var arguments = new CommandArguments(context.DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var text = arguments.DataSourceType == Allabex.DbClient.DataSourceTypes.Postgre ? queryPg : query;
            return dbAccess.ExecuteDataSet(arguments.ConnectionSettings, null, CommandType.Text, text, 0);
        }

        /// <summary>
        /// The result sets of a query text as <see cref="ExecuteQuery(IBackgroundHandler, string, string, LoadDataContext2)"/>
        /// gives them, on the connection of the caller's session.
        /// </summary>
        public static DataSet ExecuteQuery(IBackgroundHandler bgHandler, DataSource dataSource, Allabex.DbClient.IDbSessionContext sessionContext,
            string query, string queryPg)
        {
            var settings = sessionContext.ConnectionSettings;
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var text = settings.DataSourceType == Allabex.DbClient.DataSourceTypes.Postgre ? queryPg : query;
            return dbAccess.ExecuteDataSet(settings, null, CommandType.Text, text, 0);
        }

        /// <summary>The first table of what <paramref name="identifier"/> reads (<see cref="GetDataSet"/>); an empty table when it gives none.</summary>
        public static DataTable GetDataTable(IBackgroundHandler bgHandler, Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier2 identifier,
            LoadDataContext2 context)
        {
            var data = GetDataSet(bgHandler, identifier, context);
            return data != null && data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The result sets of the stored procedure of <paramref name="identifier"/> called with its integer, string and
        /// Guid arguments (as <see cref="SaveDataModel2.SaveDataAsync"/> calls a procedure, without data to save).
        /// </summary>
        public static DataSet GetDataSet(IBackgroundHandler bgHandler, Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier2 identifier,
            LoadDataContext2 context)
        {
            var saveIdentifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.SaveDataIdentifier2
            {
                EntityID = identifier.EntityID,
                StoredProcedure = identifier.StoredProcedure,
                StoredProcedureIntParams = identifier.StoredProcedureIntParams,
                StoredProcedureStringParams = identifier.StoredProcedureStringParams,
                StoredProcedureGuidParams = identifier.StoredProcedureGuidParams
            };
            return SaveDataModel2.SaveDataAsync(context.DataSource, saveIdentifier).GetAwaiter().GetResult().OutputDataSet;
        }

        /// <summary>The versions of the tree of organisations and budgets (LINK_HISTORY, DATE, END_DATE).</summary>
        public static DataTable GetBudgetTreeVersionsList(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return s_proxy.GetBudgetTreeVersionsListAsync(contextProperties.DataSource).GetAwaiter().GetResult();
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree, all of them, for its administration.</summary>
        public static DataTable GetBudgetTreeForAdmin(IBackgroundHandler bgHandler, int versionLink, LoadDataContext2 contextProperties)
        {
            return s_proxy.GetBudgetTreeForAdminAsync(contextProperties.DataSource, versionLink).GetAwaiter().GetResult();
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree the connected user may see.</summary>
        public static DataTable GetBudgetTreeForUser(IBackgroundHandler bgHandler, int versionLink, LoadDataContext2 contextProperties)
        {
            return s_proxy.GetBudgetTreeForUserAsync(contextProperties.DataSource, versionLink).GetAwaiter().GetResult();
        }

        /// <summary>The files of the saved form <paramref name="savedFormLink"/>.</summary>
        public static DataTable GetSavedFormFileList(IBackgroundHandler bgHandler, int savedFormLink, LoadDataContext2 contextProperties)
        {
            throw new NotSupportedException("How the files of a saved form are kept is shown in no file.");
        }

        /// <summary>The dictionary of budgets: the budget <paramref name="linkBudget"/> or all of them (null).</summary>
        public static DataTable GetDictBudgets(IBackgroundHandler bgHandler, int? linkBudget = null, LoadDataContext2 contextProperties = null)
        {
            return s_proxy.GetDictBudgetsAsync(contextProperties.DataSource, linkBudget).GetAwaiter().GetResult();
        }

        /// <summary>The organisation <paramref name="linkOrganization"/> or all of them (null), those not closed on <paramref name="endDate"/> (any: null).</summary>
        public static DataTable GetDictOrganizations(IBackgroundHandler bgHandler, int? linkOrganization = null, DateTime? endDate = null, LoadDataContext2 contextProperties = null)
        {
            return s_proxy.GetDictOrganizationsAsync(contextProperties.DataSource, linkOrganization, endDate).GetAwaiter().GetResult();
        }

        /// <summary>The dictionary of the types of organisations: the type <paramref name="linkOrgType"/> or all of them (null).</summary>
        public static DataTable GetDictOrgTypes(IBackgroundHandler bgHandler, int? linkOrgType = null, LoadDataContext2 contextProperties = null)
        {
            return s_proxy.GetDictOrgTypesAsync(contextProperties.DataSource, linkOrgType).GetAwaiter().GetResult();
        }

        /// <summary>The attributes of the forms (dbo.get_attributes_dictionary).</summary>
        public static DataTable GetDictAttributes(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_attributes_dictionary");
        }

        /// <summary>
        /// The attributes the tasks of the form <paramref name="formLink"/> are given by
        /// (dbo.get_form_task_attributes: LINK_ATTRIBUTE_FORM, LINK_FORM, LINK_ATTRIBUTE).
        /// </summary>
        public static DataTable GetFormTaskAttributes(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_form_task_attributes", ("link_form", formLink));
        }

        /// <summary>
        /// The dictionary of report forms (dbo.get_dict_forms: LINK_FORM, FORM_CODE, NAME, PERIOD_TYPE, BEGIN_DATE,
        /// LIQUIDATION): the form <paramref name="formLink"/> or all of them (null).
        /// </summary>
        public static DataTable GetDictForms(IBackgroundHandler bgHandler, int? formLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_dict_forms", ("link_form", formLink));
        }

        /// <summary>The universal dictionaries (dbo.unidict_tree_get): LINK_DICTION, CODE, NAME.</summary>
        public static DataTable GetUniDictList(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.unidict_tree_get");
        }

        /// <summary>The description of the universal dictionary <paramref name="dictionLink"/> (dbo.unidict_item_get): one row of LINK_DICTION, CODE, NAME_SHORT.</summary>
        public static DataTable GetUniDictDescription(IBackgroundHandler bgHandler, int dictionLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.unidict_item_get", ("link_diction", dictionLink.ToString()));
        }

        /// <summary>The groups of the report forms (dbo.report_group_tree_get: LINK_GROUP, LINK_PARENT, CODE, NAME), parents first.</summary>
        public static DataTable GetDictFormGroups(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.report_group_tree_get");
        }

        /// <summary>The forms of the groups (dbo.get_dict_form_groups_links: LINK_GROUP, LINK_FORM).</summary>
        public static DataTable GetDictFormGroupsLinks(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_dict_form_groups_links");
        }

        /// <summary>
        /// The task <paramref name="taskLink"/> (dbo.get_task_description: one row of LINK_TASK, LINK_FORM, FORM_CODE,
        /// LINK_ORGANIZATION, LINK_BUDGET, YEAR, PERIOD_TYPE, PERIOD_NUMBER and LINK_SAVED_FORM, its active version; none: no row).
        /// </summary>
        public static DataTable GetTaskDescription(IBackgroundHandler bgHandler, int taskLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_task_description", ("link_task", taskLink));
        }

        /// <summary>The universal dictionaries of the register of expense obligations (dbo.get_rro_unidict_list: LINK_DICTION, CODE, NAME).</summary>
        public static DataTable GetRROUniDictList(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_rro_unidict_list");
        }

        /// <summary>
        /// Moves the reports of the organisations <paramref name="sourceOrganizations"/> to the organisation
        /// <paramref name="organizationLinkTo"/> of the budget <paramref name="budgetLinkTo"/> and deletes the
        /// moved organisations when <paramref name="deleteSources"/> (dbo.organizations_merge); the protocol
        /// as HTML: one line per organisation (its code, name and the number of reports moved).
        /// </summary>
        public static System.Text.StringBuilder GetOrganizationsMergeProtocol(IBackgroundHandler bgHandler, int budgetLinkTo, int organizationLinkTo,
            List<int> sourceOrganizations, bool deleteSources, LoadDataContext2 contextProperties)
        {
            var table = ReadTable(contextProperties.DataSource, "dbo.organizations_merge", ("link_budget_to", budgetLinkTo),
                ("link_organization_to", organizationLinkTo), ("links", string.Join(",", sourceOrganizations)), ("del", deleteSources ? 1 : 0));
            var protocol = new System.Text.StringBuilder("<table><tr><th>Код</th><th>Наименование</th><th>Перемещено отчетов</th></tr>");
            foreach (DataRow row in table.Rows)
                protocol.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", System.Net.WebUtility.HtmlEncode(Convert.ToString(row["code"])),
                    System.Net.WebUtility.HtmlEncode(Convert.ToString(row["name"])), row["moved"]);
            return protocol.Append("</table>");
        }

        /// <summary>The users not deleted (dbo.get_dict_users: LINK_USER, LOGIN, NAME, USER_TYPE).</summary>
        public static DataTable GetDictUsers(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_dict_users");
        }

        /// <summary>Ends the sessions the user <paramref name="login"/> has on the data base (dbo.kill_user).</summary>
        public static void KillUser(IBackgroundHandler bgHandler, string login, LoadDataContext2 contextProperties)
        {
            ReadTable(contextProperties.DataSource, "dbo.kill_user", ("login", login));
        }

        /// <summary>
        /// The value of the column <paramref name="column"/> of the record <paramref name="link"/> of the log of the
        /// monitor's mode <paramref name="mode"/> (dbo.sys_monitor_value_by_link: one row of VALUE; none: no row).
        /// </summary>
        public static DataTable SysMonitorValueByLink(IBackgroundHandler bgHandler, string mode, string column, string link, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.sys_monitor_value_by_link", ("mode", mode), ("column", column), ("link", link));
        }

        /// <summary>
        /// The exchange formats of the form <paramref name="formLink"/> (dbo.get_form_eod_formats, 031 sql/saved_form_batch_export.sql:
        /// LINK_FORM, TYPE_FORMAT, NAME, IS_DISABLE) as the first table of a data set.
        /// </summary>
        public static DataSet GetFormEodFormats(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            var data = new DataSet();
            data.Tables.Add(ReadTable(contextProperties.DataSource, "dbo.get_form_eod_formats", ("link_form", formLink)).Copy());
            return data;
        }

        /// <summary>
        /// The dictionaries of the BFT service the scheduled import takes, with the dates it takes them for (CODE,
        /// BEGIN_DATE2, END_DATE2). Where the list is kept and how its dates are set are shown in no part, so it refuses.
        /// </summary>
        public static DataTable GetDictBFTDictions(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("The list of the BFT dictionaries to import and their dates is shown in no part.");
        }

        /// <summary>
        /// The descriptions of the saved forms <paramref name="savedFormLinks"/> (dbo.get_saved_forms_description:
        /// LINK_SAVED_FORM, LINK_SAVED_FORM_STATUS, FORM_CODE, ATTRIBUTE_LABEL, PERIOD_DESCRIPTION, BUDGET_NAME,
        /// ORGANIZATION_CODE, ORGANIZATION_NAME_SHORT).
        /// </summary>
        public static DataTable GetSavedFormsDescription(IBackgroundHandler bgHandler, List<int> savedFormLinks, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_saved_forms_description", ("links", string.Join(",", savedFormLinks)));
        }

        /// <summary>The dictionary of the statuses of saved reports (dbo.get_dict_saved_form_statuses: LINK_SAVED_FORM_STATUS, CODE, NAME).</summary>
        public static DataTable GetDictSavedFormStatuses(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_dict_saved_form_statuses");
        }

        /// <summary>
        /// The versions of the tree of organisations and budgets of the remote database of the
        /// synchronisation profile <paramref name="syncProfileLink"/> (see <see cref="GetBudgetTreeVersionsList"/>).
        /// </summary>
        public static DataTable GetDBSyncProfileBudgetTreeHistory(IBackgroundHandler bgHandler, int syncProfileLink, LoadDataContext2 contextProperties)
        {
            return GetBudgetTreeVersionsList(bgHandler, new LoadDataContext2(GetDBSyncProfileDataSource(syncProfileLink, contextProperties), false));
        }

        /// <summary>
        /// The nodes of the version <paramref name="versionLink"/> of the tree of organisations and budgets of the
        /// remote database of the synchronisation profile <paramref name="syncProfileLink"/> (all of them, as for its administration).
        /// </summary>
        public static DataTable GetDBSyncProfileBudgetTree(IBackgroundHandler bgHandler, int syncProfileLink, int versionLink, LoadDataContext2 contextProperties)
        {
            return GetBudgetTreeForAdmin(bgHandler, versionLink, new LoadDataContext2(GetDBSyncProfileDataSource(syncProfileLink, contextProperties), false));
        }

        /// <summary>
        /// The universal dictionaries of the remote database of the synchronisation profile <paramref name="syncProfileLink"/>
        /// (see <see cref="GetUniDictList"/>).
        /// </summary>
        public static DataTable GetDBSyncProfileUnidicts(IBackgroundHandler bgHandler, int syncProfileLink, LoadDataContext2 contextProperties)
        {
            return GetUniDictList(bgHandler, new LoadDataContext2(GetDBSyncProfileDataSource(syncProfileLink, contextProperties), false));
        }

        /// <summary>
        /// The remote database of the synchronisation profile <paramref name="syncProfileLink"/>: the connection of the
        /// data source of <paramref name="contextProperties"/> with the server, database, login and password of the
        /// profile (dbo.get_db_sync_profile_connection, 031 sql/db_sync_profile_remote.sql).
        /// </summary>
        private static DataSource GetDBSyncProfileDataSource(int syncProfileLink, LoadDataContext2 contextProperties)
        {
            var profile = ReadTable(contextProperties.DataSource, "dbo.get_db_sync_profile_connection", ("sync_profile_link", syncProfileLink));
            if (profile.Rows.Count == 0)
                throw new InvalidOperationException("Профиль синхронизации " + syncProfileLink + " не найден");
            var row = profile.Rows[0];
            var connection = (Allabex.DbClient.ConnectionSettings)contextProperties.DataSource.ConnectionSettings.Clone();
            connection.Server = Convert.ToString(row["server"]);
            connection.DataBase = Convert.ToString(row["database_name"]);
            connection.UserName = Convert.ToString(row["login"]);
            connection.Password = Convert.ToString(row["password"]);
            return new DataSource(connection) { Name = contextProperties.DataSource.Name };
        }

        /// <summary>The reports of the Skif BP database <paramref name="dataBaseName"/> on <paramref name="serverName"/>.</summary>
        public static DataTable GetReportsListFromSkif(IBackgroundHandler bgHandler, string serverName, string dataBaseName, LoadDataContext2 contextProperties)
        {
            throw new NotSupportedException("The data base of SKIF (an outside system) is shown in no file.");
        }

        /// <summary>
        /// What is sent to the interagency exchange for the record <paramref name="link"/> of the entity <paramref name="entityId"/>
        /// (dbo.get_rpn_sur_send_params, 031 sql/rpn_sur.sql: MessageID, ChainMessageID, PreliminaryInformationID, PreliminaryResult,
        /// PreliminaryResultID, IncidentID, RPNSpecialistFullName, SanitaryCheckResult, SanitaryCheckResultDateTime).
        /// </summary>
        public static DataTable GetRPNSurSendParams(IBackgroundHandler bgHandler, int link, string entityId, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_rpn_sur_send_params", ("link", link), ("entity_id", entityId));
        }

        /// <summary>The attributes of the form <paramref name="formLink"/> (dbo.report_form_attributes_get: LINK_FORM, LINK_ATTRIBUTE).</summary>
        public static DataTable GetFormAttributes(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.report_form_attributes_get", ("link_form", formLink));
        }

        /// <summary>
        /// The code the BashFin service knows the organisation <paramref name="organizationLink"/> by in the node
        /// <paramref name="budgetHierarchyLink"/> of the budget tree (dbo.get_bash_fin_code, 031 sql/tasks_load.sql); null: none.
        /// </summary>
        public static string GetBashFinCode(IBackgroundHandler bgHandler, int organizationLink, int budgetHierarchyLink, LoadDataContext2 contextProperties)
        {
            var table = ReadTable(contextProperties.DataSource, "dbo.get_bash_fin_code", ("link_organization", organizationLink), ("link_budget_hierarchy", budgetHierarchyLink));
            return table.Rows.Count == 0 || table.Rows[0][0] is DBNull ? null : table.Rows[0][0].ToString();
        }

        /// <summary>The version of the dictionary cache the server holds now (dbo.get_actual_cache_version, 031 sql/tasks_load.sql); null: none.</summary>
        public static string GetActualCacheVersion(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            var table = ReadTable(contextProperties.DataSource, "dbo.get_actual_cache_version");
            return table.Rows.Count == 0 || table.Rows[0][0] is DBNull ? null : table.Rows[0][0].ToString();
        }

        /// <summary>
        /// The certificates assigned to the user <paramref name="userLink"/>: one table of their serial numbers
        /// (dbo.get_user_certificates, 031 sql/tasks_load.sql).
        /// </summary>
        public static DataSet GetInfoCert(IBackgroundHandler bgHandler, int userLink, LoadDataContext2 contextProperties)
        {
            var result = new DataSet();
            AddTable(result, ReadTable(contextProperties.DataSource, "dbo.get_user_certificates", ("link_user", userLink)), "CERTIFICATES");
            return result;
        }

        /// <summary>
        /// The user <paramref name="userLink"/> for the report on his signing: a table with the heading of the report
        /// (dbo.get_user_eds_info) and a table of the serial numbers of his certificates (dbo.get_user_certificates;
        /// both 031 sql/tasks_load.sql).
        /// </summary>
        public static DataSet GetUserInfoAndCert(IBackgroundHandler bgHandler, int userLink, LoadDataContext2 contextProperties)
        {
            var result = new DataSet();
            AddTable(result, ReadTable(contextProperties.DataSource, "dbo.get_user_eds_info", ("link_user", userLink)), "USER");
            AddTable(result, ReadTable(contextProperties.DataSource, "dbo.get_user_certificates", ("link_user", userLink)), "CERTIFICATES");
            return result;
        }

        /// <summary>The user <paramref name="userLink"/> (the first table of dbo.get_user: his row with LOGIN).</summary>
        public static DataTable GetUser(IBackgroundHandler bgHandler, int userLink, LoadDataContext2 contextProperties)
        {
            var data = s_proxy.GetDataSetAsync(contextProperties.DataSource, new Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier
            {
                EntityID = "SVOD_USER",
                StoredProcedure = "dbo.get_user",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "user_link", userLink } }
            }).GetAwaiter().GetResult();
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>
        /// The organisation <paramref name="organizationLink"/> with its history: its row of the dictionary of organisations
        /// and the table of its versions (dbo.get_organization_history_protocol, 031 sql/tasks_load.sql: NAME,
        /// ORGANIZATION_TYPE, PPP, DATE, DATE2, NPA).
        /// </summary>
        public static DataSet GetDictOrganziationsFull(IBackgroundHandler bgHandler, int organizationLink, LoadDataContext2 contextProperties)
        {
            var result = new DataSet();
            var organization = GetDictOrganizations(bgHandler, organizationLink, null, contextProperties);
            AddTable(result, organization, "ORGANIZATION");
            AddTable(result, ReadTable(contextProperties.DataSource, "dbo.get_organization_history_protocol", ("link_organization", organizationLink)), "HISTORY");
            return result;
        }

        /// <summary>
        /// The reorganisations the organisation <paramref name="organizationLink"/> took part in (dbo.get_organization_reorganization,
        /// 031 sql/tasks_load.sql: FORM, NAME1, NAME2, DATE, NPA).
        /// </summary>
        public static DataTable GetOrganizationReorganization(IBackgroundHandler bgHandler, int organizationLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_organization_reorganization", ("link_organization", organizationLink));
        }

        /// <summary>The server's verdict on the signature <paramref name="sign"/> of <paramref name="data"/> in the schema <paramref name="edsSchema"/>.</summary>
        public static DataTable GetCheckEds(IBackgroundHandler bgHandler, int edsSchema, string data, string sign, LoadDataContext2 contextProperties)
        {
            throw new NotSupportedException("How the server checks a signature (its crypto provider) is shown in no file.");
        }

        /// <summary>The text of the procedure <paramref name="procedure"/> (as <see cref="LoadDataModel.GetProcedureContent"/> reads it; null: none such).</summary>
        public static string GetProcedureContent(IBackgroundHandler bgHandler, string procedure, LoadDataContext2 contextProperties)
        {
            return LoadDataModel.GetProcedureContent(contextProperties.DataSource, procedure);
        }

        /// <summary>
        /// Takes (<paramref name="isLock"/>) or drops the connected user's lock of the object <paramref name="link"/> of the kind
        /// <paramref name="entityId"/> (dbo.set_object_lock).
        /// </summary>
        public static void SetObjectLock(IBackgroundHandler bgHandler, int link, bool isLock, string entityId, LoadDataContext2 contextProperties)
        {
            ReadTable(contextProperties.DataSource, "dbo.set_object_lock", ("link", link), ("is_lock", isLock), ("entity_id", entityId),
                ("user_link", contextProperties.DataSource.ConnectionSettings.UserLink));
        }

        /// <summary>Drops the lock of the object <paramref name="link"/> of the kind <paramref name="entityId"/> (dbo.release_object_lock).</summary>
        public static void ReleaseObjectLock(IBackgroundHandler bgHandler, int link, string entityId, LoadDataContext2 contextProperties)
        {
            ReadTable(contextProperties.DataSource, "dbo.release_object_lock", ("link", link), ("entity_id", entityId));
        }

        /// <summary>
        /// The names the files of the saved reports <paramref name="savedFormLinks"/> are exported (TXT) and printed (XLS) under in a
        /// batch export (dbo.get_saved_forms_batch_export_names, 031 sql/saved_form_batch_export.sql: LINK_SAVED_FORM, TXT, XLS).
        /// </summary>
        public static DataTable GetSavedFormsBatchExportNames(IBackgroundHandler bgHandler, List<int> savedFormLinks, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_saved_forms_batch_export_names", ("links", string.Join(",", savedFormLinks)));
        }

        /// <summary>
        /// The signed files of the saved reports <paramref name="savedFormLinks"/> (dbo.get_saved_forms_eds_info, 031
        /// sql/saved_form_batch_export.sql: one row per signature: link_saved_form, eds_type (1 text, 2 pdf, 3 both), file_name_pdf,
        /// file_name_txt, pdf_file_path, txt_file_path, pdf_file_sign_path, txt_file_sign_path, pdf_file_sign, txt_file_sign).
        /// </summary>
        public static DataTable GetSavedFormsEdsInfo(IBackgroundHandler bgHandler, List<int> savedFormLinks, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_saved_forms_eds_info", ("links", string.Join(",", savedFormLinks)));
        }

        /// <summary>
        /// The print templates of the form <paramref name="formLink"/> (dbo.get_form_print_templates, 031 sql/saved_form_batch_export.sql:
        /// link_form, link_print_form, name, template_name).
        /// </summary>
        public static DataTable GetFormPrintTemplates(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_form_print_templates", ("link_form", formLink));
        }

        /// <summary>
        /// The saved reports waiting for the export to a folder: the active versions that have no export protocol yet
        /// (dbo.get_saved_forms_for_export, 031 sql/saved_form_export_protocol.sql: LINK_SAVED_FORM).
        /// </summary>
        public static DataTable GetSavedFormsForExport(IBackgroundHandler bgHandler, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_saved_forms_for_export");
        }

        /// <summary>
        /// Keeps the protocol of the export of the saved report <paramref name="savedFormLink"/> (dbo.save_saved_form_export_protocol,
        /// 031 sql/saved_form_export_protocol.sql); the report no longer waits for the export.
        /// </summary>
        public static void SaveSavedFormExportProtocol(IBackgroundHandler bgHandler, int savedFormLink, string protocol, LoadDataContext2 contextProperties)
        {
            ReadTable(contextProperties.DataSource, "dbo.save_saved_form_export_protocol", ("link_saved_form", savedFormLink), ("protocol", protocol));
        }

        /// <summary>
        /// Calculates the saved report <paramref name="savedFormLink"/> for the exchange with the estimates service: the data set of
        /// the calculation, else the text of why it failed. The calculation of a report is shown in no part, so this refuses.
        /// </summary>
        public static Task<object> CalculateSavedForm3Async(DataSource dataSource, int savedFormLink)
        {
            throw new NotSupportedException("The calculation of a saved report for the exchange with the estimates service is shown in no part.");
        }

        /// <summary>Adds <paramref name="table"/> (taken out of the data set it was read in) to <paramref name="data"/> under <paramref name="name"/>.</summary>
        private static void AddTable(DataSet data, DataTable table, string name)
        {
            table.DataSet?.Tables.Remove(table);
            table.TableName = name;
            data.Tables.Add(table);
        }

        /// <summary>
        /// The rights the user has on the task of the saved report <paramref name="savedFormLink"/> (dbo.get_saved_form_task_rights,
        /// 031 sql/saved_form_batch_export.sql: link_saved_form, link_task, is_read, is_print, is_export; no row: none).
        /// </summary>
        public static DataTable GetSavedFormTaskRights(IBackgroundHandler bgHandler, int savedFormLink, LoadDataContext2 contextProperties)
        {
            return ReadTable(contextProperties.DataSource, "dbo.get_saved_form_task_rights", ("link_saved_form", savedFormLink));
        }

        /// <summary>
        /// The print options kept in the saved form <paramref name="savedFormLink"/> for its print form <paramref name="printFormLink"/>
        /// (null: none).
        /// </summary>
        public static DataTable GetSavedFormPrintOptions(IBackgroundHandler bgHandler, int savedFormLink, int printFormLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("Where and how the print options of a saved form are kept is shown in no part.");
        }

        /// <summary>
        /// The structure of the form <paramref name="formLink"/> as the settings of a load from Excel read it (its tables and
        /// columns; what <paramref name="option"/> changes is shown in no part).
        /// </summary>
        public static DataSet GetFormStructForExcelImport(IBackgroundHandler bgHandler, int formLink, bool option, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("The structure of a form as the settings of a load from Excel read it is shown in no part.");
        }

        /// <summary>The structure of the form <paramref name="formLink"/> as its designer reads it (tables, rows and columns).</summary>
        public static DataSet GetFormStructureForDesigner(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("The structure of a form as its designer reads it is shown in no part.");
        }

        /// <summary>The users (LINK_USER) the local administrator <paramref name="userLink"/> administers.</summary>
        public static DataTable GetChildUsersForLocalAdmin(IBackgroundHandler bgHandler, int userLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("Which users a local administrator administers is shown in no part.");
        }

        /// <summary>
        /// The users (LINK_USER) the user <paramref name="userLink"/> may give tasks of the planner to, by the tree of organisations and
        /// budgets of the version <paramref name="historyLink"/>.
        /// </summary>
        public static DataTable GetDictUsersForPlanner(IBackgroundHandler bgHandler, int userLink, int historyLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("Which users a user may give tasks of the planner to is shown in no part.");
        }

        /// <summary>The tables of the form <paramref name="formLink"/> and their columns.</summary>
        public static DataSet GetFormTablesAndColumns(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("How the tables and columns of a form are read is shown in no part.");
        }

        /// <summary>The script of the conversion settings of the form <paramref name="formLink"/>.</summary>
        public static System.Text.StringBuilder LoadFormConvertScript(IBackgroundHandler bgHandler, int formLink, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("The script of the conversion settings of a form is shown in no part.");
        }

        /// <summary>The export script of the selections <paramref name="selectionLinks"/>.</summary>
        public static string GetSelectionExportScript(IBackgroundHandler bgHandler, List<int> selectionLinks, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("The export script of selections is shown in no part.");
        }

        /// <summary>
        /// The forms (LINK_FORM) the user <paramref name="userLink"/> holds a right on (dbo.get_user_form_access, rows with IS_PERMIT),
        /// on the budget <paramref name="budgetLink"/> and the organisation <paramref name="organizationLink"/> (null: any),
        /// the form <paramref name="formLink"/> only (null: all of them).
        /// </summary>
        public static DataTable GetFormActualRights(IBackgroundHandler bgHandler, int userLink, int? budgetLink, int? organizationLink, int? formLink,
            LoadDataContext2 contextProperties)
        {
            var access = ReadTable(contextProperties.DataSource, "dbo.get_user_form_access",
                ("user_link", userLink), ("budget_link", budgetLink), ("organization_link", organizationLink));
            var rights = access.Clone();
            foreach (DataRow row in access.Rows)
            {
                if (row["IS_PERMIT"] is bool permit && permit && (formLink == null || Convert.ToInt32(row["LINK_FORM"]) == formLink.Value))
                    rights.ImportRow(row);
            }
            return rights;
        }

        /// <summary>
        /// The approval sheet of the organisation <paramref name="organizationLink"/> for the period (<paramref name="year"/>,
        /// <paramref name="periodType"/>, <paramref name="periodNumber"/>).
        /// </summary>
        public static Allabex.Svod.DomainObjects.RouteAgreementList GetOrganizationSignList(IBackgroundHandler bgHandler, int organizationLink, int year,
            int periodType, int periodNumber, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("What the approval sheet of an organisation holds and where it is read from is shown in no part.");
        }

        /// <summary>Removes the records of the system journal from <paramref name="startDate"/> to <paramref name="endDate"/>.</summary>
        public static void CleanSystemJournal(IBackgroundHandler bgHandler, DateTime startDate, DateTime endDate, LoadDataContext2 contextProperties)
        {
            throw new System.NotSupportedException("Where the records of the system journal are kept is shown in no part.");
        }

        private static DataTable ReadTable(DataSource dataSource, string procedure, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            var parameters = new System.Data.Common.DbParameter[arguments.Length];
            for (var i = 0; i < arguments.Length; i++)
                parameters[i] = dbAccess.CreateParameter(arguments[i].Name, arguments[i].Value ?? DBNull.Value);
            // a function may give its rows as a cursor (dbo.get_user_form_access): it is read in the call's transaction
            var data = dbAccess.ExecuteDataSet(commandArguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, 1, parameters);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        private static string GetOptionValue(DataSource dataSource, string code, int userLink)
        {
            var arguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", code);
            var cProp = dbAccess.CreateParameter("cProp", VALUE_PROPERTY);
            var nUser = dbAccess.CreateParameter("nUser", userLink);
            var result = dbAccess.ExecuteScalar(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.get_val(" + dbAccess.GetParameterPlaceholder(cObj.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) + ", " +
                dbAccess.GetParameterPlaceholder(nUser.ParameterName) + ")", cObj, cProp, nUser);
            return result == null || result is DBNull ? null : result.ToString();
        }

        /// <summary>The prefix (PREFIX) of the names of the export templates of the form <paramref name="formCode"/>.</summary>
        public static DataTable GetFormExportTemplatePrefix(IBackgroundHandler bgHandler, string formCode, LoadDataContext2 contextProperties)
        {
            throw new NotSupportedException("Where the prefixes of the export templates of the forms are kept is shown in no part.");
        }

        /// <summary>Makes in the data base the structures (the tables of the data) of the report tables <paramref name="tableLinks"/>.</summary>
        public static void GenerateReportTablesStructures(IBackgroundHandler bgHandler, List<int> tableLinks, LoadDataContext2 contextProperties)
        {
            throw new NotSupportedException("How the structures of the report tables are made in the data base is shown in no part.");
        }

        /// <summary>The versions of the hierarchies of the rows of the universal dictionary <paramref name="dictionLink"/> (LINK_HISTORY, DATE ...).</summary>
        public static DataTable GetUniDictRowsHierarchyList(IBackgroundHandler bgHandler, DataSource dataSource, Allabex.DbClient.IDbSessionContext sessionContext, int dictionLink)
        {
            throw new NotSupportedException("Where the versions of the hierarchies of the rows of a universal dictionary are kept is shown in no part.");
        }

        /// <summary>The hierarchy of the rows of the universal dictionary <paramref name="dictionLink"/> in its version <paramref name="historyLink"/> of <paramref name="date"/>.</summary>
        public static DataTable GetUniDictRowsHierarchy(IBackgroundHandler bgHandler, DataSource dataSource, Allabex.DbClient.IDbSessionContext sessionContext, int historyLink,
            int dictionLink, DateTime date)
        {
            throw new NotSupportedException("Where the hierarchies of the rows of a universal dictionary are kept is shown in no part.");
        }

        /// <summary>The structure of the code (its parts) of the universal dictionary <paramref name="dictionLink"/>.</summary>
        public static DataTable GetUniDictCodeStructure(IBackgroundHandler bgHandler, DataSource dataSource, Allabex.DbClient.IDbSessionContext sessionContext, int dictionLink)
        {
            throw new NotSupportedException("The structure of the code of a universal dictionary is shown in no part.");
        }

        /// <summary>The formulas the code and the name of a row of the universal dictionary <paramref name="dictionLink"/> are filled by.</summary>
        public static DataTable GetUniDictAutoValue(IBackgroundHandler bgHandler, DataSource dataSource, Allabex.DbClient.IDbSessionContext sessionContext, int dictionLink)
        {
            throw new NotSupportedException("The formulas that fill the code and the name of the rows of a universal dictionary are shown in no part.");
        }

        /// <summary>The saved form <paramref name="savedFormLink"/> (dbo.get_saved_form_description; null: none).</summary>
        public static DataRow GetSavedFormDescription(IBackgroundHandler bgHandler, int savedFormLink, LoadDataContext2 context)
        {
            return s_proxy.GetSavedFormDescriptionAsync(context.DataSource, savedFormLink).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The protocol (HTML) of the check of the intra-document control sums group <paramref name="groupLink"/> of the saved form
        /// <paramref name="savedFormLink"/>; empty when the group was not checked. Where these protocols are kept is shown in no part.
        /// </summary>
        public static string GetSavedFormMDKSGroupProtocol(IBackgroundHandler bgHandler, int savedFormLink, int groupLink, LoadDataContext2 context)
        {
            throw new NotSupportedException("Where the protocols of the checks of the control sums groups (MDKS) of saved forms are kept is shown in no part.");
        }
    }
}
