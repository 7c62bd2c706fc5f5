/*
 * Gives the SQLite session storage a second role as cache storage: it adds the ICacheStorage
 * interface and forwards every constructor argument unchanged to SqliteSessionStorage.
 */
using Allabex.DbClient.Caching;
using Allabex.DbClient;
using Allabex.WebNext.Core.Models.Cache;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Cache
{
    public class SqliteCacheStorage : SqliteSessionStorage, ICacheStorage, ISessionStorage
    {
        public SqliteCacheStorage(SqlCacheSettings sqlCacheSettings, SessionExpirationSettings expirationSettings, DbAccessProvider dbAccessProvider, ILoggerFactory loggerFactory)
            : base(sqlCacheSettings, expirationSettings, dbAccessProvider, loggerFactory) { }
    }
}
