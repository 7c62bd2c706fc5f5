/*
 * Checks the movement list endpoints on the shared host: the flow list for chosen accounts, its
 * schema, and an account's controlling movements in list and direct forms. StartAsync adds two
 * documents and four movements to the host's seed. Rows reads the first table in a list outcome's
 * data.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Lists of account movements (AccStateMove, AccStateMoveCtrl), opened through the list provider.
/// </summary>
public class AccStateMoveTests
{
    private static async Task<BudgetHost> StartAsync()
    {
        // The caller's await using disposes the returned host.
        var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.documents (link, obj_code, doc_number, doc_date, amount, payee) values
                (31, 'DOCUMENTS_PAY', '2', '2024-03-05', 40, 'ООО Лютик'), (32, 'DOCUMENTS_PAY', '3', '2024-04-01', 70, 'ООО Ромашка');
            insert into budget.account_moves values (1, 10, 30, '2024-03-01', 100), (2, 10, 31, '2024-03-05', 40), (3, 10, 32, '2024-04-01', 70), (4, 11, 31, '2024-03-05', 5);
            """);
        return host;
    }

    private static JToken Rows(JToken list) => ((JObject)list["listOutcome"]["data"]).Properties().First().Value;

    [Fact]
    public async Task MovementsOfTheChosenAccountsOpenAsAListWithItsFirstPage()
    {
        await using var host = await StartAsync();

        var list = await host.PostJsonAsync("/AccStateMove/Flow", new { identifier = new { Links = new[] { "11", "10" } } });
        var schema = await host.PostJsonAsync("/AccStateMove/SchemaFlow", new { identifier = new { Links = new[] { "11" } } });

        Assert.False(string.IsNullOrEmpty((string)list["idCache"]));
        // Accounts 10 and 11 together have all four movements. Account 10, "03001", has three,
        // listed before account 11's one.
        Assert.Equal(4, (int)list["totalCount"]);
        Assert.Equal(["03001", "03001", "03001", "03002"], Rows(list).Select(row => (string)row["account"]));
        // The schema row for account 11 names its budget, budget 2.
        Assert.Equal("Район", (string)((JObject)schema["data"]).Properties().First().Value[0]["budget"]);
    }

    [Fact]
    public async Task ControllingMovementsAreTheAccountsOtherMovementsUpToTheDate()
    {
        await using var host = await StartAsync();

        // For account 10, leaving out document 30 and stopping at 31 March, only movement 2
        // remains: document 31, amount 40. Movement 3 is dated April.
        var list = await host.PostJsonAsync("/AccStateMoveCtrl/AccStateMoveCtrl", new { nLink = 10, nDocLink = 30, dDate = "2024-03-31" });

        Assert.Equal(1, (int)list["totalCount"]);
        Assert.Equal(("2", 40m), ((string)Rows(list)[0]["doc_number"], (decimal)Rows(list)[0]["amount"]));

        // The direct form reads the same movements at once from the identifier's parameters.
        var direct = await host.PostJsonAsync("/AccStateMoveCtrl/AccStateMoveCtrlDirect",
            new { identifier = new { SpParameters = new Dictionary<string, string> { ["nLink"] = "10", ["nDocLink"] = "30", ["dDate"] = "2024-03-31" } } });
        Assert.Equal([40m], ((JObject)direct["data"]).Properties().First().Value.Select(row => (decimal)row["amount"]));

        // Without an identifier it takes the request's own fields, as the list form does.
        var plain = await host.PostJsonAsync("/AccStateMoveCtrl/AccStateMoveCtrlDirect", new { nLink = 10, nDocLink = 30, dDate = "2024-03-31" });
        Assert.Equal([40m], ((JObject)plain["data"]).Properties().First().Value.Select(row => (decimal)row["amount"]));
    }
}
