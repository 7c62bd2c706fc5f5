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
