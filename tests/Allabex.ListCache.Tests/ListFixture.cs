using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.MQ.Core;
using Allabex.Webservice.Client.LongCommands;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.Services;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.ListCache.Tests;

/// <summary>
/// The list the tests cache, as a list adapter of the application loads it: documents with a close
/// code (link), a number, a name and a row stamp; in cache mode only links and stamps (and the unique close code asked for), with
/// IntLinks only those records.
/// </summary>
public sealed class DocsAdapter : DocumentListAdapter<DocumentListIdentifier, DocumentListOutcome>
{
    public DataTable Rows { get; } = new("docs");

    public DocsAdapter()
    {
        Rows.Columns.Add("link", typeof(int));
        Rows.Columns.Add("num", typeof(int));
        Rows.Columns.Add("name", typeof(string));
        Rows.Columns.Add("stamp", typeof(byte[]));
        for (var i = 1; i <= 5; i++)
            Rows.Rows.Add(i, 100 + i, "doc " + i, new byte[] { 0, (byte)i });
    }

    public override Task<DocumentListOutcome> LoadOutcomeAsync(DocumentListIdentifier identifier, CancellationToken cancellationToken = default)
    {
        var table = Rows.Copy();
        foreach (var row in table.Rows.Cast<DataRow>().Where(r => identifier.IntLinks?.Contains((int)r["link"]) == false).ToList())
            table.Rows.Remove(row);
        var keep = identifier.FilterData.Mode == DocumentListModes.CACHE ? new[] { "link", "stamp", identifier.FilterData.CloseCodeUnique } : new[] { "link", "num", "name" };
        foreach (var column in table.Columns.Cast<DataColumn>().Where(c => !keep.Contains(c.ColumnName)).ToList())
            table.Columns.Remove(column);
        return Task.FromResult(new DocumentListOutcome { Data = new DataSet { Tables = { table } } });
    }
}

/// <summary>
/// A list cache on SQLite (a session file under ./temp/db of a temporary working folder) or on
/// PostgreSQL (a database of its own on 127.0.0.1, made from sql/listcache.sql and dropped at the end).
/// </summary>
public sealed class CacheBackend : IAsyncDisposable
{
    private static readonly string s_pg = $"Host={Env("PGHOST", "127.0.0.1")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")}";
    private readonly string m_folder, m_cwd, m_database;
    private readonly ListCacheSettings m_settings;
    private readonly DbAccessProvider m_provider = new();
    private readonly MemoryCache m_memoryCache = new(new MemoryCacheOptions());
    public readonly DocsAdapter Adapter = new();

    private static string Env(string name, string value) => Environment.GetEnvironmentVariable(name) ?? value;

    public bool IsPostgres { get; }

    private CacheBackend(bool postgres)
    {
        IsPostgres = postgres;
        m_cwd = Directory.GetCurrentDirectory();
        m_folder = Directory.CreateTempSubdirectory("listcache").FullName;
        m_database = "listcache_" + Guid.NewGuid().ToString("N");
        m_settings = new ListCacheSettings(postgres
            ? $"DataSourceType=PostgreSQL;{s_pg};Database={m_database}"
            : $"DataSourceType=SQLite;Data Source={Path.Combine(m_folder, "cache.db3")}");
    }

    public static async Task<CacheBackend> CreateAsync(bool postgres)
    {
        var backend = new CacheBackend(postgres);
        Directory.SetCurrentDirectory(backend.m_folder);
        Directory.CreateDirectory(Path.Combine("temp", "db"));
        if (postgres)
        {
            await ExecuteAsync("postgres", $"create database {backend.m_database}");
            await backend.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "listcache.sql")));
        }
        return backend;
    }

    private static async Task ExecuteAsync(string database, string sql)
    {
        await using var connection = new NpgsqlConnection($"{s_pg};Database={database}");
        await connection.OpenAsync();
        await new NpgsqlCommand(sql, connection).ExecuteNonQueryAsync();
    }

    public Task ExecuteAsync(string sql) => ExecuteAsync(m_database, sql);

    /// <summary>
    /// A new cache session of the list, as the list provider makes one per request.
    /// </summary>
    public IListCacheService<DocsAdapter, DocumentListIdentifier, DocumentListOutcome> NewService()
    {
        var context = new AdapterContext(null, m_provider);
        var loader = new DocListLoaderModel<DocsAdapter, DocumentListIdentifier, DocumentListOutcome>(new AdapterProxy<DocsAdapter>(() => Adapter));
        return IsPostgres
            ? new ListCacheService<DocsAdapter, DocumentListIdentifier, DocumentListOutcome>(loader, new SettingsAdapter(context),
                new ListCacheAdapter(context, m_settings, m_memoryCache, m_provider, NullLoggerFactory.Instance), new DomainProxy(), new Broker(),
                _ => new DocumentListLoader2<DocsAdapter, DocumentListOutcome>(), NullLoggerFactory.Instance)
            : new ListCacheServiceSQLite<DocsAdapter, DocumentListIdentifier, DocumentListOutcome>(loader, new SettingsAdapter(context),
                new ListCacheSQLiteAdapter(context, m_settings, m_provider), new DomainProxy());
    }

    /// <summary>
    /// Loads the list (documents by number, descending) in a new session, its records matched by link or, when
    /// given, by a unique close code, the links exLinks left out; on PostgreSQL waits until the deferred save has put the records in the shared cache.
    /// </summary>
    public async Task<IListCacheService<DocsAdapter, DocumentListIdentifier, DocumentListOutcome>> LoadAsync(string closeCodeUnique = null, int[] exLinks = null)
    {
        var service = NewService();
        var identifier = new DocumentListIdentifier("docs")
        {
            FilterData = new DocumentListFilterData { CloseCode = "link", CloseCodeUnique = closeCodeUnique, Columns = new[] { "link", "num", "name" }, SortColumns = new[] { Tuple.Create("num", false) }, ExLinks = exLinks }
        };
        var arguments = new CommandArguments(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "appsrv", DataBase = "appdb", UserName = "tester" });
        var (_, _, save) = await service.LoadAsync(arguments, identifier, "client");
        if (save != null)
            await save;
        for (var i = 0; IsPostgres && i < 600 && await SavedCountAsync() < Adapter.Rows.Rows.Count; i++)
            await Task.Delay(50);
        return service;
    }

    private async Task<long> SavedCountAsync()
    {
        await using var connection = new NpgsqlConnection($"{s_pg};Database={m_database}");
        await connection.OpenAsync();
        var links = await new NpgsqlCommand("select max(schemaname || '.' || tablename) from pg_tables where tablename like 'g_links%'", connection).ExecuteScalarAsync();
        return links is string table ? Convert.ToInt64(await new NpgsqlCommand("select count(*) from " + table, connection).ExecuteScalarAsync()) : 0;
    }

    public async ValueTask DisposeAsync()
    {
        Directory.SetCurrentDirectory(m_cwd);
        Directory.Delete(m_folder, true);
        m_memoryCache.Dispose();
        if (IsPostgres)
        {
            NpgsqlConnection.ClearAllPools();
            await ExecuteAsync("postgres", $"drop database if exists {m_database} with (force)");
        }
    }
}
