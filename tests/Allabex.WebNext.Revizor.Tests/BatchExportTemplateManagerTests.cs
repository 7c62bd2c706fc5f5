/*
 * Checks 051's batch export and print template manager as they run on the audit host. Each test
 * builds its database from ReportsSql and its own seed rows, signs in with the name
 * WithAppDatabase gives, then calls the endpoints in order and asserts on the JSON or HTML they
 * answer with.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// Both scripts are read from a sibling project five folders above the test binaries and joined
    /// by semicolons, so the seed runs as separate statements after them; the grant comes last, so
    /// it also covers tables the seed creates, such as acts.
    /// </summary>
    private static string ReportsSql(string seed) =>
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/print_templates.sql")) + ";"
        + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../051_AllabexWebNextReports/sql/reports.sql")) + ";" + seed
        + "; grant select, insert, update, delete on all tables in schema public to public";

    /// <summary>
    /// 051's batch export on 084: an act's print made for two documents gives a file each, named in the
    /// protocol with its correspondent; a file is downloaded by its protocol guid; an empty guid gets the
    /// controller's own message.
    /// </summary>
    [Fact]
    public Task ActsAreExportedPerCorrespondentAndDownloaded() => WithAppDatabase(ReportsSql("""
        create table acts (link varchar(10), corr_sname varchar(50), sum numeric);
        insert into acts values ('101', 'ООО Ромашка', 150), ('102', 'АО Василек', 20);
        insert into print_templates values (1, 'DOC_ACT', 'Акт', 'act.txt');
        insert into print_template_files values ('act.txt', convert_to(E'Акт {corr_sname}\n[data]\n{link}\t{sum}\n[/data]\n', 'UTF8'));
        insert into print_objects values ('DOC_ACT', 'select link, corr_sname, sum from acts where link = any(@links)')
        """), async (client, name) =>
    {
        // The sign-in's answer is not checked, so a failed sign-in shows only in the assertions
        // below.
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        var protocol = JsonNode.Parse(await (await client.PostAsJsonAsync("BatchExport/BatchMaketByCode", new { code = "DOC_ACT", links = new[] { "101", "102" } })).Content.ReadAsStringAsync())!["htmlBody"]!.GetValue<string>();
        // The lazy .*? pairs each fileGuid/fileName with the first cell after it, so one protocol
        // row gives a tuple such as (guid, "DOC_ACT_101.txt", "ООО Ромашка").
        var files = Regex.Matches(protocol, @"fileGuid='([^']+)',fileName='([^']+)'.*?<td[^>]*>([^<]+)</td>").Select(m => (Guid: m.Groups[1].Value, File: m.Groups[2].Value, Corr: m.Groups[3].Value)).ToList();
        // files[1] is the second link only because the protocol keeps the request's order, which
        // the first assertion checks.
        var second = await client.PostAsJsonAsync("BatchExport/DownloadBatch", new { fileGuid = files[1].Guid });
        var empty = await client.PostAsJsonAsync("BatchExport/DownloadBatch", new { fileGuid = Guid.Empty });

        Assert.Equal([("DOC_ACT_101.txt", "ООО Ромашка"), ("DOC_ACT_102.txt", "АО Василек")], files.Select(f => (f.File, f.Corr)));
        // The template's [data] block is repeated per row with its markers dropped, so link 102
        // gives "Акт АО Василек", then "102", a tab and "20".
        Assert.Equal("Акт АО Василек\n102\t20\n", await second.Content.ReadAsStringAsync());
        Assert.Equal(404, (int)empty.StatusCode);
        Assert.Equal("Файл не найден", await empty.Content.ReadAsStringAsync());
    });

    /// <summary>
    /// 051's print template manager on 084: two of the database's three template files are deleted and the
    /// one left is listed; an import with no file gets the controller's own message.
    /// </summary>
    [Fact]
    public Task TemplatesAreDeletedAndImportWantsAFile() => WithAppDatabase(ReportsSql("""
        insert into print_templates values (1, 'DOC_ACT', 'Акт', 'act.txt'), (2, 'DOC_OTHER', 'Другой', 'other.txt');
        insert into print_template_files values ('act.txt', convert_to('Акт', 'UTF8')), ('other.txt', convert_to('Другой', 'UTF8')), ('spare.txt', convert_to('Запасной', 'UTF8'))
        """), async (client, name) =>
    {
        await client.PostAsJsonAsync("AuthorizationManager/Authorize", new { login = name, password = "secret", profile = "main" });
        // spare.txt has no print_templates row and is sent with an empty code, so a bare template
        // file is deleted as well.
        var deleted = JsonNode.Parse(await (await client.PostAsJsonAsync("TemplateManager/DeleteTemplate",
            new { templates = new[] { new { name = "other.txt", code = "DOC_OTHER" }, new { name = "spare.txt", code = "" } } })).Content.ReadAsStringAsync())!["data"]!;
        // The multipart body carries only the "operation" field and no file part, which brings the
        // controller's refusal.
        var import = JsonNode.Parse(await (await client.PostAsync("TemplateManager/Import", new MultipartFormDataContent { { new StringContent("import"), "operation" } })).Content.ReadAsStringAsync())!;

        // Only act.txt remains listed, so both files were removed, not just the one with a
        // template row.
        Assert.Equal("[{\"name\":\"act.txt\",\"code\":\"DOC_ACT\"}]", deleted["outcome"]!["templates"]!.ToJsonString());
        Assert.Equal("Шаблон 'other.txt' удален\nШаблон 'spare.txt' удален\n", deleted["logMessage"]!.GetValue<string>());
        Assert.Equal("Ошибка загрузки файла", import["message"]!.GetValue<string>());
    });
}
