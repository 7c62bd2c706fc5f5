/*
 * Gives the PostgreSQL session storage a second role as cache storage: it adds the ICacheStorage
 * interface and forwards every constructor argument unchanged to PostgresSessionStorage.
 */
using Allabex.DbClient.Caching;
using Allabex.DbClient;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Cache
{
    public class PostgresCacheStorage : PostgresSessionStorage, ICacheStorage, ISessionStorage
    {
        public PostgresCacheStorage(SqlCacheSettings sqlCacheSettings, SessionExpirationSettings expirationSettings, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
            : base(sqlCacheSettings, expirationSettings, dbAccessProvider, loggerFactory) { }
    }
}
