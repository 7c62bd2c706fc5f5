using System;
using System.Data.Common;
#if NETFRAMEWORK
// the .NET Framework's own client (Mono has it; Microsoft.Data.SqlClient's net48 build calls Windows-only functions)
using System.Data.SqlClient;
#else
using Microsoft.Data.SqlClient;
#endif

namespace Allabex.DbClient
{
    /// <summary>
    /// Access to Microsoft SQL Server. Stored procedures run as such, temporary tables are "#"
    /// tables.
    /// </summary>
    public class SqlServerDbAccess : DbAccess
    {
        public SqlServerDbAccess() : base(DataSourceTypes.MsSql)
        {
        }

        protected override DbProviderFactory Factory => SqlClientFactory.Instance;

        public override string GetConnectionString(ConnectionSettings connectionSettings)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = connectionSettings.Server ?? string.Empty,
                InitialCatalog = connectionSettings.DataBase ?? string.Empty,
                IntegratedSecurity = connectionSettings.IsNtlm,
                TrustServerCertificate = true
            };
            if (!connectionSettings.IsNtlm)
            {
                builder.UserID = connectionSettings.UserName ?? string.Empty;
                builder.Password = connectionSettings.Password ?? string.Empty;
            }
            if (connectionSettings.ConnectionTimeout > 0)
                builder.ConnectTimeout = connectionSettings.ConnectionTimeout;
#if !NETFRAMEWORK
            builder.CommandTimeout = connectionSettings.CommandTimeout;
#endif
            if (!string.IsNullOrEmpty(connectionSettings.AppName))
                builder.ApplicationName = connectionSettings.AppName;
            return builder.ConnectionString;
        }

        public override ConnectionSettings BuildConnectionSettings(string connectionString)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            return new ConnectionSettings
            {
                DataSourceType = DataSourceTypes.MsSql,
                Server = builder.DataSource,
                DataBase = builder.InitialCatalog,
                UserName = builder.UserID,
                Password = builder.Password,
                IsNtlm = builder.IntegratedSecurity,
                ConnectionTimeout = builder.ConnectTimeout,
#if !NETFRAMEWORK
                CommandTimeout = builder.CommandTimeout,
#endif
                AppName = builder.ApplicationName
            };
        }

        public override string GetMasterDatabase()
        {
            return "master";
        }

        protected override string GetTempTableName(string tableName)
        {
            return tableName.StartsWith("#") ? tableName : "#" + tableName;
        }

        protected override string GetDropTempTableText(string tempName)
        {
            return $"if object_id('tempdb..{tempName}') is not null drop table {tempName};";
        }

        protected override string GetColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(int)) return "int";
            if (type == typeof(long)) return "bigint";
            if (type == typeof(short)) return "smallint";
            if (type == typeof(byte)) return "tinyint";
            if (type == typeof(bool)) return "bit";
            if (type == typeof(decimal)) return "decimal(38, 10)";
            if (type == typeof(double)) return "float";
            if (type == typeof(float)) return "real";
            if (type == typeof(DateTime)) return "datetime2";
            if (type == typeof(Guid)) return "uniqueidentifier";
            if (type == typeof(byte[])) return "varbinary(max)";
            return "nvarchar(max)";
        }

        protected override void SubscribeInfoMessages(DbConnection connection, InfoMessagesListener listener)
        {
            ((SqlConnection)connection).InfoMessage += (sender, e) => listener.InfoMessages.Add(e.Message);
        }
    }
}
