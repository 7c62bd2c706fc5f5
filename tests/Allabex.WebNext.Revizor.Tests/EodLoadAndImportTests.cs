using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// Jobs of the exchange (047) on the audit host, with data made for them.
/// </summary>
public sealed partial class ProgramTests
{
    /// <summary>The hub's messages of a line of its event stream (one or more, each ended by 0x1E).</summary>
    private static IEnumerable<JsonNode> Messages(string line) => line["data: ".Length..].Split('\u001e', StringSplitOptions.RemoveEmptyEntries).Select(m => JsonNode.Parse(m)!);

    /// <summary>A page's connection to the host's hub (/signalr), its event stream read line by line.</summary>
    private static async Task<StreamReader> ConnectHubAsync(HttpClient client)
    {
        var token = JsonNode.Parse(await (await client.PostAsync("signalr/negotiate?negotiateVersion=1", null)).Content.ReadAsStringAsync())!["connectionToken"]!.GetValue<string>();
        var events = new HttpRequestMessage(HttpMethod.Get, "signalr?id=" + token);
        events.Headers.Accept.ParseAdd("text/event-stream");
        var stream = await client.SendAsync(events, HttpCompletionOption.ResponseHeadersRead);
        var reader = new StreamReader(await stream.Content.ReadAsStreamAsync());
        await client.PostAsync("signalr?id=" + token, new StringContent("{\"protocol\":\"json\",\"version\":1}\u001e"));
        while ((await reader.ReadLineAsync())?.StartsWith("data: {}") == false) { }
        return reader;
    }

    private static string EodSql => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../047_AllabexWebNextEOD/sql/eod.sql"));

    /// <summary>
    /// A file of the attachments storage the session's database names (IMAGES: the gRPC storage, the stand-in) is
    /// sent by EOD/LoadFile: the gRPC loader failed to be made (no delegation token generator on this host) and took
    /// no plain settings; mended in 045's ImagesProviderModule and ImagesLoaderInitializer.
    /// </summary>
    [Fact]
    public async Task EodFileOfTheDatabasesGrpcStorageIsLoaded()
    {
        var root = Directory.CreateDirectory(Path.Combine(m_dataPath, "storage")).FullName;
        var (storage, address) = await StorageServiceStub.StorageServer.StartAsync(root);
        await using var _ = storage;
        var id = Guid.NewGuid().ToString("N");
        File.WriteAllText(Path.Combine(root, id + ".data"), "%PDF-104");
        File.WriteAllText(Path.Combine(root, id + ".json"), $"{{\"Name\":\"104.pdf\",\"Size\":8,\"HashFunction\":\"MD5\",\"Hash\":\"{Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData("%PDF-104"u8.ToArray()))}\"}}");
        await WithAppDatabase(EodSql + "; insert into dbo.sys_obj_settings values ('IMAGES', 'STORAGE_TYPE', -1, 'Grpc'), ('IMAGES', 'STORAGE_ADDRESS', -1, @address);"
            + " grant select on all tables in schema dbo to public", [new Npgsql.NpgsqlParameter("address", address)], async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });

            Assert.Equal("%PDF-104", await client.GetStringAsync("EOD/LoadFile?fileName=" + id));
        });
    }

    /// <summary>
    /// A running import (StartImport, its session id told over the host's hub) is cancelled (CancelAllImports): the
    /// document being saved (its insert held by a lock on the table) is kept, the next file is not imported, the progress says
    /// so; the import then gone, a cancel answers «Import model is null».
    /// </summary>
    [Fact]
    public Task RunningImportIsCancelled() => WithAppDatabase(EodSql
        + "; insert into dbo.eod_protocols values ('IMP', 'PAY', 2, 'Загрузка', null, '*.xml', null, false, null); grant select, insert on all tables in schema dbo to public", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        foreach (var n in new[] { "501", "502" })
            await client.PostAsync($"EODImport/UploadFile?qqfilename={n}.xml&qqpartindex=0&qqtotalparts=1&taskId=t5",
                new MultipartFormDataContent { { new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes($"<pay n=\"{n}\"/>")), "qqfile", n + ".xml" } });
        using var reader = await ConnectHubAsync(client);
        var database = $"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}";
        await using var db = new Npgsql.NpgsqlConnection(database);
        await db.OpenAsync();
        await using var lockTable = await db.BeginTransactionAsync();
        await new Npgsql.NpgsqlCommand("lock table dbo.eod_documents in exclusive mode", db, lockTable).ExecuteNonQueryAsync();

        var import = client.PostAsJsonAsync("EODImport/StartImport", new { objCode = "PAY", importProtocolCode = "IMP", files = new[] { "501.xml", "502.xml" }, taskId = "t5", EodID = "e5" });
        string line;
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        while (!(line = await reader.ReadLineAsync(timeout.Token) ?? "").Contains("EODBeginImport")) { }
        var session = Messages(line).First(m => m["target"]?.GetValue<string>() == "EODBeginImport")["arguments"]![0]!["SessionID"]!.GetValue<string>();
        await using (var watch = new Npgsql.NpgsqlConnection(database))
        {
            await watch.OpenAsync();
            while (Convert.ToInt64(await new Npgsql.NpgsqlCommand($"select count(*) from pg_stat_activity where datname = '{name}' and wait_event_type = 'Lock'", watch).ExecuteScalarAsync()) == 0)
                await Task.Delay(100, timeout.Token); // the first document's insert waits for the lock
        }
        var cancelled = await client.PostAsync("EODImport/CancelAllImports?sessionIDs=" + session, null);
        await lockTable.CommitAsync();
        await import;
        var progress = JsonNode.Parse(await client.GetStringAsync("EODImport/GetImportProgress?sessionId=" + session))!;
        var again = await (await client.PostAsync("EODImport/CancelImport?sessionId=" + session, null)).Content.ReadAsStringAsync();

        Assert.True(cancelled.IsSuccessStatusCode);
        Assert.Equal("<p>Загружено документов: 1 из 2</p><ul><li>Загрузка прервана</li></ul>", progress["result"]!["htmlResult"]!["htmlBody"]!.GetValue<string>());
        Assert.Equal("501", await new Npgsql.NpgsqlCommand("select string_agg(link, ',') from dbo.eod_documents", db).ExecuteScalarAsync());
        Assert.Contains("Import model is null", again);
    });

    /// <summary>
    /// Documents fetched from a service's address (EODImport/LoadFromService) in the background: the page connected to
    /// the host's hub is told the task's result (BackgroundTaskCallback); it was sent to the web core's hub only, which
    /// this host does not map, and was lost (mended in 047's LoadFromServiceUriBackgroundTask).
    /// </summary>
    [Fact]
    public async Task DocumentsLoadedFromAServiceTellThePageTheResult()
    {
        var source = WebApplication.CreateBuilder().Build();
        source.Urls.Add("http://127.0.0.1:0");
        source.MapGet("/docs/301", () => Results.Text("<pay n=\"301\"/>"));
        await source.StartAsync();
        await using var _ = source;
        await WithAppDatabase(EodSql + "; insert into dbo.eod_protocols values ('IMP', 'PAY', 2, 'Загрузка', null, '*.xml', null, false, null); grant select, insert on all tables in schema dbo to public", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            using var reader = await ConnectHubAsync(client);

            var started = JsonNode.Parse(await (await client.PostAsJsonAsync("EODImport/LoadFromService", new { objCode = "PAY", importProtocolCode = "IMP", values = new[] { source.Urls.First() + "/docs/301" }, links = new[] { "301" } })).Content.ReadAsStringAsync())!;
            string line;
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            while (!(line = await reader.ReadLineAsync(timeout.Token) ?? "").Contains("\"result\"")) { }
            var callback = Messages(line).Select(m => m["arguments"]![0]!).First(a => a["result"] != null);

            Assert.Equal(started["sessionId"]!.GetValue<string>(), callback["sessionId"]!.GetValue<string>());
            Assert.Equal("<p>Загружено документов: 1 из 1</p>", callback["result"]!["HtmlBody"]!.GetValue<string>());
        });
    }
}
