using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Options
{
    /// <summary>
    /// The options of the application (the value of the settings object of each option code,
    /// CHAR_VALUE): the common ones (user -1) and those of the users read so far, as tables of
    /// LINK_USER, CODE and VALUE; saving writes the changed rows back (dbo.set_val). The static
    /// helpers read a value out of a table of options (CODE, VALUE) as the loaders give it.
    /// </summary>
    public class SvodOptionsModel : ISimpleModel
    {
        /// <summary>The property of an option's settings object that holds its value.</summary>
        private const string VALUE_PROPERTY = "CHAR_VALUE";

        /// <summary>The user the common values belong to.</summary>
        public const int COMMON_USER = -1;

        private static readonly Allabex.DbClient.DbAccessProvider s_dbAccessProvider = new Allabex.DbClient.DbAccessProvider();

        /// <summary>
        /// Codes of the options the tasks read by name.
        /// </summary>
        public static class Path
        {
            /// <summary>Fields of an organization taken from the EGRUL.</summary>
            public const string ORG_EGRUL_FIELDS = "ORG_EGRUL_FIELDS";

            /// <summary>Fields of an organization taken from the register of budget-funded institutions.</summary>
            public const string ORG_UBP_FIELDS = "ORG_UBP_FIELDS";

            /// <summary>Whether the sync with the register keeps the history of an organization (1).</summary>
            public const string ORG_UBP_HISTORY_ACTION = "ORG_UBP_HISTORY_ACTION";

            /// <summary>The folder the Excel files of the forms are imported from.</summary>
            public const string PATH_FOR_EXCEL_IMPORTED_FILES = "PATH_FOR_EXCEL_IMPORTED_FILES";
        }

        public SvodOptionsModel()
        {
            GlobalOptions = CreateOptionsTable("GLOBAL_OPTIONS");
            UserOptions = CreateOptionsTable("USER_OPTIONS");
        }

        public SvodOptionsModel(DataSource dataSource)
            : this()
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The common options.</summary>
        public DataTable GlobalOptions { get; private set; }

        /// <summary>The options of the users read so far (<see cref="ReadUserOptions"/>).</summary>
        public DataTable UserOptions { get; private set; }

        /// <summary>Reads the common options anew.</summary>
        public void ReadGlobalOptions(IBackgroundHandler bgHandler)
        {
            GlobalOptions.Clear();
            ReadOptions(GlobalOptions, COMMON_USER);
        }

        /// <summary>Adds the options the user <paramref name="linkUser"/> set himself to <see cref="UserOptions"/>.</summary>
        public void ReadUserOptions(IBackgroundHandler bgHandler, int linkUser)
        {
            ReadOptions(UserOptions, linkUser);
        }

        /// <summary>The system journal's modes (null until <see cref="ReadSystemJournalSettings(IBackgroundHandler)"/>).</summary>
        public DataTable SystemJournalSettings { get; private set; }

        /// <summary>The settings of the Meta objects read so far (<see cref="LoadMetaOptions"/>), by the object's code.</summary>
        public Dictionary<string, PropertiesStructure> MetaOptions { get; } = new Dictionary<string, PropertiesStructure>();

        /// <summary>
        /// The settings of the Meta object <paramref name="code"/> with the values of the user <paramref name="userId"/>
        /// (his own, else the common one, else the default; -1: the common ones), kept in <see cref="MetaOptions"/>.
        /// </summary>
        public PropertiesStructure LoadMetaOptions(IBackgroundHandler bgHandler, string code, int userId)
        {
            var adapter = new ObjSettingsAdapter(new AdapterContext(DataSource, s_dbAccessProvider));
            var values = adapter.GetPropertiesAsync(new CommandArguments(DataSource), code, userId).GetAwaiter().GetResult();
            var properties = new PropertiesStructure { ObjCode = code };
            foreach (var item in values.Items)
            {
                ObjProperty property = item.Value;
                property.ObjCode = code;
                property.UserId = userId;
                properties.Items[PropertiesStructure.GetKey(property)] = property;
            }
            MetaOptions[code] = properties;
            return properties;
        }

        /// <summary>Reads the mail settings (the common options MAIL_*, as the mailer reads them) anew.</summary>
        public void LoadMailSettings(IBackgroundHandler bgHandler)
        {
            ReadGlobalOptions(bgHandler);
        }

        /// <summary>Sends a test message with the mail settings saved; 0 when sent, else the error's code.</summary>
        public int MailTestConnection(IBackgroundHandler bgHandler, string email, string subject, string body)
        {
            try
            {
                new Mailer(new OptionsLoader()).SendMailAsync(DataSource, email, subject, body, null).GetAwaiter().GetResult();
                return 0;
            }
            catch (Exception e)
            {
                return e.HResult == 0 ? -1 : e.HResult;
            }
        }

        /// <summary>Reads the system journal's modes (dbo.system_journal_mode_get).</summary>
        public void ReadSystemJournalSettings(IBackgroundHandler bgHandler)
        {
            var table = new LoadDataProxy().GetDataTableAsync(DataSource, new LoadDataIdentifier { StoredProcedure = "dbo.system_journal_mode_get" }, default, true)
                .GetAwaiter().GetResult();
            table.TableName = "tabModes";
            SystemJournalSettings = table;
        }

        /// <summary>Reads the visual options of the screen.</summary>
        public void LoadVisualOptions(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Which options are the visual options of the options screen is shown in no part.");
        }

        /// <summary>Reads the options of the electronic signature of the reports.</summary>
        public void LoadReportEdsOptions(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Which options are those of the electronic signature of the reports is shown in no part.");
        }

        /// <summary>Reads the settings of the calculation services.</summary>
        public void LoadCalcServiceSettings(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("Where the settings of the calculation services are kept is shown in no part.");
        }

        /// <summary>Reads what the editor of the system journal shows.</summary>
        public void ReadSystemEditor(IBackgroundHandler bgHandler)
        {
            throw new NotSupportedException("What the options screen's editor of the system journal reads is shown in no part.");
        }

        /// <summary>
        /// Writes the changes of the common and users' options: a new or changed row sets its value,
        /// a deleted row removes the user's value.
        /// </summary>
        public ISaveResult Save(object saveParameters)
        {
            foreach (var table in new[] { GlobalOptions, UserOptions })
            {
                var changes = table.GetChanges();
                if (changes == null)
                    continue;
                foreach (DataRow row in changes.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                        SetValue(row["CODE", DataRowVersion.Original].ToString(), null, Convert.ToInt32(row["LINK_USER", DataRowVersion.Original]));
                    else
                        SetValue(row["CODE"].ToString(), row["VALUE"] == DBNull.Value ? null : row["VALUE"].ToString(), Convert.ToInt32(row["LINK_USER"]));
                }
                table.AcceptChanges();
            }
            return new SvodSaveResult();
        }

        private static DataTable CreateOptionsTable(string name)
        {
            var table = new DataTable(name);
            table.Columns.Add("LINK_USER", typeof(int));
            table.Columns.Add("CODE", typeof(string));
            table.Columns.Add("VALUE", typeof(string));
            return table;
        }

        private void ReadOptions(DataTable options, int linkUser)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var cProp = dbAccess.CreateParameter("cProp", VALUE_PROPERTY);
            var nUser = dbAccess.CreateParameter("nUser", linkUser);
            var table = dbAccess.ExecuteDataSet(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select user_id, obj_code, value from dbo.sys_obj_settings where prop_code = " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) +
                " and user_id = " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + " order by obj_code", 0, cProp, nUser).Tables[0];
            foreach (DataRow row in table.Rows)
                options.Rows.Add(Convert.ToInt32(row[0]), row[1].ToString(), row[2]);
            options.AcceptChanges();
        }

        private void SetValue(string code, string value, int linkUser)
        {
            var arguments = new CommandArguments(DataSource);
            var dbAccess = s_dbAccessProvider.ResolveDbAccess(arguments.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", code);
            var cProp = dbAccess.CreateParameter("cProp", VALUE_PROPERTY);
            var nUser = dbAccess.CreateParameter("nUser", linkUser);
            if (value == null)
            {
                dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, null, null, CommandType.Text,
                    "delete from dbo.sys_obj_settings where obj_code = " + dbAccess.GetParameterPlaceholder(cObj.ParameterName) + " and prop_code = " +
                    dbAccess.GetParameterPlaceholder(cProp.ParameterName) + " and user_id = " + dbAccess.GetParameterPlaceholder(nUser.ParameterName), cObj, cProp, nUser);
                return;
            }
            var cValue = dbAccess.CreateParameter("value", value);
            dbAccess.ExecuteScalar(arguments.ConnectionSettings, null, null, CommandType.Text,
                "select dbo.set_val(" + dbAccess.GetParameterPlaceholder(cObj.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) + ", " +
                dbAccess.GetParameterPlaceholder(cValue.ParameterName) + ", " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + ")", cObj, cProp, cValue, nUser);
        }

        #region Values out of a table of options

        /// <summary>The value of the option <paramref name="code"/> in <paramref name="options"/> (CODE, VALUE); null when it has none.</summary>
        public static string GetString(DataTable options, string code)
        {
            if (options == null || !options.Columns.Contains("CODE"))
                return null;
            var row = options.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && string.Equals(r["CODE"].ToString(), code, StringComparison.OrdinalIgnoreCase));
            return row == null || row["VALUE"] == DBNull.Value ? null : row["VALUE"].ToString();
        }

        /// <summary>The value of the option, or <paramref name="defaultValue"/> when it has none or an empty one.</summary>
        public static string GetStringValue(DataTable options, string code, string defaultValue)
        {
            var value = GetString(options, code);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>The value of the option (null when it has none).</summary>
        public static string GetStringValue(DataTable options, string code)
        {
            return GetStringValue(options, code, null);
        }

        /// <summary>The numeric value of the option, or <paramref name="defaultValue"/> when it has none.</summary>
        public static decimal GetNumericValue(DataTable options, string code, decimal defaultValue)
        {
            var value = GetString(options, code);
            return string.IsNullOrEmpty(value) ? defaultValue : decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The yes/no value of the option ("1"/"0" or true/false; a number other than 0 is yes), or
        /// <paramref name="defaultValue"/> when it has none.
        /// </summary>
        public static bool GetLogicalValue(DataTable options, string code, bool defaultValue)
        {
            var value = GetString(options, code);
            if (string.IsNullOrEmpty(value))
                return defaultValue;
            bool logical;
            if (bool.TryParse(value, out logical))
                return logical;
            return decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>The value of the option converted to <typeparamref name="T"/> (the default of <typeparamref name="T"/> when it has none).</summary>
        public static T GetValue<T>(DataTable options, string code)
        {
            var value = GetString(options, code);
            if (string.IsNullOrEmpty(value))
                return default(T);
            if (typeof(T) == typeof(bool))
                return (T)(object)GetLogicalValue(options, code, false);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
