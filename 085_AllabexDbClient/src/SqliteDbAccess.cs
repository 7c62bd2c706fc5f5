/*
 * Connects to SQLite by turning settings into a connection string and back, and adds two scalar
 * functions to each new connection. Temporary table names carry a "temp." prefix, which the create
 * statement takes off again.
 */
using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Allabex.DbClient
{
    /// <summary>
    /// Access to a SQLite file database. The settings' DataBase is the path of the file; the file
    /// is created on first open. Temporary tables are "temp." tables of the connection.
    /// </summary>
    public class SqliteDbAccess : DbAccess
    {
        public SqliteDbAccess() : base(DataSourceTypes.SQLite)
        {
        }

        protected override DbProviderFactory Factory => SqliteFactory.Instance;

        /// <summary>
        /// Server and UserName are not used; DataBase goes into DataSource.
        /// </summary>
        public override string GetConnectionString(ConnectionSettings connectionSettings)
        {
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = connectionSettings.DataBase ?? string.Empty
            };
            if (!string.IsNullOrEmpty(connectionSettings.Password))
                builder.Password = connectionSettings.Password;
            // Zero or a negative CommandTimeout leaves the builder's default timeout in place.
            if (connectionSettings.CommandTimeout > 0)
                builder.DefaultTimeout = connectionSettings.CommandTimeout;
            return builder.ConnectionString;
        }

        public override ConnectionSettings BuildConnectionSettings(string connectionString)
        {
            var builder = new SqliteConnectionStringBuilder(connectionString);
            // Only DataBase, Password and CommandTimeout come back from the string; the other
            // settings keep their defaults.
            return new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.SQLite,
                DataBase = builder.DataSource,
                Password = builder.Password,
                CommandTimeout = builder.DefaultTimeout
            };
        }

        /// <summary>
        /// The connection with the functions the list cache's text filters call (050's SqlFilterStringBuilder), as
        /// 050/sql/listcache.sql makes them on PostgreSQL: toupper (SQLite's upper changes Latin letters only) and ismatch.
        /// </summary>
        protected override DbConnection CreateConnection(ConnectionSettings connectionSettings)
        {
            var connection = (SqliteConnection)base.CreateConnection(connectionSettings);
            // .NET's ToUpper uses the current culture and changes non-Latin letters too; a null
            // value gives null.
            connection.CreateFunction("toupper", (string value) => value?.ToUpper());
            // The pattern is a .NET regular expression matched case-insensitively, so
            // ismatch('^ab', 'ABC') is true; a null value gives false.
            connection.CreateFunction("ismatch", (string pattern, string value) => value != null && System.Text.RegularExpressions.Regex.IsMatch(value, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase));
            return connection;
        }

        /// <summary>
        /// "main" is SQLite's name for the connection's primary database.
        /// </summary>
        public override string GetMasterDatabase()
        {
            return "main";
        }

        protected override string GetTempTableName(string tableName)
        {
            // For example "#orders" becomes "orders" and then "temp.orders"; "temp.orders" is
            // returned unchanged.
            var name = tableName.TrimStart('#');
            return name.StartsWith("temp.", StringComparison.OrdinalIgnoreCase) ? name : "temp." + name;
        }

        protected override string GetCreateTempTableText(string tempName, string[] columns)
        {
            // The tempName must come from GetTempTableName, since the first five characters are
            // cut off: "temp.orders" gives "create temp table orders (...)".
            return $"create temp table {tempName.Substring("temp.".Length)} ({string.Join(", ", columns)});";
        }

        protected override string GetColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // bool is stored as an integer, and decimal as real (floating point).
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(bool))
                return "integer";
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                return "real";
            if (type == typeof(byte[]))
                return "blob";
            return "text";
        }
    }
}
