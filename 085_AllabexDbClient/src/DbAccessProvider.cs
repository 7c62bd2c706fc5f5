using System;
using System.Collections.Concurrent;

namespace Allabex.DbClient
{
    /// <summary>
    /// Gives the database access for a kind of server; one access object per kind is kept and
    /// shared.
    /// </summary>
    public class DbAccessProvider
    {
        private readonly ConcurrentDictionary<DataSourceTypes, DbAccess> m_accesses = new ConcurrentDictionary<DataSourceTypes, DbAccess>();

        /// <summary>
        /// Access for the server kind; kinds without an access throw NotSupportedException.
        /// </summary>
        public DbAccess ResolveDbAccess(DataSourceTypes dataSourceType)
        {
            return m_accesses.GetOrAdd(dataSourceType, CreateDbAccess);
        }

        protected virtual DbAccess CreateDbAccess(DataSourceTypes dataSourceType)
        {
            switch (dataSourceType)
            {
                case DataSourceTypes.PostgreSql:
                // The IDM event pool database (069) runs on PostgreSQL here.
                case DataSourceTypes.IDM:
                    return new NpgsqlDbAccess();
                case DataSourceTypes.MsSql:
                    return new SqlServerDbAccess();
                case DataSourceTypes.SQLite:
                    return new SqliteDbAccess();
                default:
                    throw new NotSupportedException($"Источник данных {dataSourceType} не поддерживается.");
            }
        }
    }
}
