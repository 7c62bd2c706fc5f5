using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.DbClient
{
    /// <summary>
    /// Helpers over <see cref="DbAccess"/> that read the database catalogue.
    /// </summary>
    public static class DbUtilities
    {
        /// <summary>
        /// Whether a table of that name exists: the table name may carry a schema ("schema.table");
        /// without one, PostgreSQL looks in the schemas of the search path and SQLite in the main
        /// database.
        /// </summary>
        public static async Task<bool> TableExistsAsync(DbAccess dbAccess, ConnectionSettings connectionSettings, DbConnection dbConnection, string tableName, CancellationToken cancellationToken = default)
        {
            var schemaSeparator = tableName.IndexOf('.');
            var schemaName = schemaSeparator > 0 ? tableName.Substring(0, schemaSeparator) : null;
            var name = schemaSeparator > 0 ? tableName.Substring(schemaSeparator + 1) : tableName;
            var nameParameter = dbAccess.CreateParameter("tableName", name);
            var namePlaceholder = dbAccess.GetParameterPlaceholder(nameParameter.ParameterName);
            string commandText;
            DbParameter[] parameters;
            switch (dbAccess.DataSourceType)
            {
                case DataSourceTypes.SQLite:
                    commandText = $"select count(*) from {(schemaName ?? "main")}.sqlite_master where type = 'table' and name = {namePlaceholder}";
                    parameters = new[] { nameParameter };
                    break;
                case DataSourceTypes.PostgreSql:
                    if (schemaName == null)
                    {
                        commandText = $"select count(*) from information_schema.tables where table_name = {namePlaceholder} and table_schema = any(current_schemas(false))";
                        parameters = new[] { nameParameter };
                    }
                    else
                    {
                        var schemaParameter = dbAccess.CreateParameter("schemaName", schemaName);
                        commandText = $"select count(*) from information_schema.tables where table_name = {namePlaceholder} and table_schema = {dbAccess.GetParameterPlaceholder(schemaParameter.ParameterName)}";
                        parameters = new[] { nameParameter, schemaParameter };
                    }
                    break;
                default:
                    var schemaParameterDefault = dbAccess.CreateParameter("schemaName", schemaName ?? "dbo");
                    commandText = $"select count(*) from information_schema.tables where table_name = {namePlaceholder} and table_schema = {dbAccess.GetParameterPlaceholder(schemaParameterDefault.ParameterName)}";
                    parameters = new[] { nameParameter, schemaParameterDefault };
                    break;
            }

            var count = await dbAccess.ExecuteScalarAsync(connectionSettings, dbConnection, null, CommandType.Text, commandText, cancellationToken, parameters).ConfigureAwait(false);
            return System.Convert.ToInt64(count) > 0;
        }

        /// <summary>
        /// Whether the table exists, on the connection of the session.
        /// </summary>
        public static Task<bool> TableExistsAsync(DbAccess dbAccess, IDbSessionContext sessionContext, DbConnection dbConnection, string tableName, CancellationToken cancellationToken = default)
        {
            return TableExistsAsync(dbAccess, sessionContext.ConnectionSettings, dbConnection, tableName, cancellationToken);
        }

        /// <summary>
        /// Splits "schema.table" into its schema and table; without a schema, schemaName is null.
        /// </summary>
        /// <summary>
        /// Name of a temporary table ("#name") on the kind of server: SQL Server keeps the "#", the
        /// others name their temporary tables plainly.
        /// </summary>
        public static string GetDbTempTableName(string tableName, DataSourceTypes dataSourceType)
        {
            return dataSourceType == DataSourceTypes.MSSQL ? tableName : tableName.TrimStart('#');
        }

        public static void ExtractSchemaName(string fullTableName, out string schemaName, out string tableName)
        {
            var separator = fullTableName?.LastIndexOf('.') ?? -1;
            schemaName = separator > 0 ? fullTableName.Substring(0, separator) : null;
            tableName = separator > 0 ? fullTableName.Substring(separator + 1) : fullTableName;
        }

        /// <summary>
        /// The text as an SQL string literal: quotes doubled; null gives "null".
        /// </summary>
        public static string ToDbAwareString(this string value)
        {
            return value == null ? "null" : "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// The moment as an SQL literal of the server kind, to the millisecond; withTimeZone marks
        /// it as a PostgreSQL timestamp with time zone.
        /// </summary>
        public static string ToDbAwareString(this DateTime value, DataSourceTypes dataSourceType, bool withTimeZone = false)
        {
            var text = value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            switch (dataSourceType)
            {
                case DataSourceTypes.PostgreSql:
                    return "'" + text + "'::" + (withTimeZone ? "timestamptz" : "timestamp");
                case DataSourceTypes.Oracle:
                    return "to_timestamp('" + text + "', 'YYYY-MM-DD HH24:MI:SS.FF3')";
                default:
                    return "'" + text + "'";
            }
        }

        /// <summary>
        /// The value as an SQL literal of the server kind (null and DBNull: null) and the kind of the value.
        /// </summary>
        public static string GetDbAwareValue(DataSourceTypes dataSourceType, object value, out DataTypes dataType)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            switch (value)
            {
                case null:
                case DBNull _:
                    dataType = DataTypes.Unknown;
                    return "null";
                case string text:
                    dataType = DataTypes.String;
                    return text.ToDbAwareString();
                case DateTime date:
                    dataType = DataTypes.DateTime;
                    return date.ToDbAwareString(dataSourceType);
                case bool flag:
                    dataType = DataTypes.Boolean;
                    return dataSourceType == DataSourceTypes.PostgreSql ? (flag ? "true" : "false") : (flag ? "1" : "0");
                case byte _:
                case short _:
                case int _:
                case long _:
                    dataType = DataTypes.Integer;
                    return Convert.ToString(value, culture);
                case decimal number:
                    dataType = DataTypes.Decimal;
                    return number.ToString(culture);
                case double _:
                case float _:
                    dataType = DataTypes.Float;
                    return Convert.ToDouble(value).ToString("R", culture);
                case Guid guid:
                    dataType = DataTypes.Guid;
                    return guid.ToString().ToDbAwareString();
                case byte[] bytes:
                    dataType = DataTypes.Binary;
                    var hex = BitConverter.ToString(bytes).Replace("-", "");
                    return dataSourceType == DataSourceTypes.PostgreSql ? "'\\x" + hex + "'::bytea" : "0x" + hex;
                default:
                    dataType = DataTypes.String;
                    return value.ToString().ToDbAwareString();
            }
        }
    }
}
