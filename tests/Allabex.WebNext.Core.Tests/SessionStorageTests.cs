/*
 * Checks which session and cache storage the session module picks for each combination of
 * SessionStorage, SQL cache and NoSQL cache settings, and how each storage keys its values. The
 * assembly-wide attribute below turns off parallel tests, because TestEnvironment sets
 * process-wide static settings and Host changes the working directory. Session expiration parsing
 * is tested straight from its setting string.
 */
using Allabex.CacheManagerProvider;
using Allabex.Core.Exceptions;
using Allabex.DbClient.Caching;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Cache;
using Allabex.WebNext.Core.ServicesLong;
using Allabex.WebNext.Core.Sessions;
using Autofac;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Job: the host picks the session storage from SystemSettings:SessionStorage and the SQL cache.
/// </summary>
public class SessionStorageTests
{
    [Fact]
    public async Task SqlSettingOnSqliteCacheKeepsSessionValuesInLocalFile()
    {
        using var env = new TestEnvironment();
        using var container = env.BuildContainer();

        var storage = container.Resolve<ISessionStorage>();
        Assert.IsType<SqliteSessionStorage>(storage);
        Assert.IsType<SqliteCacheStorage>(container.Resolve<ICacheStorage>());
        Assert.IsType<SqlSessionExpirationMonitor>(container.Resolve<IHostedService>());

        // The key is stored as "Task1" and read back as "task1", so the keys shown here are
        // case-insensitive. A value put for another client never collides with this one.
        await storage.PutAsync("client1", "Task1", new LongTaskInfo("Task1", "export") { Progress = "50%" });
        await storage.PutAsync("client2", "task1", "other client");

        var info = Assert.IsType<LongTaskInfo>(await storage.GetAsync("client1", "task1"));
        Assert.Equal("50%", info.Progress);
        Assert.Equal("other client", storage.Get<string>("client2", "TASK1"));
        Assert.True(await storage.RemoveAsync("client1", "task1"));
        Assert.False(await storage.ContainsKeyAsync("client1", "task1"));
        // The SQLite session store is a file in the cache folder under the application data path.
        Assert.True(File.Exists(Path.Combine(env.DataPath, "cache", "session_core.db3")));
    }

    [Fact]
    public async Task SqlSettingOnPostgresCacheKeepsOneValuePerKey()
    {
        await using var db = await ScratchPostgres.CreateAsync();
        using var env = new TestEnvironment(sqlCache: db.SqlCache);
        using var container = env.BuildContainer();

        var storage = container.Resolve<ISessionStorage>();
        Assert.IsType<PostgresSessionStorage>(storage);
        Assert.IsType<PostgresCacheStorage>(container.Resolve<ICacheStorage>());

        await storage.PutAsync("client1", "key", new LongTaskInfo("key", "first"));
        // Differing only in case, the second put replaces the first value, so one value is kept
        // per key.
        await storage.PutAsync("client1", "KEY", new LongTaskInfo("key", "second"));

        Assert.Equal("second", (await storage.GetAsync<LongTaskInfo>("client1", "key")).Description);
        Assert.True(await storage.ContainsKeyAsync("client1", "Key"));
        Assert.True(await storage.RemoveAsync("client1", "key"));
        Assert.Null(await storage.GetAsync<LongTaskInfo>("client1", "key"));
        // An empty key is rejected with ArgumentException rather than returning false.
        await Assert.ThrowsAsync<ArgumentException>(() => storage.RemoveAsync("client1", ""));
    }

    [Fact]
    public void MemoryNoSqlCacheKeepsSessionsInMemory()
    {
        // The session storage comes from the NoSQL memory cache, while the SQL cache keeps its
        // default.
        using var env = new TestEnvironment(sessionStorage: "nosql", noSqlCache: "memory");
        using var container = env.BuildContainer();

        Assert.IsType<MemoryUserSessionStorage>(container.Resolve<IUserSessionStorage>());
        Assert.IsType<MemorySessionStorage>(container.Resolve<ISessionStorage>());
        // The SQL cache is still SQLite, so its cache storage and expiry monitor are registered.
        Assert.IsType<SqliteCacheStorage>(container.Resolve<ICacheStorage>());
        Assert.IsType<SqlSessionExpirationMonitor>(container.Resolve<IHostedService>());
    }

    /// <summary>
    /// Each row must fail to build. "SQL" fails where "sql" with the same cache builds in the first
    /// test, so the setting is matched case-sensitively. "sql" fails with no SQL cache. A NoSQL
    /// cache that cannot be used fails with NoSqlCacheException.
    /// </summary>
    [Theory]
    [InlineData("SQL", TestEnvironment.SqliteCache, null, typeof(SoftException))]
    [InlineData("sql", null, null, typeof(SoftException))]
    [InlineData("nosql", TestEnvironment.SqliteCache, "mongo:127.0.0.1", typeof(NoSqlCacheException))]
    public void WrongStorageSettingStopsTheContainer(string sessionStorage, string sqlCache, string noSqlCache, Type expected)
    {
        using var env = new TestEnvironment(sessionStorage, sqlCache, noSqlCache);

        // Dispose runs only if the build unexpectedly succeeds.
        var ex = Record.Exception(() => env.BuildContainer().Dispose());

        Assert.NotNull(ex);
        // The error may come wrapped by Autofac, so the expected type may be the exception itself
        // or its inner one.
        Assert.Contains(expected, new[] { ex.GetType(), ex.InnerException?.GetType() });
    }

    [Theory]
    [InlineData("", ExpirationMode.Absolute, 60)]
    [InlineData("expirationmode = Sliding, ExpirationTimeout=300", ExpirationMode.Sliding, 300)]
    public void SessionExpirationIsReadFromSetting(string setting, ExpirationMode mode, int seconds)
    {
        // An empty setting gives the default of absolute expiry after 60 seconds. Key names ignore
        // case and spaces around the "=" are allowed, so "expirationmode = Sliding" is read.
        var settings = new SessionExpirationSettings(setting).ExpirationSettings;

        Assert.Equal(mode, settings.ExpirationMode);
        Assert.Equal(TimeSpan.FromSeconds(seconds), settings.ExpirationTimeout);
    }

    [Fact]
    public void SignedSessionTimeoutIsRejected()
    {
        // A negative timeout is not parsed as a number of seconds and throws FormatException.
        Assert.Throws<FormatException>(() => new SessionExpirationSettings("ExpirationTimeout=-5").ExpirationSettings);
    }
}
