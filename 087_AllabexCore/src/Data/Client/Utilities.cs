using System;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    /// <summary>
    /// Conversions of values as the database servers give them.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// A link (row key) as text, the same for every server: a GUID (or Oracle's RAW(16) bytes)
        /// in the "D" form, upper case; other values as their invariant text; null for null or DBNull.
        /// </summary>
        public static string ToGuidString(object value, DataSourceTypes dataSourceType)
        {
            if (value == null || value is DBNull)
                return null;
            var bytes = value as byte[];
            if (bytes != null && bytes.Length == 16)
                return new Guid(bytes).ToString("D").ToUpperInvariant();
            if (value is Guid)
                return ((Guid)value).ToString("D").ToUpperInvariant();
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a temporary table of the columns (given as "name type") on the connection and gives
        /// its name on the arguments' kind of server.
        /// </summary>
        public static string CreateTempTable(DbAccess dbAccess, string tableName, Allabex.Core.Data.CommandArguments arguments,
            System.Data.Common.DbConnection connection, string[] columns)
        {
            var name = DbUtilities.GetDbTempTableName(tableName, arguments.DataSourceType);
            var text = arguments.DataSourceType == DataSourceTypes.MSSQL
                ? $"create table {name} ({string.Join(", ", columns)})"
                : $"create temp table {name} ({string.Join(", ", columns)})";
            dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, connection, null, System.Data.CommandType.Text, text);
            return name;
        }

        /// <summary>
        /// Inserts the rows (SQL literals per column, null: NULL) into the table; the columns may be given
        /// as their definitions ("name type").
        /// </summary>
        public static void InsertValues(DbAccess dbAccess, string tableName, Allabex.Core.Data.CommandArguments arguments,
            System.Data.Common.DbConnection connection, string[] columns, System.Collections.Generic.List<string[]> values)
        {
            var names = string.Join(", ", System.Linq.Enumerable.Select(columns, column => column.Trim().Split(' ')[0]));
            foreach (var row in values)
            {
                var text = $"insert into {tableName} ({names}) values ({string.Join(", ", System.Linq.Enumerable.Select(row, value => value ?? "null"))})";
                dbAccess.ExecuteNonQuery(arguments.ConnectionSettings, connection, null, System.Data.CommandType.Text, text);
            }
        }
    }
}
