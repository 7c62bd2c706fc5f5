/*
 * Opens a seeded distribution into the server-side cache and checks the cached edits that
 * PrepareForSave turns into the rows to save. Each test opens its own host through OpenAsync, and
 * the dispenseKey it returns names the cache entry that every later call passes.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Dispense: lines deleted from a distribution opened into the text cache, and a new distribution.
/// </summary>
public class DispenseDistributionTests
{
    /// <summary>
    /// Two lines to distribute, 101 and 102, under dispense 1, two distribution lines under each,
    /// and monthly breakdowns only under 201 and 203.
    /// </summary>
    private const string Document = """
        insert into budget.dispense values (1, 'D-1', '2024-03-01', 1, 150, null);
        insert into budget.dispense_to values (101, 1, '001', '0104', '0100000000', '244', '226', 100), (102, 1, '001', '0104', '0200000000', '244', '226', 50);
        insert into budget.dispense_corr values (201, 101, 1, '03001', '001', '0104', '0100000000', '244', '226', 60), (202, 101, 2, '03002', '001', '0104', '0100000000', '244', '226', 40),
                                                (203, 102, 1, '03001', '001', '0104', '0200000000', '244', '226', 30), (204, 102, 2, '03002', '001', '0104', '0200000000', '244', '226', 20);
        insert into budget.dispense_sum values (301, 201, 1, 30), (302, 201, 2, 30), (303, 203, 1, 15), (304, 203, 2, 15);
        """;

    /// <summary>
    /// The host is returned undisposed, so the caller owns it and disposes it with await using.
    /// </summary>
    private static async Task<(BudgetHost Host, string Key)> OpenAsync(string link)
    {
        var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(Document);
        var open = await host.PostJsonAsync("/Dispense/GetOpenData", new { identifier = new { ObjectCode = "DOCUMENTS_DISPENSE", Link = link } });
        return (host, (string)open["dispenseKey"]);
    }

    [Fact]
    public async Task DeletedLinesTakeTheirDistributionAndBreakdownAlong()
    {
        var (host, key) = await OpenAsync("1");
        await using var _ = host;
        // A line to distribute (operation 1) and a distribution line under every line (its link2) whose
        // breakdowns are cached: both failed on the cached rows deleted first.
        Assert.Equal(200, (await host.PostAsync("/Dispense/EditToDispenseTable", new { dispenseKey = key, operation = 1, record = new { link = 101 } })).Status);
        Assert.True((bool)(await host.PostJsonAsync("/Dispense/EditDispensedCorrTable", new { dispenseKey = key, deleteLinks = new[] { 1 } }))["success"]);

        var data = (await host.PostJsonAsync("/Dispense/PrepareForSave", new { dispenseKey = key }))["data"]["data"];
        Assert.Equal([102], data["to_dispense"].Select(row => (int)row["link"]));
        Assert.Equal([204], data["dispensed_corr"].Select(row => (int)row["link"]));
        Assert.Empty(data["dispensed_sum"]);
    }

    [Fact]
    public async Task NewDistributionGetsItsHeaderRow()
    {
        var (host, key) = await OpenAsync("-1");
        await using var _ = host;
        // link_up -1 ties the new line to the header of the new document, whose row does not exist
        // yet.
        await host.PostAsync("/Dispense/EditToDispenseTable", new { dispenseKey = key, operation = 0, record = new { link = -5, link_up = -1, kcsr = "0200000000", amount = 50 } });

        // The record passed to PrepareForSave supplies that header, so dispense gets one row with
        // its number and amount.
        var data = (await host.PostJsonAsync("/Dispense/PrepareForSave", new { dispenseKey = key, record = new { link = -1, doc_number = "D-2", amount = 50 } }))["data"]["data"];
        Assert.Equal(("D-2", 50m), ((string)data["dispense"].Single()["doc_number"], (decimal)data["dispense"].Single()["amount"]));
        Assert.Equal(50m, (decimal)data["to_dispense"].Single()["amount"]);
    }

    [Fact]
    public async Task MergeModeUpdatesTheLinesOfTheSameLink()
    {
        var (host, key) = await OpenAsync("1");
        await using var _ = host;
        // The client's integer links arrive as Int64: the merge failed to compare them.
        var data = new { t = new[] { new { link = 102, kcsr = "0300000000", amount = 80 }, new { link = 109, kcsr = "0900000000", amount = 1 } } };
        var merged = await host.PostJsonAsync("/Dispense/LoadData", new { dispenseKey = key, data, tableAliases = "2", bindModes = "merge" });
        // Only links already in the cache are updated: 102 takes the new classification and
        // amount, 109 is not added and 101 stays as opened.
        Assert.Equal([("0100000000", 100m), ("0300000000", 80m)], merged["data"].Select(row => ((string)row["kcsr"], (decimal)row["amount"])));
    }
}
