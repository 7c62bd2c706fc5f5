/*
 * Exercises several Smeta adapters against the database shared by this class. Each test seeds rows
 * or functions with raw SQL, calls one adapter, and checks either the returned DataSet or rows
 * read back through ScalarAsync. Tests that depend on exact counts clear their tables first. The
 * test that drops a function recreates it, because later tests in the class use the same database.
 * A few tests check only identifier equality and argument building, with no database calls.
 */
using Xunit;
using Allabex.Smeta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers.News;

namespace Allabex.Smeta.Tests;

public class AdapterTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public AdapterTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // KKTAdapter: all in-use devices; one device by a numeric link; none for a non-numeric link.
    [Theory]
    [InlineData(null, 2)]
    [InlineData("2", 1)]
    [InlineData("2 or 1=1", 0)]
    public async Task ExternalDevicesOfUserDepartment(string link, int expected)
    {
        // The theory cases share the seeded devices. Only devices 1 and 2 pair owner 10 with flag
        // 1, matching the count 2. The text "2 or 1=1" must give 0 rows, not widen the result.
        await EnsureDevicesAsync();
        var result = await new KKTAdapter(m_db.Context).GetExternalDeviceAsync(link);
        Assert.Equal(expected, result.Value.Tables[0].Rows.Count);
        if (link == "2")
            Assert.Equal("SN-2", result.Value.Tables[0].Rows[0]["serial_number"]);
    }

    [Fact]
    public async Task RegionForUpdates()
    {
        // Clearing the table first leaves exactly one region, so row 0 is the '77' row.
        await m_db.ExecuteAsync("delete from dbo.X_REGION; insert into dbo.X_REGION values ('77', 'Moscow')");
        var result = await new AppUpdateAdapter(m_db.Context).GetRegionAsync();
        Assert.Equal("77", result.Value.Tables[0].Rows[0]["code"]);
    }

    [Fact]
    public async Task MissingProcedureFails()
    {
        // With the function gone, the call surfaces Npgsql's PostgresException. The function is
        // then recreated with the same shape for the other tests.
        await m_db.ExecuteAsync("drop function if exists dbo.XK_GET_REGION()");
        await Assert.ThrowsAnyAsync<Npgsql.PostgresException>(() => new AppUpdateAdapter(m_db.Context).GetRegionAsync());
        await m_db.ExecuteAsync("create function dbo.XK_GET_REGION() returns table (code varchar, name varchar) language sql as $$ select code, name from dbo.X_REGION $$");
    }

    [Fact]
    public async Task AnalyticsOfRestOnDate()
    {
        // The two rows differ only in account (7 and 8) and value, so Account = 7 must pick '211'.
        await m_db.ExecuteAsync("insert into dbo.REST_ANALIT values ('2024-01-31', 7, 5, 'KBK', 'EKR', '211'), ('2024-01-31', 8, 5, 'KBK', 'EKR', '212')");
        var identifier = new AnalyticInfoFromRestIdentifier { Date = new DateTime(2024, 1, 31), Account = 7, AnalyticLink = 5, AnalyticCode = "KBK", GetAnalyticCode = "EKR" };
        var outcome = await new AnalyticInfoFromRestAdapter(m_db.Context).LoadOutcomeAsync(identifier);
        Assert.Equal("211", Assert.Single(outcome.Data.Tables[0].Rows.Cast<System.Data.DataRow>())["analit_value"]);
    }

    [Fact]
    public void FullAddressByLink()
    {
        // The test is synchronous, so seeding blocks on the async call before the synchronous
        // LoadOutcome runs.
        m_db.ExecuteAsync("insert into dbo.X_ADDRESS values (3, 'Moscow, Tverskaya 1'), (4, 'Kazan')").GetAwaiter().GetResult();
        var outcome = new GetFullAddressAdapter(m_db.Context).LoadOutcome(new Allabex.Core.Data.CommandArguments(m_db.Context.DataSource), new GetFullAddressIdentifier { Link = 3 });
        Assert.Equal("Moscow, Tverskaya 1", Assert.Single(outcome.Data.Tables[0].Rows.Cast<System.Data.DataRow>())["full_adr"]);
    }

    // NewsAdapter: the user's marks reach the procedure through the temp table; deleted rows are left out.
    [Fact]
    public async Task ActualNewsMarksOfUser()
    {
        // Each row is news, user, actual and old: news 1 and 2 for user 7, and news 1 for user 8.
        await m_db.ExecuteAsync("insert into dbo.R_NEWS_USER values (1, 7, 0, 0), (2, 7, 0, 0), (1, 8, 0, 0)");
        var table = new System.Data.DataTable();
        table.Columns.Add("LINK_NEWS", typeof(int));
        table.Columns.Add("IS_ACTUAL", typeof(bool));
        table.Columns.Add("IS_OLD", typeof(bool));
        table.Rows.Add(1, true, false);
        table.Rows.Add(2, true, true);
        // AcceptChanges makes both rows unchanged, so Delete marks row 2 as Deleted instead of
        // dropping it. It stays in the table for the adapter to skip.
        table.AcceptChanges();
        table.Rows[1].Delete();
        var data = new System.Data.DataSet();
        data.Tables.Add(table);

        await new Allabex.Smeta.DomainObjects.Adapters.News.NewsAdapter(m_db.Context).SetActualNewsAsync(7, new Allabex.Core.Data.RelationalOutcome { Data = data });

        // Traced: "1:7:1:0" is news 1 of user 7, now actual. "2:7:0:0" is the deleted mark, not
        // applied. "1:8:0:0" is another user, untouched.
        Assert.Equal("1:7:1:0,2:7:0:0,1:8:0:0", await m_db.ScalarAsync(
            "select string_agg(link_news||':'||link_user||':'||is_actual||':'||is_old, ',' order by link_user, link_news) from dbo.R_NEWS_USER"));
    }

    // NewsAdapter: an attached file's content by the news and file links; none for another file.
    [Fact]
    public async Task NewsFileContent()
    {
        await m_db.ExecuteAsync("insert into dbo.R_NEWS_FILE values (4, 1, 'abc'::bytea)");
        var adapter = new Allabex.Smeta.DomainObjects.Adapters.News.NewsAdapter(m_db.Context);
        // The u8 literal gives the bytes of "abc", matching the stored bytea. File link 2 does not
        // exist, so the value is null.
        Assert.Equal("abc"u8.ToArray(), (await adapter.GetFileDataAsync(4, 1)).Value);
        Assert.Null((await adapter.GetFileDataAsync(4, 2)).Value);
    }

    // Identifiers: key components (a list's document code too) decide equality; a repeated argument keeps its later value.
    [Fact]
    public void IdentifierKeysAndArguments()
    {
        // ClientType differs but equality still holds, so it is not part of the key. Mode is, as
        // the next line shows.
        Assert.True(new NewsIdentifier { UserLink = 1, ClientType = 1 }.Equals(new NewsIdentifier { UserLink = 1, ClientType = 2 }));
        Assert.False(new NewsIdentifier { UserLink = 1 }.Equals(new NewsIdentifier { UserLink = 1, Mode = 1 }));
        // The identifier's Link "9" is sent as PARENT_LINK, while LINK is passed as 0.
        var args = new GridDocListIdentifier { Link = "9" }.ToObjectAttributeDictionary(null);
        Assert.Equal(0, args["LINK"]);
        Assert.Equal("9", args["PARENT_LINK"]);
        Assert.False(new SmetaDocumentListIdentifier("DOC") { FilterData = { DocCode = "A" } }.Equals(new SmetaDocumentListIdentifier("DOC") { FilterData = { DocCode = "B" } }));
    }

    // SmetaDocumentListAdapter: the list comes from the list procedure of the object's registry row.
    [Fact]
    public async Task SmetaDocumentListByObjectListProcedure()
    {
        // Sets up a table, a set-returning function over it, and a sys_objects row linking code
        // SMETA_DOCS to that function. The adapter finds the list through that row.
        await m_db.ExecuteAsync("""
            create table dbo.smeta_docs (link int); insert into dbo.smeta_docs values (1), (2);
            create function dbo.smeta_docs_list() returns setof dbo.smeta_docs language sql as $$ select * from dbo.smeta_docs $$;
            insert into dbo.sys_objects (obj_code, list_proc) values ('SMETA_DOCS', 'dbo.smeta_docs_list');
            """);
        var outcome = await new SmetaDocumentListAdapter(m_db.Context, null, null, null).LoadOutcomeAsync(new SmetaDocumentListIdentifier("SMETA_DOCS"));
        Assert.Equal(2, outcome.AllRowsCount);
    }

    /// <summary>
    /// Deleting before inserting gives fixed contents each time one of the theory cases calls this.
    /// </summary>
    private async Task EnsureDevicesAsync()
    {
        await m_db.ExecuteAsync("""
            delete from dbo.FR_DRIVERS; delete from dbo.FR_EXTERNAL_DEVICE; delete from dbo.USER_INFO;
            insert into dbo.USER_INFO values (10);
            insert into dbo.FR_EXTERNAL_DEVICE values (1, 'SN-1', 10, 1), (2, 'SN-2', 10, 1), (3, 'SN-3', 10, 0), (4, 'SN-4', 20, 1);
            insert into dbo.FR_DRIVERS values (1, '1.0', 'A', 'x'), (2, '1.1', 'A', 'y'), (3, '1.0', 'B', 'z'), (4, '2.0', 'C', 'w');
            """);
    }

    // SmetaOperationAdapter: without a department the optional parameter is left out of the call.
    [Fact]
    public async Task DocumentsIncludingPostingWithoutDepartment()
    {
        // The function echoes its arguments, so the returned row shows exactly what was passed.
        // Its default of null lets a call that omits v_link_dep still resolve.
        await m_db.ExecuteAsync("create or replace function dbo.X_OPERATIONS_DOCUMENTS_INCLUDE(v_varksnlink int, v_link_dep int = null) returns table (link int, dep int) language sql as $$ select v_varksnlink, v_link_dep $$");
        // Department 0 is passed, and the null dep column shows that no department value reached
        // the function.
        var result = await new SmetaOperationAdapter(m_db.Context, null, null, null, null, null, null).GetDocIncludeAsync(5, 0);
        Assert.Equal(5, result.Value.Tables[0].Rows[0]["link"]);
        Assert.Equal(System.DBNull.Value, result.Value.Tables[0].Rows[0]["dep"]);
    }
}
