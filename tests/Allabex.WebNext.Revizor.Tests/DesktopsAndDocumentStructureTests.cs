using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// 045's desktops and document structures on the audit host (045/sql/desktops.sql, doc_structure.sql).
/// </summary>
public sealed partial class ProgramTests
{
    private const string Grants = "; grant select, insert, update, delete on all tables in schema dbo to public; grant usage on all sequences in schema dbo to public";

    private static object Desktop(string name) => new
    {
        changes = new
        {
            Desktop = new[] { "null", $"'{name}'", "7", "null", "null", "0", "'d-1'", "null" },
            Items = new[] { new[] { "1", "null", "'Документы'", "null", "'UNGROUP_CODE'", "null", "null", "null", "stretch" } },
            Widgets = new[] { new[] { "5", "'O''Brien'" } }
        }
    };

    /// <summary>
    /// Two desktops saved from the page's rows of SQL literals (DesktopGroup/SaveChanges) are opened with their values
    /// (a group's background mode written as its member's name); a link that is no number opens no picture.
    /// </summary>
    [Fact]
    public Task DesktopsAreSavedAndOpened() => WithAppDatabase(CoreSql("desktops.sql") + Grants, async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var first = JsonNode.Parse(await Post(client, "DesktopGroup/SaveChanges", Desktop("Мой стол")))!["link"]!.GetValue<int>();
        var second = JsonNode.Parse(await Post(client, "DesktopGroup/SaveChanges", Desktop("Второй")))!["link"]!.GetValue<int>();
        var opened = JsonNode.Parse(await Post(client, "DesktopGroup/GetDesktop", new { link = second.ToString() }))!;

        Assert.NotEqual(first, second);
        Assert.Equal("Второй", opened["name"]!.GetValue<string>());
        Assert.Equal("Stretch", opened["items"]![0]![8]!.GetValue<string>());
        Assert.Equal("O'Brien", opened["widgets"]![0]![1]!.GetValue<string>());
        Assert.Equal("", await Post(client, "DesktopGroup/LoadImage", new { link = "первый" }));
    });

    /// <summary>
    /// The user's desktops are listed, two renamed at once and exported as an archive (Desktop); a jars file that is
    /// no JSON is refused with the controller's answer.
    /// </summary>
    [Fact]
    public Task DesktopsAreListedRenamedAndExported() => WithAppDatabase(CoreSql("desktops.sql") + Grants
        + "; insert into dbo.desktops (name, owner_link) select 'Стол ' || n, (select id from dbo.sys_users) from generate_series(1, 2) n", async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var list = JsonNode.Parse(await Post(client, "Desktop/GetDesktopList", new { }))!["desktops"]!.AsArray();
        var links = list.Select(d => d!["link"]!.GetValue<int>().ToString()).ToArray();
        var renamed = await Post(client, "Desktop/Rename", new { links, name = "Общий" });
        var after = JsonNode.Parse(await Post(client, "Desktop/GetDesktopList", new { }))!["desktops"]!.AsArray();
        using var form = new MultipartFormDataContent { { new StringContent("Общий"), "archiveName" }, { new StringContent(links[0]), "links" }, { new StringContent(links[1]), "links" } };
        var archive = await (await client.PostAsync("Desktop/Export", form)).Content.ReadAsByteArrayAsync();
        using var jars = new MultipartFormDataContent { { new ByteArrayContent("{}"u8.ToArray()), "file", "jars.txt" } };
        var refused = await (await client.PostAsync("Desktop/ImportJarsFromFile", jars)).Content.ReadAsStringAsync();

        Assert.Equal(["Стол 1", "Стол 2"], list.Select(d => d!["name"]!.GetValue<string>()));
        Assert.Equal("true", renamed);
        Assert.All(after, d => Assert.Equal("Общий", d!["name"]!.GetValue<string>()));
        using var zip = new System.IO.Compression.ZipArchive(new MemoryStream(archive));
        Assert.Equal(2, zip.Entries.Count(e => e.Name.EndsWith(".Общий.desktop")));
        Assert.Equal("[\"ERROR\",\"\"]", refused);
    });

    /// <summary>
    /// The structure of two objects is unloaded (UnloadDocStructure): their entries, tables and controls as text, and
    /// with their procedures' source an archive; a request naming no object gets the controller's validation answer.
    /// </summary>
    [Fact]
    public Task DocumentStructureIsUnloaded() => WithAppDatabase(ObjectsSql() + ";" + CoreSql("doc_structure.sql")
        + "; update dbo.sys_users set is_general_admin = true; insert into dbo.sys_objects (obj_code, title) values ('TOWNS', 'Города'), ('RIVERS', 'Реки');"
        + " insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('TOWNS', 1, 'town', 'link');"
        + " create function dbo.rivers_list() returns table (link integer) language sql as $$ select 1 $$" + Grants, async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var text = await Post(client, "UnloadDocStructure/UnloadDocStructure", new { objectLinks = new[] { "TOWNS", "RIVERS" } });
        await using (var connection = new Npgsql.NpgsqlConnection($"Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"};Database={name}"))
        {
            await connection.OpenAsync();
            await new Npgsql.NpgsqlCommand("update dbo.sys_objects set list_proc = 'dbo.rivers_list' where obj_code = 'RIVERS'", connection).ExecuteNonQueryAsync();
        }
        var zipped = await client.PostAsJsonAsync("UnloadDocStructure/UnloadDocStructure", new { objectLinks = new[] { "TOWNS", "RIVERS" } });
        var refused = await client.PostAsJsonAsync("UnloadDocStructure/UnloadDocStructure", new { });

        Assert.Contains("OBJECT TOWNS: Города\n", text);
        Assert.Contains("  table 1: town, key link", text);
        Assert.Contains("OBJECT RIVERS: Реки", text);
        using var zip = new System.IO.Compression.ZipArchive(await zipped.Content.ReadAsStreamAsync());
        Assert.Contains(zip.Entries, e => e.Name.EndsWith("_rivers_list.sql"));
        Assert.Equal(System.Net.HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("objectLinks", await refused.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// The extra data sources of the database are listed as the navigator's folders (AltDataSources/Get), one is
    /// connected and its navigator's nodes come with the source's prefix; an unknown source is answered so.
    /// </summary>
    [Fact]
    public Task ExtraDataSourceIsConnectedAndItsNavigatorRead()
    {
        var host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        var sql = Path.Combine(AppContext.BaseDirectory, "../../../../../087_AllabexCore/sql/navigator.sql");
        return WithAppDatabase(File.ReadAllText(sql) + ";" + CoreSql("data_sources.sql")
            + $"; insert into dbo.data_sources (id, name, complex_id, connection) select n, 'Архив ' || n, n + 3, 'DataSourceType=PostgreSql;Host={host};Database=' || current_database() from generate_series(1, 2) n;"
            + " insert into dbo.navigator_nodes (link, code, name, is_fold) values ('10', 'DOCS', 'Документы', true); insert into dbo.navigator_access values (@login, '10', 1)" + Grants, async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var sources = JsonNode.Parse(await client.GetStringAsync("AltDataSources/Get"))!;
            var tree = JsonNode.Parse(await Post(client, "AltDataSources/LoadAdditionalNavigatorTree", new { id = 2 }))!;
            var unknown = JsonNode.Parse(await Post(client, "AltDataSources/LoadAdditionalNavigatorTree", new { id = 9 }))!;

            Assert.Equal(["1:4", "2:5"], sources["data"]!.AsArray().Select(n => n!["link"]!.GetValue<string>()));
            Assert.Equal("Документы", tree["data"]![0]!["text"]!.GetValue<string>());
            Assert.Equal("Источник данных: 9 не найден", unknown["message"]!["text"]!.GetValue<string>());
        });
    }

    /// <summary>
    /// An exported routes' file is downloaded by its export session and name (BPMNExim/DownloadExportFile), a name
    /// with no file is answered «Файл не найден»; exporting routes asks the licence server of LicensingService:Url (the one
    /// the start asks) for the BPMN licence, whose refusal is the answer.
    /// </summary>
    [Fact]
    public async Task BpmnExportIsLicensedAndItsFilesDownloaded()
    {
        await using var licences = WebApplication.CreateBuilder(["--urls=http://127.0.0.1:0"]).Build();
        licences.MapGet("/lic", () => Results.Text("не активирован на сервере LicensingService:Url", statusCode: 403));
        await licences.StartAsync();
        var root = Path.Combine(m_dataPath, "eod");
        var session = Guid.NewGuid().ToString("N");
        Directory.CreateDirectory(Path.Combine(root, "Unload", session));
        await File.WriteAllTextAsync(Path.Combine(root, "Unload", session, "route.xml"), "<bpmn/>");
        await WithAppDatabase("", async (client, name) =>
        {
            await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
            var file = await client.GetStringAsync($"BPMNExim/DownloadExportFile?sessionId={session}&fileName=route.xml");
            var missing = await client.GetAsync($"BPMNExim/DownloadExportFile?sessionId={session}&fileName=other.xml");
            var refused = await Post(client, "BPMNExim/ExportRouter", new { objCode = "ROUTES", values = new[] { new[] { "Маршрут", "1" }, new[] { "Второй", "2" } } });

            Assert.Equal("<bpmn/>", file);
            Assert.Equal((System.Net.HttpStatusCode.NotFound, "Файл не найден"), (missing.StatusCode, await missing.Content.ReadAsStringAsync()));
            Assert.Contains("не активирован на сервере LicensingService:Url", refused);
        }, "--EOD:Root=" + root, "--LicensingService:Url=" + licences.Urls.First() + "/lic");
    }
}
