using System.Collections.Generic;
using Allabex.DbClient;

namespace Allabex.Core.Data.Client
{
    public static partial class DataProvider
    {
        /// <summary>
        /// The database servers the application can work with, each with the name shown to the user.
        /// </summary>
        public static readonly SortedList<DataSourceTypes, string> AvailableDataSourceTypes = new SortedList<DataSourceTypes, string>
        {
            { DataSourceTypes.SqlServer, "MSSQL" },
            { DataSourceTypes.Oracle, "Oracle" },
            { DataSourceTypes.Postgre, "PostgreSQL" }
        };

        /// <summary>
        /// The server's system database (to list and make databases in); null for a server without one.
        /// </summary>
        public static string GetMasterDatabase(DataSourceTypes dataSourceType)
        {
            switch (dataSourceType)
            {
                case DataSourceTypes.SqlServer:
                    return "master";
                case DataSourceTypes.Postgre:
                    return "postgres";
                case DataSourceTypes.SQLite:
                    return "main";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The server asks for a password (a local SQLite file does not).
        /// </summary>
        public static bool IsRequiredPassword(DataSourceTypes dataSourceType)
        {
            return dataSourceType != DataSourceTypes.SQLite && dataSourceType != DataSourceTypes.None;
        }
    }
}
