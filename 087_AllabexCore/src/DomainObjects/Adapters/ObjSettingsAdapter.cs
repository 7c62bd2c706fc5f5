using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Dictionary links chosen for an object setting (table dbo.sys_obj_settings_links), per
    /// object, property, dictionary and user; and, for the web client's user settings, the settings
    /// the objects have (dbo.sys_obj_props: code, name, kind of value, default value) with their
    /// values per user (dbo.sys_obj_settings through dbo.get_val/dbo.set_val; user -1: the value
    /// common to all users). The web methods take their values from the command arguments, in the
    /// order the web client's controller gives them.
    /// </summary>
    public class ObjSettingsAdapter : BaseAdapter
    {
        public ObjSettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Adds insLinks and removes delLinks; with both null, removes every link of the setting.
        /// Returns the links the setting has afterwards, comma separated.
        /// </summary>
        public async Task<string> SaveReferAsync(DbConnection connection, List<string> insLinks, List<string> delLinks, string objCode, string propCode,
            string dictCode, int userId, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var settings = DataSource.ConnectionSettings;

            if (insLinks == null && delLinks == null)
            {
                var key = Key(dbAccess);
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text, "delete from dbo.sys_obj_settings_links where " + key.Where,
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId)).ConfigureAwait(false);
            }

            foreach (var link in delLinks ?? new List<string>())
            {
                var key = Key(dbAccess);
                var pLink = dbAccess.CreateParameter("link", link);
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text,
                    $"delete from dbo.sys_obj_settings_links where {key.Where} and link = {dbAccess.GetParameterPlaceholder(pLink.ParameterName)}",
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId).Append(pLink).ToArray()).ConfigureAwait(false);
            }

            foreach (var link in insLinks ?? new List<string>())
            {
                var key = Key(dbAccess);
                var pLink = dbAccess.CreateParameter("link", link);
                var names = string.Join(", ", key.Names.Select(dbAccess.GetParameterPlaceholder));
                await dbAccess.ExecuteNonQueryAsync(settings, connection, CommandType.Text,
                    $"insert into dbo.sys_obj_settings_links (obj_code, prop_code, dict_code, user_id, link) values ({names}, {dbAccess.GetParameterPlaceholder(pLink.ParameterName)})",
                    cancellationToken, key.Parameters(objCode, propCode, dictCode, userId).Append(pLink).ToArray()).ConfigureAwait(false);
            }

            var readKey = Key(dbAccess);
            var links = await dbAccess.ExecuteDataTableAsync(settings, connection, CommandType.Text,
                "select link from dbo.sys_obj_settings_links where " + readKey.Where + " order by link", cancellationToken,
                readKey.Parameters(objCode, propCode, dictCode, userId)).ConfigureAwait(false);
            return string.Join(",", links.Rows.Cast<DataRow>().Select(row => row[0].ToString()));
        }

        /// <summary>
        /// The settings tree of the identifier's object (every object when it names none): a node
        /// per object, with its settings under it when the identifier asks for the whole tree.
        /// </summary>
        public async Task<TOutcome> LoadOutcomeAsync<TOutcome, TIdentifier>(CommandArguments arguments, TIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var settingsIdentifier = identifier as ObjSettingsIdentifier;
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", settingsIdentifier?.ObjCode ?? string.Empty);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"select obj_code, prop_code, name from dbo.sys_obj_props where {At(dbAccess, obj)} in ('', obj_code) order by obj_code, orders, prop_code",
                cancellationToken, obj).ConfigureAwait(false);
            var outcome = new NavigationTreeOutcome();
            foreach (var group in table.Rows.Cast<DataRow>().GroupBy(row => (string)row["obj_code"]))
            {
                var node = outcome.Tree.AddChild(new NavigationItem { Link = group.Key, Code = group.Key, Name = group.Key });
                if (settingsIdentifier == null || !settingsIdentifier.Full)
                    continue;
                foreach (var row in group)
                    node.AddChild(new NavigationItem { Link = group.Key + "." + row["prop_code"], SelfLink = group.Key, Code = (string)row["prop_code"], Name = row["name"] as string });
            }
            return (TOutcome)(object)outcome;
        }

        /// <summary>
        /// The users of the database by id: their login, and in the full mode their name and
        /// whether they are the general administrator.
        /// </summary>
        public async Task<SettingsItemsOutcome<int, Tuple<string, string, bool>>> GetUsersListAsync(CommandArguments arguments, UsersGroupsIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                "select id, login, full_name, is_general_admin from dbo.sys_users order by login", cancellationToken).ConfigureAwait(false);
            var full = identifier.Mode != UsersGroupsMode.IdWithName;
            var outcome = new SettingsItemsOutcome<int, Tuple<string, string, bool>>();
            foreach (DataRow row in table.Rows)
                outcome.Items.Add(new KeyValuePair<int, Tuple<string, string, bool>>(Convert.ToInt32(row["id"]),
                    Tuple.Create((string)row["login"], full ? row["full_name"] as string : null, full && (bool)row["is_general_admin"])));
            return outcome;
        }

        /// <summary>
        /// The settings of the object with the user's values (the user's own, else the common
        /// one, else the setting's default), by property code.
        /// </summary>
        public async Task<SettingsItemsOutcome<string, ObjProperty>> GetPropertiesAsync(CommandArguments arguments, string objCode, int userId, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", objCode);
            var usr = dbAccess.CreateParameter("usr", userId);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"select prop_code, name, data_type, coalesce(dbo.get_val(obj_code, prop_code, {At(dbAccess, usr)}), default_value) as value " +
                $"from dbo.sys_obj_props where obj_code = {At(dbAccess, obj)} order by orders, prop_code", cancellationToken, obj, usr).ConfigureAwait(false);
            var outcome = new SettingsItemsOutcome<string, ObjProperty>();
            foreach (DataRow row in table.Rows)
                outcome.Items.Add(new KeyValuePair<string, ObjProperty>((string)row["prop_code"], new ObjProperty
                {
                    Code = (string)row["prop_code"],
                    Name = row["name"] as string,
                    DataType = (string)row["data_type"],
                    Value = row["value"] as string
                }));
            return outcome;
        }

        /// <summary>
        /// The user's settings of the object as XML text (in Message), for the web client version.
        /// </summary>
        public async Task<QueryResult> ExportAsync(CommandArguments arguments, string objCode, string version, CancellationToken cancellationToken = default)
        {
            var properties = await GetPropertiesAsync(arguments, objCode, arguments.ConnectionSettings.UserId, cancellationToken).ConfigureAwait(false);
            var xml = new XElement("settings", new XAttribute("obj", objCode), new XAttribute("version", version ?? string.Empty),
                properties.Items.Select(item => new XElement("prop", new XAttribute("code", item.Key), new XAttribute("value", item.Value.Value ?? string.Empty))));
            return new QueryResult(0, xml.ToString());
        }

        /// <summary>
        /// Clears the user's value of the setting (objCode, propCode, dictCode, userId, dataType)
        /// and, for a setting of a dictionary, the links chosen for it.
        /// </summary>
        public async Task<SaveResult> ClearPropertyAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            string objCode = (string)arguments[0], propCode = (string)arguments[1], dictCode = (string)arguments[2];
            var userId = Convert.ToInt32(arguments[3]);
            await SetValueAsync(arguments, objCode, propCode, null, userId, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(dictCode))
                await OnDataSourceOf(arguments).SaveReferAsync(null, null, null, objCode, propCode, dictCode, userId, cancellationToken).ConfigureAwait(false);
            return new SaveResult();
        }

        /// <summary>
        /// Drops the user's own value of the setting (objCode, propCode, userId): the common one applies again.
        /// </summary>
        public async Task<SaveResult> ResetPropertyAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            await DeleteValuesAsync(arguments, (string)arguments[0], (string)arguments[1], Convert.ToInt32(arguments[2]), cancellationToken).ConfigureAwait(false);
            return new SaveResult();
        }

        /// <summary>
        /// Drops the own values of every user of the setting (objCode, propCode).
        /// </summary>
        public async Task<SaveResult> ResetPropertyAllAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            await DeleteValuesAsync(arguments, (string)arguments[0], (string)arguments[1], null, cancellationToken).ConfigureAwait(false);
            return new SaveResult();
        }

        /// <summary>
        /// Gives the users (objCode, propCode, userId, user ids) the value the user has for the setting.
        /// </summary>
        public async Task<SaveResult> SetPropertyUsersAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            string objCode = (string)arguments[0], propCode = (string)arguments[1];
            var properties = await GetPropertiesAsync(arguments, objCode, Convert.ToInt32(arguments[2]), cancellationToken).ConfigureAwait(false);
            var value = properties.Items.FirstOrDefault(item => item.Key == propCode).Value?.Value;
            foreach (var uid in (IEnumerable<int>)arguments[3] ?? Enumerable.Empty<int>())
                await SetValueAsync(arguments, objCode, propCode, value, uid, cancellationToken).ConfigureAwait(false);
            return new SaveResult();
        }

        /// <summary>
        /// Saves the links chosen for a setting of a dictionary (added links, removed links,
        /// objCode, propCode, dictCode, userId); the output message is the links it has afterwards.
        /// </summary>
        public async Task<SaveResult> SaveReferAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var links = await OnDataSourceOf(arguments).SaveReferAsync(null, (List<string>)arguments[0], (List<string>)arguments[1], (string)arguments[2], (string)arguments[3],
                (string)arguments[4], Convert.ToInt32(arguments[5]), cancellationToken).ConfigureAwait(false);
            return new SaveResult(false, links);
        }

        /// <summary>
        /// Saves the user's values of the settings of the object (objCode, userId, the settings).
        /// </summary>
        public async Task<SaveResult> SavePropertiesAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var objCode = (string)arguments[0];
            var userId = Convert.ToInt32(arguments[1]);
            foreach (var property in (IEnumerable<ObjProperty>)arguments[2])
                await SetValueAsync(arguments, objCode, property.Code, property.Value, userId, cancellationToken).ConfigureAwait(false);
            return new SaveResult();
        }

        /// <summary>
        /// Checks a value (objCode, propCode, value, userId) against the kind of value of the
        /// setting: code 3 with the reason when it is not one, 0 otherwise.
        /// </summary>
        public async Task<QueryResult> CheckSettingAsync(CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            string objCode = (string)arguments[0], propCode = (string)arguments[1], value = arguments[2] as string;
            var properties = await GetPropertiesAsync(arguments, objCode, Convert.ToInt32(arguments[3]), cancellationToken).ConfigureAwait(false);
            var dataType = properties.Items.FirstOrDefault(item => item.Key == propCode).Value?.DataType;
            var valid = string.IsNullOrEmpty(value) || dataType switch
            {
                "INT" => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
                "NUMERIC" => decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out _),
                "DATETIME" => DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
                "BIT" => value == "0" || value == "1" || bool.TryParse(value, out _),
                _ => true
            };
            return valid ? new QueryResult(0) : new QueryResult(0, $"Значение \"{value}\" не подходит для настройки {propCode} ({dataType})") { Code = 3 };
        }

        /// <summary>
        /// The own values the users gave the settings of the object (not the common ones), by user.
        /// </summary>
        public async Task<SettingsItemsOutcome<int, ObjProperty>> GetUserValuesAsync(CommandArguments arguments, string objCode, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", objCode);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"select s.prop_code, s.user_id, s.value from dbo.sys_obj_settings as s where s.obj_code = {At(dbAccess, obj)} and s.user_id <> -1 order by s.user_id, s.prop_code",
                cancellationToken, obj).ConfigureAwait(false);
            var outcome = new SettingsItemsOutcome<int, ObjProperty>();
            foreach (DataRow row in table.Rows)
                outcome.Items.Add(new KeyValuePair<int, ObjProperty>(Convert.ToInt32(row["user_id"]),
                    new ObjProperty { Code = (string)row["prop_code"], Value = row["value"] as string, UserId = Convert.ToInt32(row["user_id"]) }));
            return outcome;
        }

        private async Task SetValueAsync(CommandArguments arguments, string objCode, string propCode, string value, int userId, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", objCode);
            var prop = dbAccess.CreateParameter("prop", propCode);
            var val = dbAccess.CreateParameter("val", value);
            var usr = dbAccess.CreateParameter("usr", userId);
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"select dbo.set_val({At(dbAccess, obj)}, {At(dbAccess, prop)}, {At(dbAccess, val)}, {At(dbAccess, usr)})", cancellationToken, obj, prop, val, usr).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the own values of the user of the setting, of every user when userId is null.
        /// </summary>
        private async Task DeleteValuesAsync(CommandArguments arguments, string objCode, string propCode, int? userId, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            var obj = dbAccess.CreateParameter("obj", objCode);
            var prop = dbAccess.CreateParameter("prop", propCode);
            var usr = dbAccess.CreateParameter("usr", userId ?? -1);
            var user = userId == null ? "user_id <> -1" : "user_id = " + At(dbAccess, usr);
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text,
                $"delete from dbo.sys_obj_settings where obj_code = {At(dbAccess, obj)} and prop_code = {At(dbAccess, prop)} and {user}", cancellationToken, obj, prop, usr).ConfigureAwait(false);
        }

        /// <summary>
        /// The adapter on the data source of the arguments.
        /// </summary>
        private ObjSettingsAdapter OnDataSourceOf(CommandArguments arguments)
        {
            return new ObjSettingsAdapter(new AdapterContext(arguments.DataSource ?? new DataSource(arguments.ConnectionSettings), Context.DbAccessProvider));
        }

        private static string At(DbAccess dbAccess, DbParameter parameter)
        {
            return dbAccess.GetParameterPlaceholder(parameter.ParameterName);
        }

        private static SettingKey Key(DbAccess dbAccess)
        {
            return new SettingKey(dbAccess);
        }

        /// <summary>
        /// The four key columns with their parameters.
        /// </summary>
        private sealed class SettingKey
        {
            private readonly DbAccess m_dbAccess;

            public SettingKey(DbAccess dbAccess)
            {
                m_dbAccess = dbAccess;
                Names = new[] { "obj", "prop", "dict", "usr" }.Select(n => dbAccess.CreateParameter(n, null).ParameterName).ToArray();
            }

            public string[] Names { get; }

            public string Where =>
                $"obj_code = {m_dbAccess.GetParameterPlaceholder(Names[0])} and prop_code = {m_dbAccess.GetParameterPlaceholder(Names[1])} " +
                $"and dict_code = {m_dbAccess.GetParameterPlaceholder(Names[2])} and user_id = {m_dbAccess.GetParameterPlaceholder(Names[3])}";

            public DbParameter[] Parameters(string objCode, string propCode, string dictCode, int userId)
            {
                return new[]
                {
                    m_dbAccess.CreateParameter("obj", objCode), m_dbAccess.CreateParameter("prop", propCode),
                    m_dbAccess.CreateParameter("dict", dictCode), m_dbAccess.CreateParameter("usr", userId)
                };
            }
        }
    }
}
