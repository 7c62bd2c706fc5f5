using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainModels.Abstract
{
    /// <summary>
    /// The older loaders of what the screens and tasks read from the data base: the data source is
    /// given apart or in the <see cref="LoadDataContext"/>; they read through <see cref="LoadDataProxy"/>
    /// and <see cref="LoadDataModel2"/> (the same procedures) and always read anew.
    /// </summary>
    public static class LoadDataModel
    {
        private static readonly LoadDataProxy s_proxy = new LoadDataProxy();

        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>The versions of the tree of organisations and budgets (LINK_HISTORY, DATE, END_DATE).</summary>
        public static DataTable GetBudgetTreeVersionsList(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetBudgetTreeVersionsListAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The nodes of the version <paramref name="versionLink"/> of the tree, all of them, for its administration.</summary>
        public static DataTable GetBudgetTreeVersionAdmin(DataSource dataSource, int versionLink, LoadDataContext context = null)
        {
            return s_proxy.GetBudgetTreeForAdminAsync(dataSource, versionLink).GetAwaiter().GetResult();
        }

        /// <summary>The dictionary of budgets.</summary>
        public static DataTable GetBudgetsDictionary(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetDictBudgetsAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The organisations not closed on <paramref name="date"/> (all of them: null).</summary>
        public static DataTable GetOrganizationsDictionary(DataSource dataSource, DateTime? date, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrganizationsAsync(dataSource, null, date).GetAwaiter().GetResult();
        }

        /// <summary>The dictionary of the types of organisations.</summary>
        public static DataTable GetOrganizationsTypesDictionary(DataSource dataSource, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrgTypesAsync(dataSource).GetAwaiter().GetResult();
        }

        /// <summary>The organisation <paramref name="link"/> or all of them (null), those not closed on <paramref name="date"/>, from the data source of <paramref name="context"/>.</summary>
        public static DataTable GetDictOrganizations(IBackgroundHandler bgHandler, int? link = null, DateTime? date = null, LoadDataContext context = null)
        {
            return s_proxy.GetDictOrganizationsAsync(context.DataSource, link, date).GetAwaiter().GetResult();
        }

        /// <summary>The values of the options <paramref name="codes"/> for the connected user (CODE, VALUE), from the data source of <paramref name="context"/>.</summary>
        public static DataTable GetCalculatedOptionsValues(IBackgroundHandler bgHandler, List<string> codes, LoadDataContext context)
        {
            return LoadDataModel2.GetCalculatedOptionsValues(bgHandler, codes, new LoadDataContext2(context.DataSource, context.IsExists));
        }

        /// <summary>The numeric value of the option <paramref name="code"/> for the user <paramref name="userLink"/> (null: the connected user).</summary>
        public static decimal? GetNumericOption(DataSource dataSource, string code, int? userLink)
        {
            return LoadDataModel2.GetNumericOption(null, code, userLink, new LoadDataContext2(dataSource));
        }

        /// <summary>The last message the long operation <paramref name="guid"/> left about how far it is.</summary>
        public static string GetStrProgressMessage(DataSource dataSource, Guid guid, LoadDataContext context)
        {
            return LoadDataModel2.GetStrProgressMessage(null, guid, new LoadDataContext2(dataSource));
        }

        /// <summary>The organisations not closed on <paramref name="date"/>, with the time stamp the caller holds (the loaders keep no cache: the data is read anew and the stamp handed back).</summary>
        public static KeyValuePair<string, DataTable> GetOrganizationsDictionary(DataSource dataSource, string timeStamp, DateTime? date)
        {
            return new KeyValuePair<string, DataTable>(timeStamp, GetOrganizationsDictionary(dataSource, date));
        }

        /// <summary>The link of the connected user of the data source of <paramref name="context"/>.</summary>
        public static int GetUserLink(IBackgroundHandler bgHandler, LoadDataContext context)
        {
            return context.DataSource.ConnectionSettings.UserLink;
        }

        /// <summary>The organisation <paramref name="organizationLink"/> as it stands on <paramref name="date"/> (null: none).</summary>
        public static DataRow GetOrganizationDescription(DataSource dataSource, int? organizationLink, DateTime? date, LoadDataContext context = null)
        {
            var table = s_proxy.GetDictOrganizationsAsync(dataSource, organizationLink, date).GetAwaiter().GetResult();
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The budget <paramref name="budgetLink"/> (null: none).</summary>
        public static DataRow GetBudgetDescription(DataSource dataSource, int? budgetLink, LoadDataContext context = null)
        {
            var table = s_proxy.GetDictBudgetsAsync(dataSource, budgetLink).GetAwaiter().GetResult();
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The value of the option <paramref name="code"/> for the connected user (null: none).</summary>
        public static string GetStringOption(DataSource dataSource, string code, LoadDataContext context = null)
        {
            var table = LoadDataModel2.GetCalculatedOptionsValues(null, new List<string> { code }, new LoadDataContext2(dataSource));
            return table.Rows.Count > 0 && !(table.Rows[0]["VALUE"] is DBNull) ? (string)table.Rows[0]["VALUE"] : null;
        }

        /// <summary>The profile <paramref name="link"/> of the synchronisation of the databases (the first set of dbo.get_db_sync_profile).</summary>
        public static DataTable GetDBSyncProfileDescription(IBackgroundHandler bgHandler, int link, LoadDataContext context)
        {
            var data = ReadCursors(context.DataSource, "dbo.get_db_sync_profile", 5, ("sync_profile_link", link));
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>The universal dictionaries (dbo.get_unidict_list).</summary>
        public static DataTable GetUniDictList(DataSource dataSource, LoadDataContext context = null)
        {
            return ReadTable(dataSource, "dbo.get_unidict_list");
        }

        /// <summary>The schedule (task of the planner) <paramref name="link"/> (dbo.get_schedule_dictionary).</summary>
        public static DataTable GetScheduleDictionary(IBackgroundHandler bgHandler, int link, LoadDataContext context)
        {
            return ReadTable(context.DataSource, "dbo.get_schedule_dictionary", ("link_timing", link));
        }

        /// <summary>The route of agreement <paramref name="link"/> (dbo.get_route_agreement_description).</summary>
        public static DataTable GetRouteAgreementDescription(IBackgroundHandler bgHandler, int link, LoadDataContext context)
        {
            return ReadTable(context.DataSource, "dbo.get_route_agreement_description", ("link_route_agreement", link));
        }

        /// <summary>The saved form <paramref name="savedFormLink"/> (dbo.get_saved_form_description; null: none).</summary>
        public static DataRow GetSavedFormDescription(DataSource dataSource, int savedFormLink, LoadDataContext context)
        {
            var table = ReadTable(dataSource, "dbo.get_saved_form_description", ("link_saved_form", savedFormLink));
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The attributes of the forms (dbo.get_attributes_dictionary).</summary>
        public static DataTable GetAttributesDictionary(DataSource dataSource, LoadDataContext context)
        {
            return ReadTable(dataSource, "dbo.get_attributes_dictionary");
        }

        /// <summary>The tables of all the forms (dbo.get_forms_tables).</summary>
        public static DataTable GetFormsTables(DataSource dataSource, LoadDataContext context)
        {
            return ReadTable(dataSource, "dbo.get_forms_tables");
        }

        /// <summary>The text of the procedure <paramref name="procedure"/> (dbo.get_procedure_content; null: none such).</summary>
        public static string GetProcedureContent(DataSource dataSource, string procedure)
        {
            var result = ReadScalar(dataSource, "dbo.get_procedure_content", ("procedure", procedure));
            return result == null || result is DBNull ? null : result.ToString();
        }

        /// <summary>The sessions connected to the data base (dbo.get_system_users); read anew whatever <paramref name="isExists"/> says.</summary>
        public static DataTable GetSystemUsers(DataSource dataSource, bool isExists)
        {
            return ReadTable(dataSource, "dbo.get_system_users");
        }

        /// <summary>Ends the sessions of the login <paramref name="login"/> (dbo.kill_user).</summary>
        public static void KillUser(DataSource dataSource, string login)
        {
            ReadScalar(dataSource, "dbo.kill_user", ("login", login));
        }

        /// <summary>The loaders keep no cache of the templates, so there is nothing to clear.</summary>
        public static void ClearTemplateCache(DataSource dataSource)
        {
        }

        public static System.Text.StringBuilder GetSignList(DataSource dataSource, List<int> savedFormLinks)
        {
            throw new NotSupportedException("The procedure and layout of the agreement sheet of the saved forms are shown in no file.");
        }

        public static System.Text.StringBuilder GetOrganizationSignList(DataSource dataSource, int? organizationLink, int? year, int periodType, int periodNumber, LoadDataContext context)
        {
            throw new NotSupportedException("The procedure and layout of the agreement sheet of an organisation are shown in no file.");
        }

        public static DataTable GetFormStatusesTotalRights(DataSource dataSource, int userLink, int? formLink, int? budgetLink, int? organizationLink, object timeStamp, LoadDataContext context)
        {
            throw new NotSupportedException("The columns of the total rights on the statuses of the forms are shown in no file.");
        }

        public static DataRow GetFormFullRights(DataSource dataSource, int userLink, int formLink, object budgetLink, object organizationLink, object timeStamp, LoadDataContext context)
        {
            throw new NotSupportedException("The columns of the full rights on a form are shown in no file.");
        }

        public static DataTable GetHierarchyRightsForm(IBackgroundHandler bgHandler, DataSource dataSource, int? userLink, object formLink, object budgetLink, object organizationLink,
            bool isFormRights, LoadDataContext context)
        {
            throw new NotSupportedException("The columns of the rights on the hierarchy of a form are shown in no file.");
        }

        /// <summary>
        /// The columns the connected user blocked for himself in the saved form, as <c>ReportTableModel2.SaveColumnPermissions</c>
        /// writes them (dbo.saved_form_column_permission_get: LINK_COL, DENY_MODE).
        /// </summary>
        public static DataTable GetSavedFormMyDeniedColumns(DataSource dataSource, int savedFormLink, LoadDataContext context)
        {
            return ReadTable(dataSource, "dbo.saved_form_column_permission_get", ("link_saved_form", savedFormLink),
                ("link_user", dataSource.ConnectionSettings.UserLink));
        }

        public static DataTable GetSavedFormFileList(DataSource dataSource, int savedFormLink, LoadDataContext context)
        {
            throw new NotSupportedException("How the files of a saved form are kept is shown in no file.");
        }

        public static DataTable GetReportCellDetalizeRules(DataSource dataSource, int savedFormLink, LoadDataContext context)
        {
            throw new NotSupportedException("The rules of the detalization of the cells of a report are shown in no file.");
        }

        public static DataTable GetExportToEAISProtocols(DataSource dataSource, List<int> savedFormLinks, LoadDataContext context)
        {
            throw new NotSupportedException("The protocol of the export to EAIS (an outside system) is shown in no file.");
        }

        public static DataTable GetDataForExcelClient(DataSource dataSource, int savedFormLink, LoadDataContext context)
        {
            throw new NotSupportedException("The data the Excel client takes for a saved form is shown in no file.");
        }

        public static DataSet GetEBudgetOrganization(IBackgroundHandler bgHandler, int organizationLink, LoadDataContext context)
        {
            throw new NotSupportedException("The data of an organisation in the Electronic Budget (an outside system) is shown in no file.");
        }

        public static DataTable GetSvodArmDescription(IBackgroundHandler bgHandler, int link, LoadDataContext context)
        {
            throw new NotSupportedException("Where the settings of the head's workplace are kept is shown in no file.");
        }

        public static DataTable GetUserOptions(DataSource dataSource, int userLink)
        {
            throw new NotSupportedException("Where the options of a user are kept is shown in no file.");
        }

        public static int GetUserMessagesCount(DataSource dataSource)
        {
            throw new NotSupportedException("Where the unread reminders of a user are kept is shown in no file.");
        }

        public static void RaDictionCacheClear(DataSource dataSource, int? dictionLink, bool full)
        {
            throw new NotSupportedException("The server's cache of the universal dictionaries is shown in no file.");
        }

        public static object GetReportsByDictionRowLinks(DataSource dataSource, List<int> dictionRowLinks)
        {
            throw new NotSupportedException("How the reports that use rows of a universal dictionary are found is shown in no file.");
        }

        public static DataTable GetReportsListFromSkif(DataSource dataSource, string dataBaseName, LoadDataContext context)
        {
            throw new NotSupportedException("The data base of SKIF (an outside system) is shown in no file.");
        }

        public static DataSet GetFormConvertTemplate(DataSource dataSource, int formLink)
        {
            throw new NotSupportedException("The format of the templates of the conversion of a form is shown in no file.");
        }

        public static void GenerateReportTablesStructures(DataSource dataSource, List<int> tableLinks)
        {
            throw new NotSupportedException("How the structures of the tables of the reports are generated is shown in no file.");
        }

        private static DataTable ReadTable(DataSource dataSource, string procedure, params (string Name, object Value)[] arguments)
        {
            var data = ReadCursors(dataSource, procedure, 0, arguments);
            return data.Tables.Count > 0 ? data.Tables[0] : new DataTable();
        }

        /// <summary>The result sets of the procedure (returning <paramref name="cursors"/> cursors; 0: a table).</summary>
        private static DataSet ReadCursors(DataSource dataSource, string procedure, int cursors, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            return dbAccess.ExecuteDataSetAsync(commandArguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, cursors, default,
                arguments.Select(a => dbAccess.CreateParameter(a.Name, a.Value ?? DBNull.Value)).ToArray()).GetAwaiter().GetResult();
        }

        private static object ReadScalar(DataSource dataSource, string function, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            var parameters = arguments.Select(a => dbAccess.CreateParameter(a.Name, a.Value ?? DBNull.Value)).ToArray();
            return dbAccess.ExecuteScalar(commandArguments.ConnectionSettings, null, null, CommandType.Text,
                "select " + function + "(" + string.Join(", ", parameters.Select(p => dbAccess.GetParameterPlaceholder(p.ParameterName))) + ")", parameters);
        }
    }
}
