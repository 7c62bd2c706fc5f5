/*
 * Exercises the budget-structure endpoints end to end: each test starts its own BudgetHost,
 * changes rows through SQL or requests, and then checks the JSON answer or the database through
 * ScalarAsync. Every host is disposed by await using, so no test sees another's changes; names and
 * codes such as "Район" and "01" come from the rows the host starts with.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Budgets structure and user access: UserBudgets, BudgetHierarchy, BudgetMode, Departments, Fonds,
/// LevelIsolation.
/// </summary>
public class BudgetsTests
{
    [Fact]
    public async Task UserBudgetsSaveAndLoad()
    {
        await using var host = await BudgetHost.StartAsync();
        // Save takes the budget links as strings, and Load answers the linked names keyed by link,
        // so budget 2 is found under "2".
        await host.PostJsonAsync("/UserBudgets/Save", new { links = new[] { "2" } });
        var load = await host.PostJsonAsync("/UserBudgets/Load");
        Assert.Equal("Район", (string)load["budgets"]["2"]);
        Assert.Equal(2, load["data"]["table1"].Count());
    }

    [Fact]
    public async Task BudgetHierarchyLoadAndResetHandler()
    {
        await using var host = await BudgetHost.StartAsync();
        var table = await host.PostJsonAsync("/BudgetHierarchy/LoadOutcome");
        Assert.Equal(["01", "0101", "03001", "03002"], table.Select(row => (string)row["code"]));

        // A known account answers result 0 and its handler column becomes null; an unknown link
        // such as 99 answers -1 instead.
        Assert.Equal(0, (int)(await host.PostJsonAsync("/BudgetHierarchy/ResetAccountHandler?account=10"))["result"]);
        Assert.Equal(DBNull.Value, await host.ScalarAsync("select handler from budget.accounts where link = 10"));
        Assert.Equal(-1, (int)(await host.PostJsonAsync("/BudgetHierarchy/ResetAccountHandler?account=99"))["result"]);
    }

    [Fact]
    public async Task BudgetModeGetData()
    {
        await using var host = await BudgetHost.StartAsync();
        // The identifier names the account by ObjectCode and a string Link; the answer pairs the
        // account's budget with its list of modes, three here.
        var outcome = await host.PostJsonAsync("/BudgetMode/GetData", new { identifier = new { ObjectCode = "BUDGET_ACCOUNT", Link = "11", DocCode = "DOC" } });
        Assert.Equal("Район", (string)outcome["data"]["account"][0]["budget"]);
        Assert.Equal(3, outcome["data"]["modes"].Count());
    }

    [Fact]
    public async Task DepartmentsAreServedOnlyWithThePanelOn()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("insert into budget.departments values (40, 'Отдел 1'), (41, 'Отдел 2')");
        // Without the DEPARTS_PANEL setting the departments are not served: Load answers 204 even
        // though two departments exist.
        Assert.Equal(204, (await host.PostAsync("/Departments/Load")).Status);

        await host.ExecuteAsync("insert into budget.settings values ('DEPARTS_PANEL', '1')");
        var saved = await host.PostJsonAsync("/Departments/SaveChanges?links=41");
        // SaveChanges marks only the listed links: with links=41, department 40 keeps state 0 and
        // 41 gets state 1.
        Assert.Equal([0, 1], saved["data"]["table1"].Select(row => (int)row["state"]));
        await host.PostJsonAsync("/Departments/SaveCbState?state=2&link=40");
        // SaveCbState overwrites one department's state, so 40 now reads 2.
        Assert.Equal(2, (int)(await host.PostJsonAsync("/Departments/Load"))["data"]["table1"][0]["state"]);
    }

    [Fact]
    public async Task FondsLoadAndSave()
    {
        await using var host = await BudgetHost.StartAsync();
        // With budget.fonds empty, Load reports isAvailable false.
        Assert.False((bool)(await host.PostJsonAsync("/Fonds/Load"))["isAvailable"]);

        await host.ExecuteAsync("insert into budget.fonds values (50, 'Фонд А'), (51, 'Фонд Б')");
        await host.PostJsonAsync("/Fonds/Save", new { link = 51 });
        var load = await host.PostJsonAsync("/Fonds/Load");
        Assert.Equal(51, (int)load["link"]);
        Assert.Equal(["Фонд А", "Фонд Б"], load["list"].Select(row => (string)row["name"]));

        await host.PostJsonAsync("/Fonds/Save", new { link = (int?)null });
        // Saving a null link clears the choice, and Load then answers a null link.
        Assert.Null((int?)(await host.PostJsonAsync("/Fonds/Load"))["link"]);
    }

    [Fact]
    public async Task LevelIsolationSaveAndLoad()
    {
        await using var host = await BudgetHost.StartAsync();
        var changes = new[] { new { Date = "2024-03-05", Locked = true }, new { Date = "2024-03-06", Locked = true } };
        var saved = await host.PostJsonAsync("/LevelIsolation/Save", new { changes, objCode = "DOCUMENTS_PAY", level = 2 });
        Assert.Equal(2, saved["table1"].Count());

        await host.PostJsonAsync("/LevelIsolation/Save", new { changes = new[] { new { Date = "2024-03-05", Locked = false } }, objCode = "DOCUMENTS_PAY", level = 2 });
        // After 2024-03-05 is unlocked, the load for level 2 finds a single row, and the
        // identifier comes back with camel-case names.
        var load = await host.PostJsonAsync("/LevelIsolation/LoadOutcome", new { identifier = new { ObjectCode = "DOCUMENTS_PAY", LevelPrev = 2 } });
        Assert.Equal(2, (int)load["outcome"]["data"]["table1"].Single()["level"]);
        Assert.Equal("DOCUMENTS_PAY", (string)load["identifier"]["objectCode"]);
    }
}
