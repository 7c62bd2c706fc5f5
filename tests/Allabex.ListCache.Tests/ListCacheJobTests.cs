using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.WebNext.ListCache.SqlFilter;
using Xunit;

namespace Allabex.ListCache.Tests;

/// <summary>
/// The jobs of the list cache through its services, on SQLite and on PostgreSQL.
/// </summary>
public class ListCacheJobTests
{
    private static string[] Names(DataTable table) => table.Rows.Cast<DataRow>().Select(r => (string)r["name"]).ToArray();

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Fill_puts_the_whole_list_in_the_cache(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();

        Assert.Equal(5, service.SessionData.RowsCount);
        Assert.Equal(5, service.SessionData.FilteredRowsCount);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Read_gives_the_records_of_the_links(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();

        var outcome = await service.GetDataByLinksAsync(new[] { "link", "name" }, new[] { 2, 4 }, false);

        Assert.Equal(new[] { "doc 2", "doc 4" }, Names(outcome.Data.Tables[0]).OrderBy(n => n));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Page_gives_rows_from_the_offset_in_the_sort_order(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();

        var page = await service.GetDataAsync(2, 2);

        Assert.Equal(new[] { "doc 4", "doc 3" }, Names(page.Data.Tables[0]));
    }

    /// <summary>
    /// A refresh of the checked records (as the list provider's RefreshRecords asks it) puts the
    /// record as the database now has it in the cache, the others staying.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Refresh_of_a_checked_record_updates_it_in_the_cache(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();
        backend.Adapter.Rows.Rows[1]["name"] = "changed";
        var identifier = new DocumentListIdentifier("docs")
        {
            Links = new List<string> { "2" },
            FilterData = new DocumentListFilterData { CloseCode = "link", Columns = new[] { "link", "num", "name" } }
        };

        await service.UpdateRecordsAsync(new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql }), identifier);

        var outcome = await service.GetDataByLinksAsync(new[] { "link", "name" }, new[] { 1, 2 }, false);
        Assert.Equal(new[] { "changed", "doc 1" }, Names(outcome.Data.Tables[0]).OrderBy(n => n));
        Assert.Equal(5, service.SessionData.RowsCount);
    }

    /// <summary>
    /// A refresh on SQLite of a list with links left out puts the changed record in the cache (the fill of the
    /// current table had the links' condition without "where", and the refresh failed).
    /// </summary>
    [Fact]
    public async Task Refresh_on_sqlite_of_a_list_with_links_left_out_updates_the_record()
    {
        await using var backend = await CacheBackend.CreateAsync(false);
        var service = await backend.LoadAsync(exLinks: new[] { 5 });
        backend.Adapter.Rows.Rows[1]["name"] = "changed";
        var identifier = new DocumentListIdentifier("docs")
        {
            Links = new List<string> { "2" },
            FilterData = new DocumentListFilterData { CloseCode = "link", Columns = new[] { "link", "num", "name" } }
        };

        await service.UpdateRecordsAsync(new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql }), identifier);

        Assert.Equal(new[] { "changed" }, Names((await service.GetDataByLinksAsync(new[] { "link", "name" }, new[] { 2 }, false)).Data.Tables[0]));
    }

    /// <summary>
    /// A refresh of a list matched by a unique close code puts a changed and an added record in the PostgreSQL
    /// cache (the added record's key columns were listed twice in the insert, and the refresh failed).
    /// </summary>
    [Fact]
    public async Task Refresh_by_unique_close_code_updates_and_adds_records_on_postgres()
    {
        await using var backend = await CacheBackend.CreateAsync(true);
        var service = await backend.LoadAsync("num");
        backend.Adapter.Rows.Rows[1]["name"] = "changed";
        backend.Adapter.Rows.Rows.Add(6, 106, "doc 6", new byte[] { 0, 6 });
        var identifier = new DocumentListIdentifier("docs")
        {
            Links = new List<string> { "2", "6" },
            FilterData = new DocumentListFilterData { CloseCode = "link", CloseCodeUnique = "num", Columns = new[] { "link", "num", "name" } }
        };

        await service.UpdateRecordsAsync(new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql }), identifier);

        Assert.Equal(new[] { "doc 6", "doc 5", "doc 4", "doc 3", "changed", "doc 1" }, Names((await service.GetDataAsync(0, 10)).Data.Tables[0]));
    }

    /// <summary>
    /// A record of a list matched by a unique close code is found by its link (as a list opened with rows checked on
    /// the client asks) and by its unique value: SQLite looked the link up in the unique column and failed on the
    /// unique value alone, PostgreSQL failed on a link alone.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Record_of_a_list_with_a_unique_close_code_is_found_by_link_or_unique_value(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync("num");

        var byLink = await service.GetRecordIdAsync(2, null, default);

        Assert.Equal(byLink, await service.GetRecordIdAsync(null, "102", default));
        Assert.Equal(new[] { "doc 2" }, Names((await service.GetDataAsync(new[] { "name" }, new[] { byLink }, false)).Data.Tables[0]));
    }

    [Fact]
    public async Task Invalidate_on_sqlite_drops_the_session_cache()
    {
        await using var backend = await CacheBackend.CreateAsync(false);
        var service = await backend.LoadAsync();

        await service.CleanAsync();

        var error = await Assert.ThrowsAsync<Exception>(() => service.GetDataAsync(1, 5));
        Assert.Equal("Нет сеансовых данных", error.Message);
    }

    /// <summary>
    /// A record changed in the database without a new stamp is read from the shared cache until
    /// the cache of its object is reset; resetting another object leaves the cache in use.
    /// </summary>
    [Theory]
    [InlineData("docs", "changed")]
    [InlineData("other", "doc 1")]
    public async Task Invalidate_on_postgres_resets_the_cache_of_the_object(string resetObject, string expected)
    {
        await using var backend = await CacheBackend.CreateAsync(true);
        var first = await backend.LoadAsync();
        backend.Adapter.Rows.Rows[0]["name"] = "changed";
        Assert.Equal("doc 1", Names((await (await backend.LoadAsync()).GetDataByLinksAsync(new[] { "name" }, new[] { 1 }, false)).Data.Tables[0]).Single());

        var reset = await first.ResetCacheAsync("appsrv", "appdb", new[] { resetObject });

        Assert.Equal(resetObject == "other", reset == null);
        var reloaded = await (await backend.LoadAsync()).GetDataByLinksAsync(new[] { "name" }, new[] { 1 }, false);
        Assert.Equal(expected, Names(reloaded.Data.Tables[0]).Single());
    }

    /// <summary>
    /// The filter of the list is applied in the cache: only matching rows count and come back
    /// (on SQLite the count given back was the whole list's).
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Filter_in_the_cache_keeps_the_matching_rows(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();
        var filter = new DocumentsListFilterObject
        {
            FiltersUnion = FilterUnion.OR,
            Filters = new[]
            {
                new DocumentListSqlFilter { Property = "name", Type = FilterType.EndsWith, Value = "4" },
                new DocumentListSqlFilter { Property = "num", Type = FilterType.LessThan, Value = "102" }
            }
        };

        var count = await service.FilterAndSortAsync(filter, new[] { Tuple.Create("num", true) });

        Assert.Equal(2, count);
        Assert.Equal(new[] { "doc 1", "doc 4" }, Names((await service.GetDataAsync(0, 10, true)).Data.Tables[0]));
    }

    /// <summary>
    /// A list with an initial filter keeps the rows it matches when the user's filter gives no condition (a number
    /// column given text): the condition had an empty "and ()" after the initial filter, and the filter failed.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Initial_filter_applies_when_the_user_filter_gives_no_condition(bool postgres)
    {
        await using var backend = await CacheBackend.CreateAsync(postgres);
        var service = await backend.LoadAsync();
        var filter = new DocumentsListFilterObject
        {
            InitFilter = "t.num > 102",
            Filters = new[] { new DocumentListSqlFilter { Property = "num", Type = FilterType.Equals, Value = "x" } }
        };

        var count = await service.FilterAndSortAsync(filter, new[] { Tuple.Create("num", true) });

        Assert.Equal(3, count);
        Assert.Equal(new[] { "doc 3", "doc 4", "doc 5" }, Names((await service.GetDataAsync(0, 10, true)).Data.Tables[0]));
    }
}
