using System.Data;
using Allabex.Core.Data;
using Allabex.DbClient;
using Xunit;

namespace Allabex.ListCache.Tests;

/// <summary>
/// The list cache's jobs of sorting, totals and renewal: a new sort of the cached list, the totals of a column, and the
/// cleaning of all open sessions (what the cache cleaner runs on its schedule), the clearing of the cached
/// records' stamps, and a new version of the database (what the sign-in reports).
/// </summary>
public class ListCacheSortTotalsAndRenewalTests
{
    private static string[] Names(DataTable table) => table.Rows.Cast<DataRow>().Select(r => (string)r["name"]).ToArray();

    /// <summary>
    /// The list is loaded by number descending; a sort by number ascending (the list provider's Sort) turns
    /// the pages round.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Sort_orders_the_pages_of_the_cached_list(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();

        await service.SortAsync(new[] { Tuple.Create("num", true) });

        Assert.Equal(new[] { "doc 1", "doc 2" }, Names((await service.GetDataAsync(0, 2)).Data.Tables[0]));
    }

    /// <summary>
    /// The sums as the list provider's Summator asks them (it sets the sum prefix to empty first, process-wide).
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Totals_sum_a_column_over_the_whole_list(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();

        var prefix = SummaryBuilder.PREFIX_COL_SUM;
        SummaryBuilder.PREFIX_COL_SUM = "";
        try
        {
            var totals = await service.CalculateTotalsAsync(new Dictionary<string, bool>(), new[] { "num" });

            var row = totals.Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal((515m, 5L), (Convert.ToDecimal(row["num"]), Convert.ToInt64(row["__count"])));
        }
        finally
        {
            SummaryBuilder.PREFIX_COL_SUM = prefix;
        }
    }

    /// <summary>
    /// Totals on SQLite of a list with a link left out sum the other records (the links' condition named the
    /// alias of an inner query, and the totals failed).
    /// </summary>
    [Fact]
    public async Task Totals_on_sqlite_leave_out_the_links_left_out()
    {
        await using var backend = await CacheBackend.CreateAsync(false);
        var service = await backend.LoadAsync(exLinks: new[] { 5 });

        var prefix = SummaryBuilder.PREFIX_COL_SUM;
        SummaryBuilder.PREFIX_COL_SUM = "";
        try
        {
            var row = (await service.CalculateTotalsAsync(new Dictionary<string, bool>(), new[] { "num" })).Data.Tables[0].Rows.Cast<DataRow>().Single();

            Assert.Equal((410m, 4L), (Convert.ToDecimal(row["num"]), Convert.ToInt64(row["__count"])));
        }
        finally
        {
            SummaryBuilder.PREFIX_COL_SUM = prefix;
        }
    }

    /// <summary>
    /// Totals by a column on SQLite give each group's sum and the whole list's (the whole list's was read from the
    /// table of the sort order, which has no data columns, and the totals failed).
    /// </summary>
    [Fact]
    public async Task Totals_by_a_column_sum_each_group_on_sqlite()
    {
        await using var backend = await CacheBackend.CreateAsync(false);
        for (var i = 0; i < 5; i++)
            backend.Adapter.Rows.Rows[i]["name"] = i < 2 ? "a" : "b";
        var service = await backend.LoadAsync();

        var prefix = SummaryBuilder.PREFIX_COL_SUM;
        SummaryBuilder.PREFIX_COL_SUM = "";
        try
        {
            var totals = await service.CalculateTotalsAsync(new Dictionary<string, bool> { ["name"] = false }, new[] { "num" });

            Assert.Equal(new[] { "a 203", "b 312", " 515" }, totals.Data.Tables[0].Rows.Cast<DataRow>().Select(r => $"{r["name"]} {r["num"]}"));
        }
        finally
        {
            SummaryBuilder.PREFIX_COL_SUM = prefix;
        }
    }

    /// <summary>
    /// Cleaning every session begun before now ends the open session (its rows can no longer be read) and drops
    /// the database's cache; a new session fills the cache again.
    /// </summary>
    [Fact]
    public async Task CleanAll_ends_the_open_sessions_on_postgres()
    {
        await using var backend = await CacheBackend.CreateAsync(true);
        var service = await backend.LoadAsync();
        Assert.Equal(5, (await service.GetDataAsync(0, 10)).Data.Tables[0].Rows.Count);

        await service.CleanAllAsync(TimeSpan.Zero);

        await Assert.ThrowsAnyAsync<Exception>(() => service.GetDataAsync(0, 10));
        Assert.Equal(5, (await (await backend.LoadAsync()).GetDataAsync(0, 10)).Data.Tables[0].Rows.Count);
    }

    /// <summary>
    /// A record changed in the database without a new stamp is read from the shared cache; once the stamps of
    /// the object's cache are cleared, the next load takes the record from the database again.
    /// </summary>
    [Fact]
    public async Task ClearCacheStamps_makes_the_next_load_refresh_the_records()
    {
        await using var backend = await CacheBackend.CreateAsync(true);
        await backend.LoadAsync();
        backend.Adapter.Rows.Rows[0]["name"] = "changed";
        async Task<string> FirstName() => Names((await (await backend.LoadAsync()).GetDataByLinksAsync(new[] { "name" }, new[] { 1 }, false)).Data.Tables[0]).Single();
        Assert.Equal("doc 1", await FirstName());

        await backend.NewService().ClearCacheStampsAsync(100, "docs",
            new CommandArguments(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "appsrv", DataBase = "appdb", UserName = "tester" }));

        Assert.Equal("changed", await FirstName());
    }

    /// <summary>
    /// A new version of the database raises the versions of its caches, so the next load takes the records from
    /// the database again; the same version again changes nothing.
    /// </summary>
    [Fact]
    public async Task New_database_version_renews_the_caches_of_the_database()
    {
        await using var backend = await CacheBackend.CreateAsync(true);
        var service = await backend.LoadAsync();
        backend.Adapter.Rows.Rows[0]["name"] = "changed";
        async Task<string> FirstName() => Names((await (await backend.LoadAsync()).GetDataByLinksAsync(new[] { "name" }, new[] { 1 }, false)).Data.Tables[0]).Single();
        Assert.Equal("doc 1", await FirstName());
        var version = Guid.NewGuid().ToString("N");

        Assert.True(await service.TrySetVersionAsync("appsrv", "appdb", version, default));

        Assert.Equal("changed", await FirstName());
        Assert.False(await service.TrySetVersionAsync("appsrv", "appdb", version, default));
    }
}
