using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Settings;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Settings of objects by object and property code, per user, read and written through the
    /// database functions dbo.get_val, dbo.get_val_case and dbo.set_val. The user -1 means the
    /// value common to all users.
    /// </summary>
    public class SettingsAdapter : BaseAdapter
    {
        public SettingsAdapter(IAdapterContext context) : base(context)
        {
        }

        public async Task<string> GetValueAsync(DbConnection connection, string objCode, string propCode, int user, CancellationToken cancellationToken)
        {
            var result = await CallAsync(connection, "dbo.get_val", objCode, propCode, null, user, cancellationToken).ConfigureAwait(false);
            return result as string;
        }

        /// <summary>
        /// The setting's value for the user on the connection of the arguments (not the adapter's
        /// data source); null when it is not set.
        /// </summary>
        public async Task<string> GetValueAsync(CommandArguments arguments, string objCode, string propCode, int user = -1, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cProp = dbAccess.CreateParameter("cProp", propCode);
            var nUser = dbAccess.CreateParameter("nUser", user);
            var call = $"dbo.get_val({dbAccess.GetParameterPlaceholder(cObj.ParameterName)}, {dbAccess.GetParameterPlaceholder(cProp.ParameterName)}, {dbAccess.GetParameterPlaceholder(nUser.ParameterName)})";
            var result = await dbAccess.ExecuteScalarFunctionAsync(arguments.ConnectionSettings, null, null, call, cancellationToken, cObj, cProp, nUser).ConfigureAwait(false);
            return result is System.DBNull ? null : result as string;
        }

        /// <summary>
        /// The setting's value common to all users on the adapter's data source; null when it is not set.
        /// </summary>
        public Task<string> GetValueAsync(string objCode, string propCode, CancellationToken cancellationToken = default)
        {
            return GetValueAsync(new CommandArguments(DataSource), objCode, propCode, -1, cancellationToken);
        }

        /// <summary>
        /// The value as a case number; 0 when the setting is not set.
        /// </summary>
        public async Task<int> GetCaseValueAsync(DbConnection connection, string objCode, string propCode, int user, CancellationToken cancellationToken)
        {
            var result = await CallAsync(connection, "dbo.get_val_case", objCode, propCode, null, user, cancellationToken).ConfigureAwait(false);
            return result is int value ? value : 0;
        }

        public async Task SetValueAsync(DbConnection connection, string objCode, string propCode, string propValue, int user, CancellationToken cancellationToken)
        {
            await CallAsync(connection, "dbo.set_val", objCode, propCode, propValue, user, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the setting's value for the user on the connection of the arguments (not the
        /// adapter's data source).
        /// </summary>
        public async Task SetValueAsync(CommandArguments arguments, string objCode, string propCode, string propValue, int user = -1, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var parameters = new[]
            {
                dbAccess.CreateParameter("cObj", objCode),
                dbAccess.CreateParameter("cProp", propCode),
                dbAccess.CreateParameter("value", (object)propValue ?? System.DBNull.Value),
                dbAccess.CreateParameter("nUser", user)
            };
            var call = $"dbo.set_val({string.Join(", ", System.Linq.Enumerable.Select(parameters, p => dbAccess.GetParameterPlaceholder(p.ParameterName)))})";
            await dbAccess.ExecuteScalarFunctionAsync(arguments.ConnectionSettings, null, null, call, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// The links chosen for the setting by the user (table dbo.sys_obj_settings_links), in
        /// link order.
        /// </summary>
        public Task<ReferLinks> GetReferLinks2Async(string objCode, string propCode, int user, CancellationToken cancellationToken)
        {
            return GetReferLinks2Async(DataSource.ConnectionSettings, objCode, propCode, user, cancellationToken);
        }

        private async Task<ReferLinks> GetReferLinks2Async(Allabex.DbClient.ConnectionSettings settings, string objCode, string propCode, int user, CancellationToken cancellationToken)
        {
            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cProp = dbAccess.CreateParameter("cProp", propCode);
            var nUser = dbAccess.CreateParameter("nUser", user);
            var text = "select link from dbo.sys_obj_settings_links where obj_code = " + dbAccess.GetParameterPlaceholder(cObj.ParameterName) +
                       " and prop_code = " + dbAccess.GetParameterPlaceholder(cProp.ParameterName) +
                       " and user_id = " + dbAccess.GetParameterPlaceholder(nUser.ParameterName) + " order by link";
            var table = await dbAccess.ExecuteDataTableAsync(settings, null, System.Data.CommandType.Text, text, cancellationToken, cObj, cProp, nUser).ConfigureAwait(false);
            return new ReferLinks(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(table.Rows), row => row[0].ToString()));
        }

        /// <summary>
        /// The links chosen for the setting by the user, on the connection of the arguments.
        /// </summary>
        public async Task<ReferLinks> GetReferLinks2Async(CommandArguments arguments, string objCode, string propCode, int user = -1, CancellationToken cancellationToken = default)
        {
            return await GetReferLinks2Async(arguments.ConnectionSettings, objCode, propCode, user, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The signed-in user's access to the object of the code (the bits of its rights, sql: 087/sql/obj_access.sql: the
        /// user's dbo.obj_access of the dbo.access_objects row of the code; 0 when none): a general administrator has every
        /// right the object allows (its access_base) unless <paramref name="ignoreAdmin"/> is set.
        /// </summary>
        public async Task<QueryResult> GetAccessAsync(CommandArguments arguments, string objCode, bool ignoreAdmin, CancellationToken cancellationToken = default)
        {
            var settings = arguments.ConnectionSettings;
            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var nUser = dbAccess.CreateParameter("nUser", settings.UserId);
            var text = "select o.access_base, coalesce(a.access, 0) as access from dbo.access_objects o left join dbo.obj_access a on a.link = o.link and a.user_id = " +
                       dbAccess.GetParameterPlaceholder(nUser.ParameterName) + " where o.code = " + dbAccess.GetParameterPlaceholder(cObj.ParameterName);
            var table = await dbAccess.ExecuteDataTableAsync(settings, null, System.Data.CommandType.Text, text, cancellationToken, nUser, cObj).ConfigureAwait(false);
            if (table.Rows.Count == 0)
                return new QueryResult(0);
            var row = table.Rows[0];
            return new QueryResult(System.Convert.ToInt32(!ignoreAdmin && settings.UserIsGeneralAdmin ? row["access_base"] : row["access"]));
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Tuple<System.DateTime, ObjProperty>> s_values =
            new System.Collections.Concurrent.ConcurrentDictionary<string, System.Tuple<System.DateTime, ObjProperty>>();

        /// <summary>
        /// The setting of the object for the user (defaultValue; -1 when none is given, the value
        /// common to all users), read through dbo.get_val on the connection of the arguments. With
        /// an expiration period a value read before is reused until the period has passed.
        /// </summary>
        public async Task<ObjProperty> GetValue1Async(CommandArguments arguments, DbConnection connection, string objCode, string propCode,
            int? defaultValue = null, System.TimeSpan? expirationPeriod = null, CancellationToken cancellationToken = default)
        {
            var settings = arguments?.ConnectionSettings ?? DataSource.ConnectionSettings;
            var user = defaultValue ?? -1;
            var key = $"{settings.Server}|{settings.DataBase}|{objCode}|{propCode}|{user}";
            if (expirationPeriod.HasValue && s_values.TryGetValue(key, out var cached) && cached.Item1 > System.DateTime.UtcNow)
                return cached.Item2;

            var dbAccess = Context.DbAccessProvider.ResolveDbAccess(settings.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cProp = dbAccess.CreateParameter("cProp", propCode);
            var nUser = dbAccess.CreateParameter("nUser", user);
            var call = $"dbo.get_val({dbAccess.GetParameterPlaceholder(cObj.ParameterName)}, {dbAccess.GetParameterPlaceholder(cProp.ParameterName)}, {dbAccess.GetParameterPlaceholder(nUser.ParameterName)})";
            var result = await dbAccess.ExecuteScalarFunctionAsync(settings, connection, null, call, cancellationToken, cObj, cProp, nUser).ConfigureAwait(false);
            // An unset setting reads as empty text, as its callers take it (the users' tree splits it).
            var property = new ObjProperty { Value = System.Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture) };
            if (expirationPeriod.HasValue)
                s_values[key] = System.Tuple.Create(System.DateTime.UtcNow + expirationPeriod.Value, property);
            return property;
        }

        /// <summary>
        /// The setting on the adapter's own data source.
        /// </summary>
        public Task<ObjProperty> GetValue1Async(DbConnection connection, string objCode, string propCode, int? defaultValue = null,
            CancellationToken cancellationToken = default)
        {
            return GetValue1Async(null, connection, objCode, propCode, defaultValue, null, cancellationToken);
        }

        /// <summary>
        /// The older synchronous calls on the connection of the command arguments (dbo.get_val,
        /// dbo.get_val_case, dbo.set_val); with no connection given, one is opened for the call.
        /// </summary>
        public static string GetValue(CommandArguments arguments, DbConnection connection, string objCode, string propCode, int user)
        {
            var result = Call(arguments, connection, "dbo.get_val", objCode, propCode, null, user);
            return result as string;
        }

        public static int GetCaseValue(CommandArguments arguments, DbConnection connection, string objCode, string propCode, int user)
        {
            var result = Call(arguments, connection, "dbo.get_val_case", objCode, propCode, null, user);
            return result is int value ? value : 0;
        }

        public static void SetValue(CommandArguments arguments, DbConnection connection, string objCode, string propCode, string propValue, int user)
        {
            Call(arguments, connection, "dbo.set_val", objCode, propCode, propValue, user);
        }

        private static object Call(CommandArguments arguments, DbConnection connection, string function, string objCode, string propCode, string propValue, int user)
        {
            var dbAccess = new Allabex.DbClient.DbAccessProvider().ResolveDbAccess(arguments.ConnectionSettings.DataSourceType);
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cProp = dbAccess.CreateParameter("cProp", propCode);
            var nUser = dbAccess.CreateParameter("nUser", user);
            var parameters = propValue == null && function != "dbo.set_val"
                ? new[] { cObj, cProp, nUser }
                : new[] { cObj, cProp, dbAccess.CreateParameter("value", (object)propValue ?? System.DBNull.Value), nUser };
            var call = $"select {function}({string.Join(", ", System.Linq.Enumerable.Select(parameters, p => dbAccess.GetParameterPlaceholder(p.ParameterName)))})";
            var result = dbAccess.ExecuteScalar(arguments.ConnectionSettings, connection, null, System.Data.CommandType.Text, call, parameters);
            return result is System.DBNull ? null : result;
        }

        private async Task<object> CallAsync(DbConnection connection, string function, string objCode, string propCode, string propValue, int user,
            CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var cObj = dbAccess.CreateParameter("cObj", objCode);
            var cProp = dbAccess.CreateParameter("cProp", propCode);
            var nUser = dbAccess.CreateParameter("nUser", user);
            var parameters = propValue == null && function != "dbo.set_val"
                ? new[] { cObj, cProp, nUser }
                : new[] { cObj, cProp, dbAccess.CreateParameter("value", propValue), nUser };
            var call = $"{function}({string.Join(", ", System.Linq.Enumerable.Select(parameters, p => dbAccess.GetParameterPlaceholder(p.ParameterName)))})";
            var result = await dbAccess.ExecuteScalarFunctionAsync(DataSource.ConnectionSettings, connection, null, call, cancellationToken, parameters).ConfigureAwait(false);
            return result is System.DBNull ? null : result;
        }
    }
}
