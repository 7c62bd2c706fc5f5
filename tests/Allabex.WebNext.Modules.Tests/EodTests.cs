/*
 * Drives the EOD export, import, download, calendar and format endpoints of a host started over a
 * fresh database. That database is seeded with protocols, documents, object settings, routes and
 * licence keys. xUnit makes one instance per test, so each test gets its own temporary root,
 * database and host through InitializeAsync, and DisposeAsync removes them. The root holds the
 * Unload export folders, the Incomes upload folders and the out folder the server export writes
 * to. A loopback port is reserved up front so the host can be told the calendar address before
 * anything listens there.
 */
using System.Net;
using System.Text;
using Allabex.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Allabex.WebNext.Modules.Tests;

public partial class EodTests : IAsyncLifetime
{
    /// <summary>
    /// Set when the instance is built, so each test has its own root.
    /// </summary>
    private readonly string m_root = Directory.CreateTempSubdirectory("eod").FullName;
    private TestDatabase m_db;
    private TestHost m_host;
    // the production calendar's address as the host's settings give it (CommonUrls:ImportNsiCalendarDays)
    private readonly string m_calendar = "http://127.0.0.1:" + FreePort();

    /// <summary>
    /// Binding port 0 makes the OS pick a free port, which is read and released again when the
    /// listener is disposed on return. The port is only known to be free at that moment; a test's
    /// own web application binds it later.
    /// </summary>
    private static int FreePort()
    {
        using var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public async Task InitializeAsync()
    {
        m_db = await TestDatabase.CreateAsync("047_AllabexWebNextEOD/sql/eod.sql");
        // EXP exports PAY documents as '{link}.xml' with maket M1. EXS exports ACT signed with
        // 'ka=UC1;zkAll=K1'. IMP imports PAY from '*.xml'. K1 runs until tomorrow and K2 ended
        // yesterday, so route R1 passes the licence check and R2 fails. NASTR_EOD_EXPORT_DIR
        // points to root/out, where the BPMS export writes.
        await m_db.ExecuteAsync("""
            insert into dbo.eod_protocols values ('EXP', 'PAY', 1, 'Выгрузка', '{link}.xml', null, 'M1', false, null),
                ('EXS', 'ACT', 1, 'Выгрузка с подписью', '{link}.xml', null, null, true, 'ka=UC1;zkAll=K1'),
                ('IMP', 'PAY', 2, 'Загрузка платежей', null, '*.xml', null, false, null);
            insert into dbo.eod_documents values ('PAY', '101', '<pay n="101"/>'), ('PAY', '102', '<pay n="102"/>'), ('ACT', '7', '<act n="7"/>');
            insert into dbo.sys_obj_settings values ('PAY', 'TITLE', -1, 'Платежи'), ('NASTR_EOD_EXPORT_DIR', 'CHAR_VALUE', -1, @dir);
            insert into dbo.bpms_routes values ('R1', 'K1'), ('R2', 'K2');
            insert into dbo.sys_licence_sub_keys values ('K1', current_date + 1), ('K2', current_date - 1);
            """, new NpgsqlParameter("dir", Path.Combine(m_root, "out")));
        m_host = await TestHost.StartAsync(m_db, "--EOD:Root=" + m_root, "--CommonUrls:ImportNsiCalendarDays=" + m_calendar + "/calendar.csv");
    }

    /// <summary>
    /// The host goes first, so nothing still uses the database or the root when they are removed.
    /// </summary>
    public async Task DisposeAsync()
    {
        await m_host.DisposeAsync();
        await m_db.DisposeAsync();
        Directory.Delete(m_root, true);
    }

    private static StringContent Json(string json) => new(json, Encoding.UTF8, "application/json");

    /// <summary>The one export folder (its name is the export's session id) and its files.</summary>
    private (string SessionId, string[] Files) Export()
    {
        // Single throws unless Unload holds exactly one folder, so a caller must have run exactly
        // one export. Names are sorted so assertions don't depend on listing order.
        var folder = Directory.GetDirectories(Path.Combine(m_root, "Unload")).Single();
        return (Path.GetFileName(folder), Directory.GetFiles(folder).Select(Path.GetFileName).Order().ToArray());
    }

    [Fact]
    public async Task Documents_are_exported_to_files_for_download_and_the_result_is_kept_for_polling()
    {
        // Link 999 has no document, so only 101 and 102 are written, named 101.xml and 102.xml by
        // the '{link}.xml' template.
        var started = await m_host.Client.PostAsync("EODExport/ExportDocuments", Json("""{"exportDocumentObjects":[{"ObjectCode":"PAY","Links":["101","102","999"]}],"taskId":"t1","eodId":"e1","target":0}"""));
        var (sessionId, files) = Export();
        var state = JObject.Parse(await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId));
        // The first poll hands out the finished result; this second one is expected to answer 204
        // No Content.
        var again = await m_host.Client.GetAsync("EODExport/GetExportProgress?sessionId=" + sessionId);
        var maket = JObject.Parse(await m_host.PostAsync("EODExport/GetExportMaketCode", """{"protocolCode":"EXP"}"""));

        Assert.Equal(HttpStatusCode.OK, started.StatusCode);
        Assert.Equal(sessionId, (string)JObject.Parse(await started.Content.ReadAsStringAsync())["sessionID"]);
        Assert.Equal(["101.xml", "102.xml"], files);
        Assert.Equal("<pay n=\"101\"/>", File.ReadAllText(Path.Combine(m_root, "Unload", sessionId, "101.xml")));
        Assert.Equal(("e1", "<p>Выгружено файлов: 2</p>"), ((string)state["eodClientID"], (string)state["result"]!["htmlResult"]!["htmlBody"]));
        Assert.Equal($"EOD/DownloadFile?sessionId={sessionId}&fileName=101.xml", (string)state["result"]!["protocolResults"]![0]!["uri"]);
        Assert.Equal(HttpStatusCode.NoContent, again.StatusCode);
        Assert.Equal("M1", (string)maket["maketCode"]);
    }

    [Fact]
    public async Task Export_needing_signatures_waits_for_them_and_hands_out_the_signature_files()
    {
        await m_host.Client.PostAsync("EODExport/ExportDocuments", Json("""{"exportDocumentObjects":[{"ObjectCode":"ACT","Links":["7"]}],"eodId":"e2","target":0}"""));
        var sessionId = Allabex.Core.WebNext.Models.BackgroundTask.BackgroundTaskProvider.Handlers.Single(h => h.Value is Allabex.WebNext.EOD.Models.EODExportTaskModel).Key;
        // While waiting, the result is the signing request: ka UC1 and zk K1 from the EXS
        // settings, eachSignZK false for zkAll, and the files to sign.
        var toSign = JObject.Parse(await m_host.Client.GetStringAsync("EODExport/GetExportProgress?sessionId=" + sessionId))["result"]!;
        var signature = Convert.ToBase64String(Encoding.UTF8.GetBytes("signature of 7.xml"));
        // The indexed form field names bind to a list of signed files. The base64 signature is
        // written decoded as 7.xml.sig next to 7.xml.
        var signed = await m_host.Client.PostAsync("EODExport/ContinueExportAfterSign?sessionId=" + sessionId, new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["signedData[0].FileName"] = "7.xml", ["signedData[0].Signature"] = signature
        }));
        // A session with no export is answered with a body whose exceptionMessage names the
        // missing model.
        var unknown = JObject.Parse(await m_host.PostAsync("EODExport/ContinueExportAfterSign?sessionId=none", "{}"));

        Assert.Equal(("UC1", "K1", false, "7.xml"), ((string)toSign["ka"], (string)toSign["zk"], (bool)toSign["eachSignZK"], (string)toSign["dataForSign"]![0]!["file_name"]));
        Assert.Equal(HttpStatusCode.OK, signed.StatusCode);
        Assert.Equal(["7.xml", "7.xml.sig"], Export().Files);
        Assert.Equal("signature of 7.xml", File.ReadAllText(Path.Combine(m_root, "Unload", sessionId, "7.xml.sig")));
        Assert.Equal("Export model is null", (string)unknown["exceptionMessage"]);
    }

    [Fact]
    public async Task Bpms_export_to_the_server_folder_runs_only_for_a_route_with_a_valid_licence()
    {
        // K2 has expired, so R2 is refused with an empty session id and result 1. R1's K1 is still
        // valid, so that export writes 101.xml into the out folder and returns no htmlResult.
        var refused = JObject.Parse(await m_host.PostAsync("EODExport/BPMSExport", """{"routerCode":"R2","exportDocumentObjects":[{"ObjectCode":"PAY","Links":["101"]}]}"""));
        var run = JObject.Parse(await m_host.PostAsync("EODExport/BPMSExport", """{"routerCode":"R1","exportDocumentObjects":[{"ObjectCode":"PAY","Links":["101"]}]}"""));

        Assert.Equal((Guid.Empty, 1), ((Guid)refused["sessionID"], (int)refused["htmlResult"]!["result"]));
        Assert.StartsWith("Срок лицензии на маршрут R2 истек", (string)refused["htmlResult"]!["htmlBody"]);
        Assert.Null((string)run["htmlResult"]);
        Assert.Equal("<pay n=\"101\"/>", File.ReadAllText(Path.Combine(m_root, "out", "101.xml")));
    }

    [Fact]
    public async Task Uploaded_file_is_imported_as_a_document_and_its_upload_folder_removed()
    {
        async Task<JObject> Upload(string name, int part, string text)
        {
            var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes(text)), "qqfile", name } };
            // The name is escaped in the query, so '../201.xml' reaches the server intact and is
            // refused as critical.
            var response = await m_host.Client.PostAsync($"EODImport/UploadFile?qqfilename={Uri.EscapeDataString(name)}&qqpartindex={part}&qqtotalparts=2&taskId=t3", form);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        // The two parts join to '<pay n="201"/>': the first answers isChunked, the last success.
        var first = await Upload("201.xml", 0, "<pay n=");
        var last = await Upload("201.xml", 1, "\"201\"/>");
        var badName = await Upload("../201.xml", 0, "x");
        // No polling follows, so the document is stored by the time StartImport answers, and task
        // t3's folder under Incomes is gone by then.
        var started = await m_host.Client.PostAsync("EODImport/StartImport", Json("""{"objCode":"PAY","importProtocolCode":"IMP","files":["201.xml"],"taskId":"t3","EodID":"e3"}"""));

        Assert.Equal((true, true, true), ((bool)first["isChunked"], (bool)last["success"], (bool)badName["isCritical"]));
        Assert.Equal("Недопустимое имя файла", (string)badName["error"]);
        Assert.Equal(HttpStatusCode.OK, started.StatusCode);
        Assert.Equal("<pay n=\"201\"/>", await m_db.ScalarAsync("select content from dbo.eod_documents where link = '201'"));
        Assert.False(Directory.Exists(Path.Combine(m_root, "Incomes", "ivanov_t3")));
    }

    [Fact]
    public async Task Import_settings_are_read_from_the_protocol_and_object_settings()
    {
        Assert.Equal("IMP", await m_host.Client.GetStringAsync("EODImport/GetImportProtocolCode?objCode=PAY"));
        Assert.Equal("*.xml", await m_host.Client.GetStringAsync("EODImport/GetImportFileFilter?importProtocolCode=IMP"));
        Assert.Equal("Платежи", await m_host.Client.GetStringAsync("EODImport/GetImportTaskName?objCode=PAY"));
        Assert.Equal(HttpStatusCode.BadRequest, (await m_host.Client.GetAsync("EODImport/GetImportFileFilter?importProtocolCode=")).StatusCode);
    }

    [Fact]
    public async Task Holiday_calendar_and_service_documents_are_loaded_from_their_addresses()
    {
        // Serves the calendar and document 301 on the port the host was given.
        var source = WebApplication.CreateBuilder().Build();
        source.Urls.Add(m_calendar);
        // Of the 40 days listed for 2025, the two with an asterisk, 7* in March and 1* in
        // November, make the 2 shortened days (kind 'S'). The other 38, 31+ among them, make the
        // count of days off and holidays asserted below.
        source.MapGet("/calendar.csv", () => Results.Text("Год/Месяц,Январь,Февраль,Март,Апрель,Май,Июнь,Июль,Август,Сентябрь,Октябрь,Ноябрь,Декабрь\n" +
            "2025,\"1,2,3,4,5,6,7,8,11,12\",\"1,2\",\"1,2,7*\",\"5,6\",\"1,2,3\",\"7,8,11,12,13\",\"5,6\",\"2,3\",\"6,7\",\"4,5\",\"1*,2,3,4\",\"6,7,31+\"\n"));
        source.MapGet("/docs/301", () => Results.Text("<pay n=\"301\"/>"));
        await source.StartAsync();
        try
        {
            var loaded = JObject.Parse(await m_host.PostAsync("Holiday/Load", "{}"));
            // The links array gives the document link 301. The import runs in the background, so
            // the database is polled up to 300 times, 100 ms apart.
            var started = JObject.Parse(await m_host.PostAsync("EODImport/LoadFromService", $$"""{"objCode":"PAY","importProtocolCode":"IMP","values":["{{source.Urls.First()}}/docs/301"],"links":["301"]}"""));
            for (var i = 0; i < 300 && await m_db.ScalarAsync("select content from dbo.eod_documents where link = '301'") == null; i++)
                await Task.Delay(100);

            Assert.True(2L.Equals(await m_db.ScalarAsync("select count(*) from dbo.eod_holidays where kind = 'S'")), loaded.ToString());
            Assert.StartsWith("<p>Загружен календарь за 2025: выходных и праздничных дней 38, сокращенных дней 2", (string)loaded["htmlResult"]!["htmlBody"]);
            Assert.False(string.IsNullOrEmpty((string)started["sessionId"]));
            Assert.Equal("<pay n=\"301\"/>", await m_db.ScalarAsync("select content from dbo.eod_documents where link = '301'"));
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion fails.
            await source.StopAsync();
        }
    }

    [Fact]
    public async Task Export_files_are_downloaded_one_by_one_or_packed_in_a_zip()
    {
        var folder = Directory.CreateDirectory(Path.Combine(m_root, "Unload", "s1")).FullName;
        File.WriteAllText(Path.Combine(folder, "101.xml"), "<pay/>");

        var file = await m_host.Client.GetStringAsync("EOD/DownloadFile?sessionId=s1&fileName=101.xml");
        // A session id of '..' points outside Unload and is answered with 404.
        var outside = await m_host.Client.GetAsync("EOD/DownloadFile?sessionId=..&fileName=eod.sql");
        // The zip is read from memory; the last assertion checks that no s1.zip is left beside the
        // folder.
        using var zip = new System.IO.Compression.ZipArchive(new MemoryStream(await m_host.Client.GetByteArrayAsync("EOD/DownloadArchive?sessionId=s1")));
        var noExport = await m_host.Client.GetAsync("EOD/DownloadArchive?sessionId=s2");

        Assert.Equal("<pay/>", file);
        Assert.Equal((HttpStatusCode.NotFound, HttpStatusCode.NotFound), (outside.StatusCode, noExport.StatusCode));
        Assert.Equal("101.xml", zip.Entries.Single().FullName);
        Assert.False(File.Exists(folder + ".zip"));
    }

    [Fact]
    public async Task Formats_in_force_on_the_business_date_and_pdf_copies_are_served_and_a_storage_must_be_set_up()
    {
        // With business date 2024-03-01, F1 (ended 2023-12-31) is out of force and F2 (from
        // 2024-01-01, no end) is in, so only F2 is listed. Link 101 has stored PDF bytes and 102
        // has none, hence 404.
        await m_db.ExecuteAsync("""
            insert into dbo.sys_obj_settings values ('BUSINESS_PERIOD', 'CURRENT_DATE', 7, '2024-03-01');
            insert into dbo.eod_formats values ('PAY', 'F1', 'old', '2020-01-01', '2023-12-31'), ('PAY', 'F2', 'new', '2024-01-01', null);
            insert into dbo.eod_document_pdfs values ('PAY', '101', '\x255044462d');
            """);

        var formats = JArray.Parse(await m_host.Client.GetStringAsync("EOD/GetFormatIds?objCode=PAY"));
        var pdf = await m_host.Client.GetAsync("EOD/GetPdf?objCode=PAY&link=101");
        var noPdf = await m_host.Client.GetAsync("EOD/GetPdf?objCode=PAY&link=102");
        // The file storage is not set up in this host, so LoadFile answers with that exception
        // message.
        var noStorage = JObject.Parse(await (await m_host.Client.GetAsync("EOD/LoadFile?fileName=a.pdf")).Content.ReadAsStringAsync());

        Assert.Equal("F2", (string)formats.Single()["formatId"]);
        Assert.Equal(("%PDF-", "application/pdf"), (await pdf.Content.ReadAsStringAsync(), pdf.Content.Headers.ContentType?.MediaType));
        Assert.Equal(HttpStatusCode.NotFound, noPdf.StatusCode);
        Assert.Equal("Не инициализирован загрузчик файлов", (string)noStorage["exceptionMessage"]);
    }
}
