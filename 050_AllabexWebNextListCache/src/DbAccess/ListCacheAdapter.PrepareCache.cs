/*
 * Resolves the database, user and object ids for a list cache, registers the session and reports
 * whether the cache tables for the version already exist. The three ids are held in the memory
 * cache for 60 seconds and are looked up on the same open connection that the later statements
 * use. The schema is created under a global advisory lock and a session row is inserted. Table
 * checks then set IsExists, or throw when the session's links table is already there.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.ListCache.DbAccess;

public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
{
    public async Task<CacheInfo> PrepareCacheAsync(CommandArguments arguments, string server,
        string database, string userName, string code, string sessionId, bool checkCacheExists, CancellationToken cancellationToken)
    {
        // Trimming and lowercasing makes " Srv " and "srv" give the same cache key and the same
        // lookup value; a null argument throws here.
        server = server.Trim().ToLower();
        database = database.Trim().ToLower();
        userName = userName.Trim().ToLower();
        code = code.Trim().ToLower();
        var access = GetDbAccess(arguments);
        var cn = await access
            .GetOpenConnectionAsync(arguments, cancellationToken)
            .ConfigureAwait(false);
        try
        {
            // The factory runs only on a cache miss. A null id is stored as well, so the exception
            // below repeats for that key until the 60 second entry expires.
            var dbId = await m_memoryCache.GetOrCreateAsync(
                    CacheKeys.GetDbKey(server, database),
                    async entry =>
                    {
                        entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(60);
                        return await GetDbIdAsync(cn, server, database, cancellationToken);
                    }
                )
                .ConfigureAwait(false);
            if (!dbId.HasValue) throw new Exception("Не удалось определить идентификатор схемы данных кэша");
            var userId = await m_memoryCache.GetOrCreateAsync(
                    CacheKeys.GetUserKey(userName),
                    async entry =>
                    {
                        entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(60);
                        return await GetUserIdAsync(cn, userName, cancellationToken);
                    }
                )
                .ConfigureAwait(false);
            if (!userId.HasValue) throw new Exception("Не удалось определить идентификатор пользователя");
            var objectId = await m_memoryCache.GetOrCreateAsync(
                    CacheKeys.GetObjectKey(code),
                    async entry =>
                    {
                        entry.AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(60);
                        return await GetObjectIdAsync(cn, code, cancellationToken);
                    }
                ).ConfigureAwait(false);
            if (!objectId.HasValue) throw new Exception("Не удалось определить идентификатор объекта");
            // The version is not cached and may be null; it also picks the cache and links table
            // names that are checked below.
            var versionId = await GetVersionAsync(arguments, cn, dbId.Value, objectId.Value, cancellationToken)
                .ConfigureAwait(false);
            var cacheInfo = new CacheInfo(dbId.Value, userId.Value, objectId.Value, code, versionId);
            var cacheSchema = cacheInfo.DbSchema;
            // pg_advisory_xact_lock holds the key pair until the commit, so concurrent calls with
            // the same lock keys create the schema one at a time.
            var (g1, g2) = GetLock(LockMode.Global, cacheInfo, 0);
            await access.ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text,
                $@"
begin transaction;
select pg_advisory_xact_lock({g1}, {g2});
create schema if not exists {cacheSchema};
commit transaction;
", cancellationToken).ConfigureAwait(false);
            // A null version is written as the literal null, and begin_time takes the
            // application's local clock.
            var insertSql = $@"
insert into {CacheTables.SessionsTable} (db_id, object_id, version_id, user_id, session, begin_time)
    values ({dbId}, {objectId}, {(versionId.HasValue ? versionId.ToString() : "null")}, {userId}, {sessionId.ToDbAwareString()}, {DateTime.Now.ToDbAwareString(arguments.DataSourceType, true)});";
            await access.ExecuteNonQueryAsync(arguments, cn, null, CommandType.Text, insertSql,
                cancellationToken).ConfigureAwait(false);
            // IsExists is set only when checking was requested and both the cache table and the
            // links table of the version exist.
            if (checkCacheExists
                && await DbUtilities.TableExistsAsync(access, arguments, cn,
                    CacheTables.GetCacheTable(cacheSchema, versionId), cancellationToken).ConfigureAwait(false)
                && await DbUtilities.TableExistsAsync(access, arguments, cn,
                    CacheTables.GetLinksTable(cacheSchema, versionId), cancellationToken).ConfigureAwait(false))
                cacheInfo.IsExists = true;
            // This check runs after the session row was inserted, so a throw here leaves that row
            // in place.
            if (await DbUtilities.TableExistsAsync(access, arguments, cn,
                    CacheTables.GetLinksTable(cacheSchema, sessionId), cancellationToken).ConfigureAwait(false))
                throw new Exception("Таблица существует");
            return cacheInfo;
        }
        finally
        {
            if (cn is not null)
                await cn.DisposeAsync();
        }
    }
}
