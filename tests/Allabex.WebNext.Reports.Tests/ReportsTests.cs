using System.Data;
using System.IO.Compression;
using System.Net;
using System.Text;
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.Enums;
using Allabex.WebNext.Reports.Providers;
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Reports.Tests;

[Collection("Reports")]
public class ReportsTests
{
    private static StringContent Json(object body) => new(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

    private static string Compress(string text)
    {
        using var output = new MemoryStream();
        using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
            gzip.Write(Encoding.UTF8.GetBytes(text));
        return Convert.ToBase64String(output.ToArray());
    }

    private static PrintServiceParam OrderPrint(ReportsHost host)
    {
        var table = new DataTable("Заказы");
        table.Columns.Add("number", typeof(string));
        table.Columns.Add("sum", typeof(decimal));
        table.Rows.Add("N-1", 150.5m);
        table.Rows.Add("N-2", 20m);
        var data = new DataSet();
        data.Tables.Add(table);
        return new PrintServiceParam(PrintTypeEnum.PRINT, host.Session.DataSource)
        {
            PrintOutcome = new PrintOutcome { ObjectCode = "DOC_ORDER", TemplateName = "order.xlt" },
            Data = [data]
        };
    }

    [Fact]
    public async Task Print_templates_of_an_object_are_listed_by_link()
    {
        await using var host = await ReportsHost.StartAsync();
        await host.ExecuteAsync("insert into print_templates values (2, 'DOC_ORDER', 'Заказ (кратко)', 'order_short.xlt'), (1, 'DOC_ORDER', 'Заказ', 'order.xlt'), (3, 'DOC_BILL', 'Счет', 'bill.xlt')");

        var response = await host.Client.PostAsync("PrintTemplate/GetPrintTemplates", Json(new { ObjectCode = "DOC_ORDER" }));
        var rows = JObject.Parse(await response.Content.ReadAsStringAsync())["templates"]!;

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(["1:Заказ:order.xlt", "2:Заказ (кратко):order_short.xlt"], rows.Select(r => $"{r["link"]}:{r["obj_name"]}:{r["shablon"]}"));
    }

    [Fact]
    public async Task Print_is_handed_to_the_print_service_which_builds_the_document_of_the_data()
    {
        await using var host = await ReportsHost.StartAsync();
        await using var scope = host.UserScope();

        var task = await scope.ServiceProvider.GetRequiredService<IPrintProvider>().LongPrint(OrderPrint(host), "Ведомость");
        var status = JObject.Parse(await host.PrintService.GetStringAsync($"tasks/{task.Id}"));
        var result = JsonConvert.DeserializeObject<PrintResultData>(Allabex.Json.JsonUtils.DecompressString((string)status["resultData"]!))!;

        using var book = new XLWorkbook(Path.Combine(host.Storage, result.ResultFiles.Single().Replace('\\', '/')));
        var sheet = book.Worksheet("Заказы");
        Assert.Equal(("Ведомость", "number", "N-2", 150.5), (sheet.Cell("A1").GetString(), sheet.Cell("A2").GetString(), sheet.Cell("A4").GetString(), sheet.Cell("B3").GetDouble()));
    }

    [Fact]
    public async Task Print_without_an_access_token_is_refused_by_the_print_service()
    {
        await using var host = await ReportsHost.StartAsync(accessToken: null);
        await using var scope = host.UserScope();

        var error = await Assert.ThrowsAsync<HttpRequestException>(() => scope.ServiceProvider.GetRequiredService<IPrintProvider>().LongPrint(OrderPrint(host), "Ведомость"));

        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
    }

    [Fact]
    public async Task Print_worker_fetches_the_files_of_a_finished_print_into_the_task_folder()
    {
        await using var host = await ReportsHost.StartAsync();
        var taskId = Guid.NewGuid();
        Directory.CreateDirectory(Path.Combine(host.Storage, "UPLOAD", "2024"));
        await File.WriteAllTextAsync(Path.Combine(host.Storage, "UPLOAD", "2024", "act.pdf"), "%PDF-1.4 act");
        var resultData = Compress(JsonConvert.SerializeObject(new PrintResultData { TaskId = taskId, ResultFiles = ["UPLOAD\\2024\\act.pdf", "C:\\temp\\local.pdf"] }));

        var first = JObject.Parse(await (await host.Client.PostAsync("PrintWorker/OpenFile", Json(new { viewer = "PDFJS", taskId, resultData }))).Content.ReadAsStringAsync());
        // The second call is served from the session, whatever the link carries.
        var second = JObject.Parse(await (await host.Client.PostAsync("PrintWorker/OpenFile", Json(new { viewer = "PDFJS", taskId, resultData = "-" }))).Content.ReadAsStringAsync());

        Assert.Equal(["act.pdf"], first["printResult"]!["resultFiles"]!.Values<string>());
        Assert.Equal("%PDF-1.4 act", await File.ReadAllTextAsync(Path.Combine(PathProvider.RepGenRoot, "7", taskId.ToString(), "act.pdf")));
        Assert.Equal((0, "act.pdf"), ((int)second["status"]!, (string)second["printResult"]!["resultFiles"]![0]!));
    }

    [Theory]
    [InlineData("{\"viewer\":\"PDFJS\",\"taskId\":\"6f1c6c1e-0000-4000-8000-000000000001\",\"resultData\":\"not compressed\"}", HttpStatusCode.OK, 2)]
    [InlineData("{\"viewer\":\"PDFJS\",\"resultData\":\"x\"}", HttpStatusCode.BadRequest, null)]
    public async Task Print_worker_refuses_a_link_it_cannot_read(string body, HttpStatusCode code, int? status)
    {
        await using var host = await ReportsHost.StartAsync();

        var response = await host.Client.PostAsync("PrintWorker/OpenFile", new StringContent(body, Encoding.UTF8, "application/json"));

        Assert.Equal(code, response.StatusCode);
        if (status != null)
            Assert.Equal(status, (int)JObject.Parse(await response.Content.ReadAsStringAsync())["status"]!);
    }
}
