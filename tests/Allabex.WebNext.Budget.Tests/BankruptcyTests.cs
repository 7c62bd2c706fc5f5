/*
 * Reads an organization's bankruptcy cases by INN, with and without the "current" mode, and checks
 * the job command validator. The validator runs a command and rolls it back. A valid insert
 * reports success but leaves no row, and a syntax error reports the PostgreSQL error code.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Bankruptcy: the cases of an organization, and the check of the command of the job that watches their terms.
/// </summary>
public class BankruptcyTests
{
    [Fact]
    public async Task BankruptcyInfoOfAnOrganization()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync("""
            insert into budget.bankruptcy values ('7701000001', 'ООО Ромашка', 'А40-1/2020', 'Завершено', '2020-01-10', '2021-05-01'),
                                                 ('7701000001', 'ООО Ромашка', 'А40-7/2024', 'Наблюдение', '2024-02-01', null);
            """);
        object Identifier(string mode) => new { identifier = new { ObjectCode = "DICT_BANKRUPTCY", FilterData = new { SearchCode = "7701000001", Mode = mode } } };

        // With no mode every case is listed, the finished one included.
        var all = (string)(await host.PostJsonAsync("/Bankruptcy/LoadBankuptcyInfo", Identifier(null)))["htmlBody"];
        Assert.Contains("А40-1/2020", all);
        // "current" drops the finished 2020 case and keeps the 2024 one, which has no end date.
        var current = (string)(await host.PostJsonAsync("/Bankruptcy/LoadBankuptcyInfo", Identifier("current")))["htmlBody"];
        Assert.DoesNotContain("А40-1/2020", current);
        Assert.Contains("А40-7/2024", current);
    }

    [Fact]
    public async Task JobCommandIsTriedAndRolledBack()
    {
        await using var host = await BudgetHost.StartAsync();
        var ok = await host.PostJsonAsync("/Bankruptcy/CheckBankruptcyJobCommand", new { command = "insert into budget.settings values ('TRIED', '1')" });
        Assert.True((bool)ok["success"]);
        Assert.Null(await host.ScalarAsync("select value from budget.settings where code = 'TRIED'"));

        var wrong = await host.PostJsonAsync("/Bankruptcy/CheckBankruptcyJobCommand", new { command = "selec 1" });
        Assert.False((bool)wrong["success"]);
        // 42601 is the PostgreSQL SQLSTATE for a syntax error.
        Assert.StartsWith("Ошибка синтаксиса: 42601", (string)wrong["errorMessage"]);
    }
}
