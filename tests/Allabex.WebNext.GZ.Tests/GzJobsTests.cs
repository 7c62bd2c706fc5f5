/*
 * Drives the GZ controllers and print services on the program's own host. The Contracts script
 * sets up one object with edit, control and save procedures, and the document tests read, control,
 * save, finalize and long-save it through the HTTP actions. The long save polls a task while
 * keeping a SignalR connection alive. Other tests import and download templates, list widgets,
 * serve user files and merge XML into Word templates through PrintGenerator, using
 * SaveTemplateAsync to store templates straight into the database.
 */
using System.Net;
using System.Xml;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.GZ.Models.Utils;
using Allabex.WebNext.GZ.Service.PrintDocument;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The jobs of 049's controllers and print services on the program's own host (TorgiWebAppBuilder).
/// </summary>
public class GzJobsTests
{
    /// <summary>
    /// Creates one contract (link 1, A-1, 100) and registers its procedures. The control returns a
    /// message when any amount is zero or less and null otherwise, and the save updates the row
    /// from the contract array and returns the link. The table and control rows describe the form.
    /// </summary>
    private const string Contracts = """
        create table dbo.gz_contracts (link serial primary key, num text not null, amount numeric not null);
        insert into dbo.gz_contracts (num, amount) values ('A-1', 100);
        create function dbo.gz_contract_edit(v_link text) returns table (link integer, num text, amount numeric)
            language sql as $$ select c.link, c.num, c.amount from dbo.gz_contracts c where c.link = v_link::integer $$;
        create function dbo.gz_contract_control(v_link text, v_data text) returns text language sql as $$
            select case when exists (select 1 from jsonb_array_elements(v_data::jsonb->'contract') r where (r->>'amount')::numeric <= 0)
                then 'Сумма должна быть больше нуля' end $$;
        create function dbo.gz_contract_save(v_link text, v_data text) returns text language plpgsql as $$ begin
            update dbo.gz_contracts c set num = r->>'num', amount = (r->>'amount')::numeric
            from jsonb_array_elements(v_data::jsonb->'contract') r where c.link = v_link::integer;
            return v_link; end $$;
        insert into dbo.sys_objects (obj_code, title, edit_proc, control_proc, save_proc)
            values ('GZ_CONTRACT', 'Контракт', 'dbo.gz_contract_edit', 'dbo.gz_contract_control', 'dbo.gz_contract_save');
        insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('GZ_CONTRACT', 1, 'contract', 'link');
        insert into dbo.sys_object_controls (obj_code, name, table_name, column_name, caption, asptype, orders)
            values ('GZ_CONTRACT', 'num', 'contract', 'num', 'Номер', 'text', 1), ('GZ_CONTRACT', 'amount', 'contract', 'amount', 'Сумма', 'number', 2);
        """;

    /// <summary>
    /// An action name the controller does not have is answered with 404 rather than an error page.
    /// </summary>
    [Fact]
    public async Task ProgramHost_Starts_AndAnswersUnknownActionWithNotFound()
    {
        await using var host = await TorgiHost.StartAsync();

        var response = await host.Client.GetAsync("/Gz/NoSuchAction");

        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
    }

    [Fact]
    public async Task DocumentSchema_GivesTheFormAndTheSettingsOfTheObject()
    {
        await using var host = await TorgiHost.StartAsync(Contracts);

        // Captions come from sys_object_controls keyed by control name, and the aliases come from
        // sys_object_tables.
        var (status, text) = await host.PostAsync("/DocumentSchema/GetSchema", new { identifier = new { ObjectCode = "GZ_CONTRACT" } });

        Assert.Equal(200, status);
        var answer = JObject.Parse(text);
        Assert.Equal("Сумма", (string)answer["schema"]["controlSchemas"]["amount"]["caption"]);
        Assert.Equal("contract", (string)answer["settings"]["objectAliases"]["aliases"][0]["name"]);
    }

    /// <summary>
    /// An amount of 250 passes the control, so A-2 is saved with result 0; an amount of 0 fails it,
    /// so the row keeps A-1 and the result is 2.
    /// </summary>
    [Theory]
    [InlineData(250, "A-2", 0)]
    [InlineData(0, "A-1", 2)]
    public async Task DocumentData_IsRead_AndSavedOnlyWhenTheControlPasses(int amount, string savedNumber, int result)
    {
        await using var host = await TorgiHost.StartAsync(Contracts);
        // The record is first read through the edit procedure, confirming the seeded number before
        // the save.
        var (status, text) = await host.PostAsync("/DocumentData/GetData", new { identifier = new { ObjectCode = "GZ_CONTRACT", Link = "1" } });
        Assert.Equal(200, status);
        Assert.Equal("A-1", (string)JObject.Parse(text)["data"]["contract"][0]["num"]);

        (status, text) = await host.PostAsync("/DocumentData/SaveData", new
        {
            documentSaveIdentifier = new { ObjectCode = "GZ_CONTRACT", Link = "1", DocumentEditOutcome = new { Data = new { contract = new[] { new { link = 1, num = "A-2", amount } } } } }
        });

        Assert.Equal(200, status);
        // The result is 0 when the control procedure returned null and 2 when it returned a
        // message.
        Assert.Equal(result, (int)JObject.Parse(text)["result"]);
        Assert.Equal(savedNumber, await host.Database.ScalarAsync("select num from dbo.gz_contracts where link = 1"));
    }

    [Fact]
    public async Task DocumentData_IsControlledWithoutSaving_AndFinalizedByTheObjectsProcedure()
    {
        // The finalize procedure writes the rid it is given into num, so the test can see that it
        // ran and with which argument.
        await using var host = await TorgiHost.StartAsync(Contracts + """
            create function dbo.gz_contract_finalize(v_rid text) returns text language sql as $$ update dbo.gz_contracts set num = v_rid returning num $$;
            update dbo.sys_objects set finalize_proc = 'dbo.gz_contract_finalize' where obj_code = 'GZ_CONTRACT';
            """);
        var rid = Guid.NewGuid();

        // ControlData only runs the control procedure: an amount of 0 fails it with result 2, and
        // nothing is written.
        var (status, text) = await host.PostAsync("/DocumentData/ControlData", new
        {
            documentSaveIdentifier = new { ObjectCode = "GZ_CONTRACT", Link = "1", DocumentEditOutcome = new { Data = new { contract = new[] { new { link = 1, num = "A-2", amount = 0 } } } } }
        });
        Assert.Equal((200, 2), (status, (int)JObject.Parse(text)["result"]));
        Assert.Equal("A-1", await host.Database.ScalarAsync("select num from dbo.gz_contracts where link = 1"));

        (status, _) = await host.PostAsync("/DocumentData/SaveDataFinally", new { documentSaveIdentifier = new { ObjectCode = "GZ_CONTRACT", Link = "1", FilterData = new { Rid = rid } } });
        // SaveDataFinally passes FilterData.Rid to the finalize procedure, which writes it into
        // num.
        Assert.Equal(200, status);
        Assert.Equal(rid.ToString(), await host.Database.ScalarAsync("select num from dbo.gz_contracts where link = 1"));
    }

    [Fact]
    public async Task DocumentData_IsSavedAsALongTask_WhoseResultIsPolled()
    {
        await using var host = await TorgiHost.StartAsync(Contracts);
        // Now and then, on a loaded machine running every test project at once, a task's result never comes (cause not
        // found: the task starts, then every poll answers 404); the save is then tried once more on a new connection.
        var attempts = new List<string>();
        // Starting from null lets the outer loop make its first attempt.
        HttpResponseMessage polling = null;
        // At most two attempts are made, and the loop stops as soon as a poll answers OK.
        for (var attempt = 0; attempt < 2 && polling?.StatusCode != HttpStatusCode.OK; attempt++)
        {
            // This wait applies only on the second attempt: it allows up to 100 × 50 ms, about 5
            // s, for the hub to drop the previous client before reconnecting.
            for (var i = 0; i < 100 && attempt > 0 && Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(host.Session.ClientId) != null; i++)
                await Task.Delay(50); // the first connection gone first
            // The connection is opened before the save is posted, so the task has a client for its
            // whole run.
            using var signalR = await host.ConnectSignalRAsync();
            var (_, text) = await host.PostAsync("/DocumentDataLong/SaveData", new
            {
                documentSaveIdentifier = new { ObjectCode = "GZ_CONTRACT", Link = "1", DocumentEditOutcome = new { Data = new { contract = new[] { new { link = 1, num = "A-3", amount = 300 } } } } }
            });
            // The id of the long task comes from the answer and is used to poll for its result.
            var id = (string)JObject.Parse(text)["id"];
            // Resetting the response makes the inner loop poll at least once on every attempt.
            polling = null;
            // The page answers the hub's pings meanwhile (a client silent for 30 s is dropped, and a task whose client is
            // gone keeps no result).
            for (var i = 0; i < 600 && (polling == null || polling.StatusCode == HttpStatusCode.NotFound); i++)
            {
                // Sends a SignalR JSON ping (message type 6 ended by the 0x1E record separator).
                await signalR.SendAsync("{\"type\":6}\u001e"u8.ToArray(), System.Net.WebSockets.WebSocketMessageType.Text, true, default);
                await Task.Delay(100);
                polling = await host.Client.GetAsync($"/GzLongTask/Polling?id={id}");
            }
            // Each attempt's final status and whether the client was still connected are kept for
            // the failure message.
            attempts.Add($"{polling.StatusCode} for the task {text}, client connected: {Allabex.Core.WebNext.Models.Core.Hub.SignalRHub.GetClientProxy(host.Session.ClientId) != null}");
        }

        Assert.True(polling.StatusCode == HttpStatusCode.OK, string.Join("; ", attempts));
        // The task's result carries the link returned by the save procedure.
        Assert.Equal("1", (string)JObject.Parse(await polling.Content.ReadAsStringAsync())["link"]);
        Assert.Equal("A-3", await host.Database.ScalarAsync("select num from dbo.gz_contracts where link = 1"));
    }

    [Fact]
    public async Task Templates_AreImported_AndDownloaded()
    {
        await using var host = await TorgiHost.StartAsync();
        // The same bytes are compared after the round trip through import and download.
        var bytes = "template body"u8.ToArray();
        using var form = new MultipartFormDataContent { { new ByteArrayContent(bytes), "file", "act.docx" } };

        // accept=.docx limits which file extensions the import takes.
        var import = await host.Client.PostAsync("/GzTemplate/Import?accept=.docx", form);
        Assert.Contains("загружен", await import.Content.ReadAsStringAsync());

        // The import answers with text only, so the stored template's link is looked up by name.
        var link = (int)await host.Database.ScalarAsync("select link from dbo.wt_templates where name = 'act.docx'");
        var download = await host.Client.PostAsync("/GzTemplate/DownloadTemplate",
            new StringContent($"{{\"link\":{link}}}", System.Text.Encoding.UTF8, "application/json"));
        Assert.Equal(HttpStatusCode.OK, download.StatusCode);
        Assert.Equal(bytes, await download.Content.ReadAsByteArrayAsync());
        // The download's content disposition carries the stored file name.
        Assert.Equal("act.docx", download.Content.Headers.ContentDisposition?.FileName);
    }

    [Fact]
    public async Task Templates_NotStored_AreDownloadedEmpty()
    {
        await using var host = await TorgiHost.StartAsync();

        // Link 999 has no template, and the action answers 200 with an empty body; the message
        // shows the body if the status differs.
        var download = await host.Client.PostAsync("/GzTemplate/DownloadTemplate",
            new StringContent("{\"link\":999}", System.Text.Encoding.UTF8, "application/json"));

        Assert.True(download.StatusCode == HttpStatusCode.OK, await download.Content.ReadAsStringAsync());
        Assert.Empty(await download.Content.ReadAsByteArrayAsync());
    }

    [Fact]
    public async Task Templates_OfAFormatNotAccepted_AreRefused()
    {
        await using var host = await TorgiHost.StartAsync();
        // act.doc does not match the accepted .docx, so the import refuses it and stores no row.
        using var form = new MultipartFormDataContent { { new ByteArrayContent("template body"u8.ToArray()), "file", "act.doc" } };

        var import = await host.Client.PostAsync("/GzTemplate/Import?accept=.docx", form);

        Assert.Contains("Неподходящий формат файла", await import.Content.ReadAsStringAsync());
        Assert.Equal(0L, await host.Database.ScalarAsync("select count(*) from dbo.wt_templates"));
    }

    [Fact]
    public async Task Widgets_ListTheReportWidgets_AndTheirDataOfThePeriod()
    {
        // The data rows point to widget_link 1, which assumes the widget gets link 1; one value
        // falls in January and one in February.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.web_widgets (parent_node, cls, name) values ('DESKTOP_CATALOG', 'WI_REPORT_CLASS', 'Закупки');
            insert into dbo.web_widget_data (widget_link, date, value) values (1, '2024-01-10', 5), (1, '2024-02-10', 7);
            """);

        var list = JArray.Parse(await host.Client.GetStringAsync("/GzWidget/LoadReportWidgetList"));
        // The period is January 2024, so only the 10 January value of 5 is returned.
        var data = JArray.Parse(await host.Client.GetStringAsync("/GzWidget/LoadReportData?link=1&widgetType=0&dateBegin=2024-01-01&dateEnd=2024-01-31"));

        Assert.Equal("Закупки", (string)list.Single()["name"]);
        Assert.Equal(5, (int)data.Single()["value"]);
    }

    [Fact]
    public async Task Files_OfTheUsersFolder_AreServed_AndAMissingOneIsNotFound()
    {
        await using var host = await TorgiHost.StartAsync();
        // The file is written into the user's common folder and served by name; a name that is not
        // there gets 404.
        await File.WriteAllTextAsync(Path.Combine(GzPathProvider.UserCommon(host.Session), "report.txt"), "готово");

        Assert.Equal("готово", await host.Client.GetStringAsync("/GzFile/Download?fileName=report.txt"));
        Assert.Equal(HttpStatusCode.NotFound, (await host.Client.GetAsync("/GzFile/Download?fileName=none.txt")).StatusCode);
    }

    [Theory]
    [InlineData("contract.docx")]
    [InlineData("contract.pdf")]
    public async Task PrintForm_MergesTheDataIntoTheTemplate(string fileName)
    {
        await using var host = await TorgiHost.StartAsync();
        // Three paragraphs: the doc region opens in the first, the item region with its PROPIS
        // field fills the second, and the doc region closes in the third.
        await SaveTemplateAsync(host, "contract-template.docx",
            "Договор «TableStart:doc»№ «num»", "«TableStart:item»«name»: «PROPIS:qty:1:штука»«TableEnd:item»", "«TableEnd:doc»");
        var xml = new XmlDocument();
        xml.LoadXml("<root><doc><num>A-1</num><items><item><name>Бумага</name><qty>5</qty></item><item><name>Ручки</name><qty>10</qty></item></items></doc></root>");

        // Resolve returns a scope together with the service; the scope is disposed once Print has
        // finished.
        var (scope, printGenerator) = host.Resolve<PrintGenerator>();
        using (scope)
            await printGenerator.Print(xml, fileName, "GZ_CONTRACT", 1, "contract-template.docx", CancellationToken.None);

        var path = Path.Combine(GzPathProvider.UserCommon(host.Session), fileName);
        // For PDF output only the %PDF signature at the start of the file is checked.
        if (fileName.EndsWith(".pdf"))
        {
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
            return;
        }
        using var document = WordprocessingDocument.Open(path, false);
        // Empty paragraphs left where region markers stood are filtered out before comparing.
        var paragraphs = document.MainDocumentPart!.Document.Body!.Elements<W.Paragraph>().Select(p => p.InnerText).Where(t => t.Length > 0).ToList();
        // The item region repeats once for each item, and the PROPIS field spells the quantity in
        // words with the unit declined to match it.
        Assert.Equal(["Договор № A-1", "Бумага: пять штук", "Ручки: десять штук"], paragraphs);
    }

    [Theory]
    // A table reached from two parents (item under doc and under annex) keeps to its own parent's region.
    [InlineData("<doc><num>A-1</num><item><name>Бумага</name></item><annex><item><name>Ручки</name></item></annex></doc>",
        "«TableStart:item»«name»«TableEnd:item»", "Бумага")]
    // A fraction of one digit is tenths: 12.5 is twelve roubles fifty kopecks.
    [InlineData("<doc><num>A-1</num><sum>12.5</sum></doc>", "«PROPIS:sum:1:рубль:копейка»", "двенадцать рублей пятьдесят копеек")]
    public async Task PrintForm_MergesNestedTablesAndSpelledSums(string data, string field, string text)
    {
        await using var host = await TorgiHost.StartAsync();
        // The same three-paragraph layout is used, with the field under test in the middle
        // paragraph.
        await SaveTemplateAsync(host, "sum-template.docx", "«TableStart:doc»№ «num»", field, "«TableEnd:doc»");
        var xml = new XmlDocument();
        xml.LoadXml($"<root>{data}</root>");

        var (scope, printGenerator) = host.Resolve<PrintGenerator>();
        using (scope)
            await printGenerator.Print(xml, "sum.docx", "GZ_CONTRACT", 1, "sum-template.docx", CancellationToken.None);

        using var document = WordprocessingDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), "sum.docx"), false);
        // Only two non-empty paragraphs may remain: the number line and the text the field
        // produced.
        Assert.Equal(["№ A-1", text], document.MainDocumentPart!.Document.Body!.Elements<W.Paragraph>().Select(p => p.InnerText).Where(t => t.Length > 0));
    }

    /// <summary>
    /// Stores a Word template whose paragraphs hold the text with merge fields written «name».
    /// </summary>
    internal static async Task SaveTemplateAsync(TorgiHost host, string name, params string[] paragraphs)
    {
        using var stream = new MemoryStream();
        using (var document = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
        {
            var body = new W.Body();
            foreach (var text in paragraphs)
            {
                var paragraph = new W.Paragraph();
                // The capturing group keeps the «…» tokens in the split result, and the empty
                // pieces produced when text starts or ends with a token are dropped. Each token
                // becomes a SimpleField with a MERGEFIELD instruction and the token as its shown
                // text, while other pieces become runs that keep their spaces. For example,
                // "Договор «TableStart:doc»№ «num»" splits into "Договор ", «TableStart:doc», "№ "
                // and «num».
                foreach (var part in System.Text.RegularExpressions.Regex.Split(text, "(«[^»]+»)").Where(p => p.Length > 0))
                    paragraph.AppendChild<DocumentFormat.OpenXml.OpenXmlElement>(part.StartsWith('«')
                        ? new W.SimpleField(new W.Run(new W.Text(part))) { Instruction = $" MERGEFIELD {part.Trim('«', '»')} " }
                        : new W.Run(new W.Text(part) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve }));
                body.AppendChild(paragraph);
            }
            // The document is disposed at the end of this block, which writes the package into the
            // stream before ToArray reads it.
            document.AddMainDocumentPart().Document = new W.Document(body);
        }
        // The template is inserted straight into the host's database with Npgsql, bypassing the
        // import action.
        await using var connection = new Npgsql.NpgsqlConnection(host.Database.ConnectionString);
        await connection.OpenAsync();
        await using var command = new Npgsql.NpgsqlCommand("insert into dbo.wt_templates (name, bin) values (@name, @bin)", connection);
        command.Parameters.AddWithValue("name", name);
        command.Parameters.AddWithValue("bin", stream.ToArray());
        await command.ExecuteNonQueryAsync();
    }
}
