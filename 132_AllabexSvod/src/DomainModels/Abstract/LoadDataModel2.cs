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

        /// <summary>
        /// The print template <paramref name="templateName"/> as the report manager takes it.
        /// </summary>
        public static DataSet GetPrintTemplate(IBackgroundHandler bgHandler, string templateName, LoadDataContext2 context)
        {
            throw new System.NotSupportedException("Where the print templates are kept and in what form is shown in no file.");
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

        private static DataTable ReadTable(DataSource dataSource, string procedure, params (string Name, object Value)[] arguments)
        {
            var commandArguments = new CommandArguments(dataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(commandArguments.DataSourceType);
            var parameters = new System.Data.Common.DbParameter[arguments.Length];
            for (var i = 0; i < arguments.Length; i++)
                parameters[i] = dbAccess.CreateParameter(arguments[i].Name, arguments[i].Value ?? DBNull.Value);
            var data = dbAccess.ExecuteDataSet(commandArguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, 0, parameters);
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
    }
}
