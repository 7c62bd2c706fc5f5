/*
 * Runs report, list and document printing end to end against a fresh ReportsHost per test. Each
 * test seeds tables with SQL, takes a request scope acting for user 7, and calls a print provider.
 * Printed output is read back from the print service and opened as a workbook. The cases cover one
 * template versus several, kept lists printed by their checked rows or whole, a list that is gone,
 * and document printing in a known and an unknown format.
 */
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.WebNext.Reports.Providers;
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// Classes in the "Reports" collection share one xUnit collection, so their tests never run
/// alongside each other.
/// </summary>
[Collection("Reports")]
public class ReportPrintTests
{
    private const string SalesReport = """
        insert into reports values ('REP_SALES', 'Продажи');
        insert into report_controls values ('REP_SALES', 'REGION', 'common', null, '77', 1);
        insert into print_objects values ('REP_SALES', 'select @user_id as user_id, to_char(@begin_date, ''DD.MM.YYYY'') as begin');
        insert into dbo.sys_obj_settings values ('BUSINESS_PERIOD', 'BEGIN_DATE', 7, '2024-04-01');
        """;

    /// <summary>
    /// Gets the task status JSON from the print service and decompresses its resultData into
    /// PrintResultData. It then opens the one result file as a workbook; Single throws if the task
    /// has no file or more than one.
    /// </summary>
    private static async Task<IXLWorksheet> ResultSheetAsync(ReportsHost host, string taskId)
    {
        var status = JObject.Parse(await host.PrintService.GetStringAsync($"tasks/{taskId}"));
        var result = JsonConvert.DeserializeObject<PrintResultData>(Allabex.Json.JsonUtils.DecompressString((string)status["resultData"]!))!;
        // Result paths use backslashes, such as "UPLOAD\...", so they are turned into slashes
        // before joining them with the storage folder.
        return new XLWorkbook(Path.Combine(host.Storage, result.ResultFiles.Single().Replace('\\', '/'))).Worksheets.First();
    }

    [Fact]
    public async Task Report_is_saved_and_printed_by_the_print_service_for_the_business_period()
    {
        await using var host = await ReportsHost.StartAsync();
        // A single template (link 5) lets the print go straight to the print service without
        // asking for a choice.
        await host.ExecuteAsync(SalesReport + "insert into print_templates values (5, 'REP_SALES', 'Продажи', 'sales.xlt');");
        await using var scope = host.UserScope();
        var identifier = new ReportIdentifier { ObjectCode = "REP_SALES" };
        // Loads the report's controls. The next line sets REGION to "78" and flags it IsChanged,
        // which is what the last assertion expects to find saved in report_settings for user 7.
        var outcome = await scope.ServiceProvider.GetRequiredService<BasePrintDataProvider>().GetSqueryObjectsAsync(identifier);
        (outcome.ReportControls.ListCommonControls[0].Value, outcome.ReportControls.ListCommonControls[0].IsChanged) = ("78", true);

        var task = await scope.ServiceProvider.GetRequiredService<PrintReportProvider>().PrintReportAsync(outcome, identifier, null);

        var sheet = await ResultSheetAsync(host, task.Id);
        // A1 holds the report name and A3 holds the session's user id 7. B3 holds the business
        // period's begin date 2024-04-01, which to_char renders as 01.04.2024.
        Assert.Equal(("Продажи", "7", "01.04.2024"), (sheet.Cell("A1").GetString(), sheet.Cell("A3").GetString(), sheet.Cell("B3").GetString()));
        Assert.Equal("78", await host.ScalarAsync("select value from report_settings where control_code = 'REGION' and user_id = 7"));
    }

    [Fact]
    public async Task Report_with_several_templates_asks_to_choose_one_and_prints_nothing()
    {
        await using var host = await ReportsHost.StartAsync();
        // Two templates for the same report, links 5 and 6.
        await host.ExecuteAsync(SalesReport + "insert into print_templates values (5, 'REP_SALES', 'Продажи', 'sales.xlt'), (6, 'REP_SALES', 'Продажи (год)', 'year.xlt');");
        await using var scope = host.UserScope();
        var identifier = new ReportIdentifier { ObjectCode = "REP_SALES" };
        var outcome = await scope.ServiceProvider.GetRequiredService<BasePrintDataProvider>().GetSqueryObjectsAsync(identifier);

        var task = await scope.ServiceProvider.GetRequiredService<PrintReportProvider>().PrintReportAsync(outcome, identifier, null);

        // With several templates nothing is printed: the returned task is already completed and
        // carries this description.
        Assert.Equal((true, "Необходим выбор шаблона"), (task.Completed, task.Description));
        // The task's Result is a DataSet whose first table lists the candidate templates by LINK,
        // 5 then 6.
        Assert.Equal([5, 6], ((DataSet)task.Result).Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["LINK"]));
    }

    /// <summary>
    /// With N-2 checked, only the checked row is printed. With no row checked, the whole list
    /// prints, N-1 and N-2.
    /// </summary>
    [Theory]
    [InlineData(true, new[] { "N-2" })]
    [InlineData(false, new[] { "N-1", "N-2" })]
    public async Task Kept_list_is_printed_with_its_checked_rows_else_whole(bool check, string[] printed)
    {
        await using var host = await ReportsHost.StartAsync();
        var list = new DataTable("orders");
        list.Columns.Add("number", typeof(string));
        list.Columns.Add("checked", typeof(bool));
        list.Rows.Add("N-1", false);
        list.Rows.Add("N-2", check);
        // PrintGridAsync finds the list by this key in the session storage of the session's
        // ClientId, so the key here and in the call must match.
        await host.App.Services.GetRequiredService<ISessionStorage>().PutAsync(host.Session.ClientId, "orders-list", list);
        await using var scope = host.UserScope();

        var task = await scope.ServiceProvider.GetRequiredService<PrintListProvider>().PrintGridAsync("orders-list", "LIST_ORDERS", title: "Заказы");

        var sheet = await ResultSheetAsync(host, task.Id);
        Assert.Equal("Заказы", sheet.Cell("A1").GetString());
        // Skipping two used cells drops the title in A1 and the cell above the data, which leaves
        // one cell per printed row.
        Assert.Equal(printed, sheet.Column(1).CellsUsed().Skip(2).Select(c => c.GetString()));
    }

    [Fact]
    public async Task List_no_longer_kept_is_not_printed_and_says_why()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();

        // Nothing was stored under "gone-list", so the provider throws SoftException; the message
        // starts with the key in brackets.
        var error = await Assert.ThrowsAsync<Allabex.Core.Exceptions.SoftException>(() =>
            scope.ServiceProvider.GetRequiredService<PrintListProvider>().PrintGridAsync("gone-list", "LIST_ORDERS"));

        Assert.StartsWith("Список [gone-list] не найден", error.Message);
    }

    private const string Orders = """
        insert into print_templates values (1, 'DOC_ORDER', 'Заказ', 'order.xlt'), (2, 'DOC_ORDER', 'Заказ (кратко)', 'order_short.xlt');
        insert into print_objects values ('DOC_ORDER', 'select unnest(@links::text[]) as number, @user_id as user_id');
        """;

    [Fact]
    public async Task Documents_are_printed_by_the_print_service_with_their_data()
    {
        await using var host = await ReportsHost.StartAsync();
        await host.ExecuteAsync(Orders);
        await using var scope = host.UserScope();

        // Each inner array is one document whose first value becomes its link. The format is
        // "getpdf", and linkTemplate 2 picks order_short.xlt.
        var task = await scope.ServiceProvider.GetRequiredService<PrintDocProvider>().PrintDoc(new ShablonNameArgs { ObjCode = "DOC_ORDER", Title = "Заказы" },
            [["N-1"], ["N-2"]], null, null, "getpdf", linkTemplate: 2);

        var sheet = await ResultSheetAsync(host, task.Id);
        // Column A reads: title, the "number" header, then one row per link in the order given.
        Assert.Equal(["Заказы", "number", "N-1", "N-2"], sheet.Column(1).CellsUsed().Select(c => c.GetString()));
        // B3 is user_id on the first data row, 7 from the session.
        Assert.Equal("7", sheet.Cell("B3").GetString());
    }

    [Fact]
    public async Task Documents_in_an_unknown_format_are_not_printed()
    {
        await using var host = await ReportsHost.StartAsync();
        await host.ExecuteAsync(Orders);
        await using var scope = host.UserScope();

        // "xlsx2" is not a format PrintDoc accepts, so it throws ArgumentException.
        await Assert.ThrowsAsync<ArgumentException>(() => scope.ServiceProvider.GetRequiredService<PrintDocProvider>().PrintDoc(
            new ShablonNameArgs { ObjCode = "DOC_ORDER" }, [["N-1"]], null, null, "xlsx2", linkTemplate: 1));
    }
}
