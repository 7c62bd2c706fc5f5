/*
 * Seeds two more documents and four movements, then asks the direct flow endpoint for account 11.
 * The answer carries its rows in data at once. Only movement 4 belongs to account 11, so the
 * single amount is 5.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// The budget module's (042) direct list of account movements (AccStateMove/FlowDirect):
/// the adapter's outcome itself, not a cached list.
/// </summary>
public class AccStateMoveDirectFlowTests
{
    [Fact]
    public async Task Direct_flow_gives_the_movements_of_the_accounts_at_once()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.documents (link, obj_code, doc_number, doc_date, amount, payee) values
                (31, 'DOCUMENTS_PAY', '2', '2024-03-05', 40, 'ООО Лютик'), (32, 'DOCUMENTS_PAY', '3', '2024-04-01', 70, 'ООО Ромашка');
            insert into budget.account_moves values (1, 10, 30, '2024-03-01', 100), (2, 10, 31, '2024-03-05', 40), (3, 10, 32, '2024-04-01', 70), (4, 11, 31, '2024-03-05', 5);
            """);

        var outcome = await host.PostJsonAsync("/AccStateMove/FlowDirect", new { identifier = new { Links = new[] { "11" } } });

        // Data holds one property whose value is the row array; the test does not rely on its
        // name.
        var rows = ((JObject)outcome["data"]).Properties().First().Value;
        Assert.Equal([5m], rows.Select(row => (decimal)row["amount"]));
    }
}
