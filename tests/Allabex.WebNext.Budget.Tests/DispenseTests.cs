/*
 * Edits a seeded distribution inside the cache: GetOpenData loads document 1 and returns a
 * dispenseKey, and every later call passes that key to read or change the cached tables. Breakdown
 * edits feed back into their distribution line, new lines to distribute inherit the existing
 * distribution, and PrepareForSave collects the cache with the header record merged in. After
 * ClearCache the key finds nothing. LoadSplitSchema needs no opened document.
 */
namespace Allabex.WebNext.Budget.Tests;

/// <summary>
/// Dispense: a distribution document opened into the text cache and edited there through the
/// provider and DispenseHelper.
/// </summary>
public class DispenseTests
{
    private const string Document = """
        insert into budget.dispense values (1, 'D-1', '2024-03-01', 1, 100, null);
        insert into budget.dispense_to values (101, 1, '001', '0104', '0100000000', '244', '226', 100);
        insert into budget.dispense_corr values (201, 101, 1, '03001', '001', '0104', '0100000000', '244', '226', 60),
                                                (202, 101, 2, '03002', '001', '0104', '0100000000', '244', '226', 40);
        """;

    /// <summary>
    /// Also checks the open answer, so every test starts from the same cache state.
    /// </summary>
    private static async Task<(BudgetHost Host, string Key)> OpenAsync()
    {
        var host = await BudgetHost.StartAsync();
        await host.ExecuteAsync(Document);
        var open = await host.PostJsonAsync("/Dispense/GetOpenData", new { identifier = new { ObjectCode = "DOCUMENTS_DISPENSE", Link = "1" } });
        // The distribution lines stay in the cache; the answer carries them empty.
        Assert.Empty(open["deo"]["data"]["dispensed_corr"]);
        Assert.Equal(100m, (decimal)open["deo"]["data"]["to_dispense"][0]["amount"]);
        return (host, (string)open["dispenseKey"]);
    }

    [Fact]
    public async Task DistributionIsEditedInTheCache()
    {
        var (host, key) = await OpenAsync();
        await using var _ = host;
        var lines = await host.PostJsonAsync("/Dispense/LoadDispense", new { dispenseKey = key, link = 101 });
        // LoadDispense returns the distribution lines under the given line to distribute.
        Assert.Equal([60m, 40m], lines["data"]["table"].Select(row => (decimal)row["amount"]));

        // A breakdown starts as one row mirroring its line; saving two rows sums them into the line and locks it.
        var breakdown = await host.PostJsonAsync("/Dispense/DispenseBreakdownIndicatorLoad", new { dispenseKey = key, link = 201 });
        // The mirrored row has no database link yet, so it carries -1.
        Assert.Equal(-1, (int)breakdown["data"].Single()["link"]);
        var sumTable = new { t = new[] { new { link = -1, link_up = 201, month = 1, amount = 25.5m }, new { link = -2, link_up = 201, month = 2, amount = 10m } } };
        Assert.True((bool)(await host.PostJsonAsync("/Dispense/DispenseBreakdownIndicatorSave", new { dispenseKey = key, link = 201, sumTable }))["success"]);
        Assert.True((bool)(await host.PostJsonAsync("/Dispense/EditDispensedCorrTable", new { dispenseKey = key, editRows = new[] { new { link = 202, amount = 30 } } }))["success"]);

        lines = await host.PostJsonAsync("/Dispense/LoadDispense", new { dispenseKey = key, link = 101 });
        Assert.Equal([35.5m, 30m], lines["data"]["table"].Select(row => (decimal)row["amount"]));
        // Only 201 has a saved breakdown, so only it is locked.
        Assert.Equal([201], lines["data"]["lockLinks"].Select(link => (int)link));

        // A new line to distribute gets zero copies of the first line's distribution, with its own classification.
        Assert.Equal(200, (await host.PostAsync("/Dispense/EditToDispenseTable", new { dispenseKey = key, operation = 0, record = new { link = -5, link_up = 1, kcsr = "0200000000", amount = 50 } })).Status);
        var added = await host.PostJsonAsync("/Dispense/LoadDispense", new { dispenseKey = key, link = -5 });
        Assert.Equal([("0200000000", 0m), ("0200000000", 0m)], added["data"]["table"].Select(row => ((string)row["kcsr"], (decimal)row["amount"])));

        var prepared = await host.PostJsonAsync("/Dispense/PrepareForSave", new { dispenseKey = key, record = new { link = 1, note = "Готово" } });
        Assert.Equal("Готово", (string)prepared["data"]["data"]["dispense"][0]["note"]);

        await host.PostAsync($"/Dispense/ClearCache?dispenseKey={key}");
        var gone = await host.PostJsonAsync("/Dispense/LoadDispense", new { dispenseKey = key, link = 101 });
        Assert.False((bool)gone["success"]);
        // The call answers success false with a message rather than an error status.
        Assert.Equal("Нет данных кеша. Возможно, кеш был очищен", (string)gone["message"]);
    }

    [Fact]
    public async Task LoadDataMergesTheClientTablesByMode()
    {
        var (host, key) = await OpenAsync();
        await using var _ = host;
        // Aliases 2 and 3 (lines to distribute, distribution lines): "clear" empties the cache and takes
        // the new lines, "add" copies each source line under every line to distribute, with its classification.
        var data = new { t = new[] { new { link = 101, link_up = 1, kcsr = "0300000000", amount = 80 } }, u = new[] { new { link = 0, account = "03009", amount = 7 } } };
        var loaded = await host.PostJsonAsync("/Dispense/LoadData", new { dispenseKey = key, data, tableAliases = "2,3", bindModes = "clear,add" });
        // "clear" leaves only the client's line, at 80.
        Assert.Equal(80m, (decimal)loaded["data"].Single()["amount"]);
        var lines = await host.PostJsonAsync("/Dispense/LoadDispense", new { dispenseKey = key, link = 101 });
        Assert.Equal([("03009", "0300000000", 7m)], lines["data"]["table"].Select(row => ((string)row["account"], (string)row["kcsr"], (decimal)row["amount"])));

        // Fewer alias/mode pairs than source tables is an empty source.
        var mismatch = await host.PostJsonAsync("/Dispense/LoadData", new { dispenseKey = key, data, tableAliases = "2,3", bindModes = "add" });
        // Two source tables, t and u, meet a single mode.
        Assert.Equal("Источник данных пуст", (string)mismatch["message"]);
    }

    [Fact]
    public async Task LoadSplitSchemaBindsTheBreakdownControls()
    {
        await using var host = await BudgetHost.StartAsync();
        var schema = await host.PostJsonAsync("/Dispense/LoadSplitSchema", new { identifier = new { ObjectCode = "DOCUMENTS_DISPENSE" } });
        // The control schemas are a JSON object keyed by control, so the test takes the property
        // values.
        var controls = schema["data"]["editSchema"]["controlSchemas"].Children<Newtonsoft.Json.Linq.JProperty>().Select(control => control.Value).ToList();
        Assert.Equal(["account", "amount"], controls.Select(control => (string)control["columnName"]));
        Assert.All(controls, control => Assert.Equal("dispensed_sum", (string)control["tableName"]));
        Assert.Equal(4, schema["data"]["settings"]["objectAliases"]["aliases"].Count());
    }
}
