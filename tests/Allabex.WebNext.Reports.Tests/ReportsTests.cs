/*
 * Exercises the reports web endpoints through Client, which is cookie-signed-in as user 7, and
 * providers resolved from a user scope. The cases cover template listing, a long print built by
 * the print service, a print refused without a token, and the print worker copying result files.
 * They also cover unreadable worker links, tree printing from a stored template file, report
 * variants found in other databases, and building a document print outcome. Json and Compress
 * shape request bodies, and OrderPrint builds the data for the long-print tests.
 */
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
    /// <summary>
    /// Serializes with Newtonsoft into a UTF-8 application/json body for the controllers' model
    /// binding.
    /// </summary>
    private static StringContent Json(object body) => new(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

    /// <summary>
    /// Gzips the UTF-8 bytes and base64-encodes them, the form resultData takes.
    /// </summary>
    private static string Compress(string text)
    {
        using var output = new MemoryStream();
        // The gzip stream must be closed before ToArray so its final block and footer reach the
        // buffer; otherwise the data reads as truncated.
        using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
            gzip.Write(Encoding.UTF8.GetBytes(text));
        return Convert.ToBase64String(output.ToArray());
    }

    /// <summary>
    /// Builds one DataSet with table "Заказы" of two rows, N-1 at 150.5 and N-2 at 20. It is sent
    /// with the session's DataSource, which carries the access token. The printed sheet takes the
    /// table's name.
    /// </summary>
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
        // The rows go in out of link order, plus one template of another object, to check both
        // filtering and ordering.
        await host.ExecuteAsync("insert into print_templates values (2, 'DOC_ORDER', 'Заказ (кратко)', 'order_short.xlt'), (1, 'DOC_ORDER', 'Заказ', 'order.xlt'), (3, 'DOC_BILL', 'Счет', 'bill.xlt')");

        var response = await host.Client.PostAsync("PrintTemplate/GetPrintTemplates", Json(new { ObjectCode = "DOC_ORDER" }));
        var rows = JObject.Parse(await response.Content.ReadAsStringAsync())["templates"]!;

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // Only DOC_ORDER's templates come back, sorted by link: 1 then 2.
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
        // A1 is the title given to LongPrint and A2 the column header. Data starts on row 3, so B3
        // is N-1's 150.5 and A4 is N-2.
        Assert.Equal(("Ведомость", "number", "N-2", 150.5), (sheet.Cell("A1").GetString(), sheet.Cell("A2").GetString(), sheet.Cell("A4").GetString(), sheet.Cell("B3").GetDouble()));
    }

    [Fact]
    public async Task Print_without_an_access_token_is_refused_by_the_print_service()
    {
        await using var host = await ReportsHost.StartAsync(accessToken: null);
        await using var scope = host.UserScope();

        // With no token the print service answers 401, which surfaces as HttpRequestException with
        // that status.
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
        // Two result files: a storage-relative one that exists, and an absolute local path.
        var resultData = Compress(JsonConvert.SerializeObject(new PrintResultData { TaskId = taskId, ResultFiles = ["UPLOAD\\2024\\act.pdf", "C:\\temp\\local.pdf"] }));

        var first = JObject.Parse(await (await host.Client.PostAsync("PrintWorker/OpenFile", Json(new { viewer = "PDFJS", taskId, resultData }))).Content.ReadAsStringAsync());
        // The second call is served from the session, whatever the link carries.
        var second = JObject.Parse(await (await host.Client.PostAsync("PrintWorker/OpenFile", Json(new { viewer = "PDFJS", taskId, resultData = "-" }))).Content.ReadAsStringAsync());

        // Only the storage file is listed in the reply, by name; the absolute path is not.
        Assert.Equal(["act.pdf"], first["printResult"]!["resultFiles"]!.Values<string>());
        // The file is copied to RepGenRoot/7/{taskId}, under the user's id and the task id.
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

    [Fact]
    public async Task Tree_is_printed_with_the_chosen_nodes_and_their_parents()
    {
        await using var host = await ReportsHost.StartAsync();
        // The template file is stored as UTF-8 bytes. {first} takes the title, and the [data]
        // block repeats once per printed node as {pos}:{name}.
        await host.ExecuteAsync("insert into print_template_files values ('rep_relation.xlt', convert_to('{first}\n[data]\n{pos}:{name}\n[/data]\n', 'UTF8'))");
        var nodes = new object[]
        {
            new { Link = "1", Name = "<font color=red>Договор</font>", Mark = "0" },
            new { Link = "2", SelfLink = "1", Name = "Акт &quot;А-1&quot;", Mark = "1" },
            new { Link = "3", Name = "Счет", Mark = "0" }
        };

        // Choosing node 2 also prints its parent 1 through SelfLink; node 3 is neither chosen nor
        // a parent, so it is left out.
        var response = await host.Client.PostAsync("PrintTree/PrintTree", Json(new { reportTemplateArgs = new { ObjCode = "DOC_RELATION" }, values = new[] { new[] { "2" } }, nodes, title = "Связи" }));
        var file = (string)JObject.Parse(await response.Content.ReadAsStringAsync())["result"]![0]!;

        // Names lose their font tags and have &quot; turned into quotes.
        Assert.Equal("Связи\n0:Договор\n1:Акт \"А-1\"\n", await File.ReadAllTextAsync(Path.Combine(PathProvider.RepGenRoot, "7", file)));
    }

    [Fact]
    public async Task Report_variants_are_looked_up_in_the_other_databases_it_can_be_printed_from()
    {
        await using var host = await ReportsHost.StartAsync();
        // The other database gets the login, reports and various_db schemas, a sys_users row for
        // session_user and three REP variants. Only M1 is flagged is_maket.
        var other = await host.CreateOtherDatabaseAsync("""
            insert into dbo.sys_users (login, link) values (session_user, 30);
            insert into report_variants (obj_code, code, name) values ('REP', 'V1', 'Квартал'), ('REP', 'V2', 'Год'), ('REP', 'M1', 'Макет');
            update report_variants set is_maket = true where code = 'M1';
            """, "../../045_AllabexWebNextCore/sql/login.sql", "reports.sql", "various_db.sql");
        // Row 1 points at the other database with year 2023 and no object code. Row 2 is REP's
        // unreachable absent_db, and row 3 belongs to object OTHER.
        await host.ExecuteAsync("insert into various_dbs values (1, null, @server, @db, 2023), (2, 'REP', @server, 'absent_db', null), (3, 'OTHER', null, 'x', null)",
            new Npgsql.NpgsqlParameter("server", host.PgHost), new Npgsql.NpgsqlParameter("db", other));
        // The saved choices hold variant link 2 for the other database and 5 for absent_db.
        var saved = new[] { new { ServerName = host.PgHost, DbName = other, VarLink = 2 }, new { ServerName = host.PgHost, DbName = "absent_db", VarLink = 5 } };

        var list = JObject.Parse(await (await host.Client.PostAsync("VariousDb/GetList", Json(new { identifier = new { ObjectCode = "REP" }, squeryCode = "REP", outcomeDataBases = saved }))).Content.ReadAsStringAsync());
        var variants = JObject.Parse(await (await host.Client.PostAsync("VariousDb/GetVariants", Json(new { variousDbItem = list["data"]![0], squeryCode = "REP" }))).Content.ReadAsStringAsync());

        // The variant found in the other database gets its code and name; the database that cannot
        // be reached keeps the saved link.
        Assert.Equal([$"1:{other}:2023:2:V2:Год", "2:absent_db::5::"], list["data"]!.Select(r => $"{r["linkDb"]}:{r["dbName"]}:{r["finYear"]}:{r["variantLink"]}:{r["variantCode"]}:{r["variantName"]}"));
        // GetVariants for the first database returns only M1, the is_maket row; V1 and V2 are not
        // offered.
        Assert.Equal(["M1:Макет"], variants["data"]!.Select(r => $"{r["code"]}:{r["name"]}"));
    }

    [Fact]
    public async Task Document_print_takes_the_chosen_template_and_the_data_of_the_documents()
    {
        await using var host = await ReportsHost.StartAsync();
        await host.ExecuteAsync("""
            insert into print_templates values (1, 'DOC_ORDER', 'Заказ', 'order.xlt'), (2, 'DOC_ORDER', 'Заказ (кратко)', 'order_short.xlt');
            insert into print_template_files values ('order_short.xlt', convert_to('[data]{number}[/data]', 'UTF8'));
            insert into print_objects values ('DOC_ORDER', 'select unnest(@links::text[]) as number, @user_id as user_id');
            """);
        await using var scope = host.UserScope();

        // Each document passes its link first and a second value. host.Folder is passed as the
        // folder argument, and 2 is the template link.
        var po = await scope.ServiceProvider.GetRequiredService<BasePrintProvider>().GetPrintOutcomeAsync(
            new ShablonNameArgs { ObjCode = "DOC_ORDER" }, [["N-1", "1"], ["N-2", "2"]], null, null, host.Folder, 2);
        var rows = po.TaskArguments.ReportData.PrintDataSets.Data.Tables[0].Rows.Cast<DataRow>();

        // Template link 2 resolves to order_short.xlt, and UserId comes from the scope's session.
        Assert.Equal(("order_short.xlt", 7), (po.TemplateName, po.TaskArguments.ReportBaseParameters.UserId));
        // The print query runs with the first values as @links, giving one row per document with
        // user 7.
        Assert.Equal(["N-1:7", "N-2:7"], rows.Select(r => $"{r["number"]}:{r["user_id"]}"));
    }
}
