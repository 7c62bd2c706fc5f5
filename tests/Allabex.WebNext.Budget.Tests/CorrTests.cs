/*
 * Covers correspondence selections kept per selection number and side, their file export and
 * printed form, and the accounts and correspondents each user may work with, all restricted to
 * administrators. Each test starts a fresh host; only the last one starts it with isAdmin false.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Corrections of accounts: correspondence selections (BudgetCorr) and the accounts and correspondents
/// available to users (UserCorrSelections), both for administrators only.
/// </summary>
public class CorrTests
{
    [Fact]
    public async Task CorrSelectionEditExportAndPrint()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.PostJsonAsync("/BudgetCorr/SetBaccount", new { identifier = new { Num = 1, Side = "D", Baccount = "20110", Checked = true } });
        // The answer lists only the side that was set, so the credit call returns 40110 without
        // the debit's 20110.
        var credit = await host.PostJsonAsync("/BudgetCorr/SetBaccount", new { identifier = new { Num = 1, Side = "C", Baccount = "40110", Checked = true } });
        Assert.Equal("40110", (string)credit["data"]["table1"].Single()["value"]);
        await host.PostJsonAsync("/BudgetCorr/SetRBSaccount", new { identifier = new { Num = 1, Account = "03001", Checked = true } });
        // Unchecking removes the account, leaving the credit side empty.
        Assert.Empty((await host.PostJsonAsync("/BudgetCorr/SetBaccount", new { identifier = new { Num = 1, Side = "C", Baccount = "40110", Checked = false } }))["data"]["table1"]);

        var response = await host.Client.PostAsync("/BudgetCorr/CorrSelectionsExport?num=1", null);
        Assert.StartsWith("otborScript_1_", response.Content.Headers.ContentDisposition.FileName);
        // The export writes one line per remaining account, side letter then value, with R for the
        // account set through SetRBSaccount; the removed credit line is absent.
        Assert.Equal($"D 20110{Environment.NewLine}R 03001{Environment.NewLine}", await response.Content.ReadAsStringAsync());
        Assert.Contains("<td>20110</td>", (string)(await host.PostJsonAsync("/BudgetCorr/CorrSelectionsPrint", new { num = 1 }))["htmlBody"]);

        var saved = await host.PostJsonAsync("/BudgetCorr/SaveBaccounts", new { userLinks = new[] { "7", "8" }, insLinks = new[] { "20110", "20120" }, delLinks = new string[0], objCode = "DOCUMENTS_PAY" });
        Assert.Equal(0, (int)saved["errorID"]);
        // Each user gets each inserted account: 2 users by 2 accounts give 4 rows.
        Assert.Equal(4L, await host.ScalarAsync("select count(*) from budget.user_baccounts"));
    }

    [Fact]
    public async Task UserCorrSelectionsSaveAndLoad()
    {
        await using var host = await BudgetHost.StartAsync();
        await host.PostJsonAsync("/UserCorrSelections/Save", new { userId = 8, corrIns = new[] { "20" }, corrSel = new[] { "20" }, accSel = new[] { "10", "11" }, accAdm = new[] { "11" } });
        var load = await host.PostJsonAsync("/UserCorrSelections/Load", new { userId = 8, userName = "petrov" });
        // Accounts in accSel are selected and those also in accAdm are administered: 10 gives
        // (true, false), 11 gives (true, true).
        Assert.Equal([(true, false), (true, true)], load["accountsTable"].Select(row => ((bool)row["sel"], (bool)row["adm"])));
        Assert.Equal((true, true, false), ((bool)load["corrsTable"][0]["ins"], (bool)load["corrsTable"][0]["sel"], (bool)load["corrsTable"][0]["adm"]));
    }

    [Fact]
    public async Task OnlyAdministratorsWorkWithSelections()
    {
        await using var host = await BudgetHost.StartAsync(isAdmin: false);
        // Load and Print refuse a non-administrator with 401.
        Assert.Equal(401, (await host.PostAsync("/UserCorrSelections/Load", new { userId = 8 })).Status);
        Assert.Equal(401, (await host.PostAsync("/BudgetCorr/CorrSelectionsPrint", new { num = 1 })).Status);
        // The export answers every failure, the refused access too, with a logged 500.
        var (status, text) = await host.PostAsync("/BudgetCorr/CorrSelectionsExport?num=1");
        Assert.Equal((500, "Действие доступно только администратору"), (status, (string)Newtonsoft.Json.Linq.JToken.Parse(text)["message"]));
    }
}
