/*
 * Opens list views the way the client does, with filters, sort, checked rows and paging sent as
 * JSON strings or arrays, and checks the rows of the first table in each answer. The clientListId
 * given to Init names a cache that Refresh later reads by the same key.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Lists opened with the client's filters, sort and checked rows: GeneralView and UserBudgetDict.
/// </summary>
public class GeneralViewTests
{
    /// <summary>
    /// The table's property name varies with the list, so the first property is taken whatever it
    /// is called.
    /// </summary>
    private static JToken Rows(JToken list) => ((JObject)list["listOutcome"]["data"]).Properties().First().Value;

    [Fact]
    public async Task GeneralViewOpensFilteredSortedCheckedAndPages()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.documents (link, obj_code, doc_number, amount) values (31, 'DOCUMENTS_OTHER', '2', 5);
            insert into budget.account_moves values (1, 10, 30, '2024-03-01', 100), (2, 11, 31, '2024-03-05', 5);
            """);

        var list = await host.PostJsonAsync("/GeneralView/Init", new
        {
            identifier = new { ObjectCode = "DOCUMENTS_PAY" }, clientListId = "gv",
            filters = """[{"property":"name","value":"СЧЕТ","operator":"like"}]""",
            sort = new[] { new { property = "account", direction = "DESC" } }, checkedOnClient = """[{"link":"10"}]"""
        });
        // start is an offset: of the two sorted rows 03002 and 03001, start 1 with limit 1 returns
        // 03001.
        var page = await host.PostJsonAsync("/GeneralView/Refresh", new { cache = "gv", identifier = new { }, start = 1, limit = 1 });
        var big = await host.PostJsonAsync("/GeneralView/BigDataView", new { identifier = new { ObjectCode = "DOCUMENTS_PAY" } });

        // Rows come sorted by account descending, and only link 10 is checked, as the client sent.
        Assert.Equal([("03002", 0m, false), ("03001", 100m, true)], Rows(list).Select(row => ((string)row["account"], (decimal)row["rest"], (bool)row["checked"])));
        Assert.Equal("03001", (string)((JObject)page["records"][0]["data"]).Properties().First().Value.Single()["account"]);
        // BigDataView also shows the rest of 5 that only the move on document 31 carries, which no
        // row of the Init list shows.
        Assert.Equal([100m, 5m], Rows(big).Select(row => (decimal)row["rest"]));
    }

    [Fact]
    public async Task UserBudgetDictChecksTheUsersBudgetsWhenTheClientSendsNone()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("insert into budget.user_budgets values (7, 2)");

        var list = await host.PostJsonAsync("/UserBudgetDict/Init", new { identifier = new { ObjectCode = "DICT_BUDGETS" }, clientListId = "ub" });

        // With no checkedOnClient the checks come from budget.user_budgets, and the inserted pair
        // leaves only 0101 checked.
        Assert.Equal([("01", false), ("0101", true)], Rows(list).Select(row => ((string)row["code"], (bool)row["checked"])));
    }

    [Theory]
    [InlineData("or", 2)]
    [InlineData("and", 0)]
    public async Task FiltersJoinByTheUnionAndAnEmptyCheckedListIsKept(string union, int count)
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("insert into budget.user_budgets values (7, 2)");

        var list = await host.PostJsonAsync("/UserBudgetDict/Init", new
        {
            identifier = new { ObjectCode = "DICT_BUDGETS" }, clientListId = "ub", checkedOnClient = "[]", filtersUnion = union,
            filters = """[{"property":"code","value":"01"},{"property":"code","value":"0101"}]"""
        });

        // "or" matches both codes; "and" asks one code to equal 01 and 0101 at once and finds
        // nothing.
        Assert.Equal(count, (int)list["totalCount"]);
        // The client's empty checked list wins over the stored user budgets, so no row is checked.
        Assert.All(Rows(list), row => Assert.False((bool)row["checked"]));
    }
}
