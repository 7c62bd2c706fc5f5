/*
 * Checks the file archive's card relations, the preparation of cards from documents and report
 * packs, and the archive commands added to a form toolbar. Each test builds its own databases from
 * SQL scripts and its own host, both disposed by await using. The Voucher endpoints are run on a
 * host started with no database.
 */
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

public class FileArchiveTests
{
    [Fact]
    public async Task Cards_are_related_checked_and_unrelated()
    {
        await using var db = await TestDatabase.CreateAsync("048_AllabexWebNextFileArchive/sql/filearchive.sql");
        await db.ExecuteAsync("insert into dbo.fa_ecards values (1, 'Договор 5', null), (2, 'Скан договора', 1), (3, 'Приложение', 1)");
        await using var host = await TestHost.StartAsync(db);

        // Relating card 1 to itself makes no relation, so related links 2, 3 and 1 give two: 1-2
        // and 1-3.
        var added = JObject.Parse(await host.PostAsync("FileArchiveRelation/Add", """{"parentEcardLinks":[1],"relatedEcardLinks":[2,3,1]}"""));
        var parents = JObject.Parse(await host.PostAsync("FileArchiveRelation/Check", """{"ecardLink":2}"""));
        // Keys are parent links and values the related links to drop. Removing 1-2 leaves only
        // 1-3, hence the final count of 1.
        var deleted = JObject.Parse(await host.PostAsync("FileArchiveRelation/Delete", """{"relationDictionary":{"1":[2]}}"""));
        var after = JObject.Parse(await host.PostAsync("FileArchiveRelation/Check", """{"ecardLink":2}"""));

        Assert.Equal("<p>Создано связей: 2</p>", (string)added["htmlBody"]);
        Assert.Equal((1, "<p>Родительские карточки:</p><ul><li>Договор 5</li></ul>"), ((int)parents["result"], (string)parents["htmlBody"]));
        Assert.Equal(0, (int)deleted["errorID"]);
        Assert.Equal("<p>Родительских карточек нет</p>", (string)after["htmlBody"]);
        Assert.Equal(1L, await db.ScalarAsync("select count(*) from dbo.fa_ecard_relations"));
    }

    [Fact]
    public async Task Failed_unrelating_is_answered_with_an_error_result()
    {
        await using var db = await TestDatabase.CreateAsync("048_AllabexWebNextFileArchive/sql/filearchive.sql");
        await using var host = await TestHost.StartAsync(db);

        // An empty body carries no relation dictionary, and the failure comes back in the body as
        // errorID 1 with a message.
        var deleted = JObject.Parse(await host.PostAsync("FileArchiveRelation/Delete", "{}"));

        Assert.Equal((1, "Ошибка удаления связей"), ((int)deleted["errorID"], (string)deleted["outputMessage"]));
    }

    [Fact]
    public async Task Cards_are_prepared_one_per_document_from_its_files()
    {
        await using var host = await TestHost.StartAsync(null);

        // Files are grouped by DocLink: a.pdf and c.pdf share 10, giving card 'Счета (10)' with
        // CORR 301 from a.pdf. docLinkList holds each link once, in first-seen order: 10, 11.
        var cards = JObject.Parse(await host.PostAsync("Voucher/PrepareFilesAndCardsFromDocuments", """
            {"objCode":"INVOICE","name":"Счета","files":[{"FileName":"a.pdf","FilePath":"s/a.pdf","DocLink":"10","Corr":"301"},
             {"FileName":"b.pdf","FilePath":"s/b.pdf","DocLink":"11"},{"FileName":"c.pdf","FilePath":"s/c.pdf","DocLink":"10"}]}
            """));
        // An empty file list is answered with isError and a message.
        var empty = JObject.Parse(await host.PostAsync("Voucher/PrepareFilesAndCardsFromDocuments", """{"objCode":"INVOICE","name":"Счета","files":[]}"""));

        Assert.Equal(("INVOICE", "Счета (10)", "s/a.pdf,s/c.pdf", "301"), ((string)cards["cardType"], (string)cards["ecards"]![0]!["name"],
            string.Join(",", cards["ecards"]![0]!["files"]!.Values<string>()), (string)cards["ecards"]![0]!["attributes"]!["CORR"]));
        Assert.Equal(["10", "11"], cards["docLinkList"]!.Values<string>());
        Assert.Equal((true, "Ошибка при подготовке карточек из документов"), ((bool)empty["isError"], (string)empty["message"]));
    }

    [Fact]
    public async Task Pack_of_reports_makes_a_card_per_report_file_and_fails_softly_on_a_missing_one()
    {
        var cache = Directory.CreateTempSubdirectory("reports").FullName;
        try
        {
            File.WriteAllText(Path.Combine(cache, "Баланс.xlsx"), "x");
            await using var host = await TestHost.StartAsync(null);
            // JsonConvert.ToString quotes and escapes the path so it fits in the JSON. Three
            // dollar signs let the JSON's closing '}}' stand as literal text.
            var cacheJson = Newtonsoft.Json.JsonConvert.ToString(cache);

            var cards = JObject.Parse(await host.PostAsync("Voucher/PackPrepareFilesAndCards", $$$"""{"isDoc":false,"reports":{"cache":{{{cacheJson}}},"links":["Баланс.xlsx"]}}"""));
            // A report missing from the cache fails with 400 and a message rather than a card.
            var missing = await host.Client.PostAsync("Voucher/PackPrepareFilesAndCards", new StringContent($$$"""{"isDoc":false,"reports":{"cache":{{{cacheJson}}},"links":["Нет.xlsx"]}}""", System.Text.Encoding.UTF8, "application/json"));

            Assert.Equal(("REPORT", "Баланс"), ((string)cards["cardType"], (string)cards["ecards"]![0]!["name"]));
            Assert.Equal(System.Net.HttpStatusCode.BadRequest, missing.StatusCode);
            Assert.Contains("Ошибка при пакетной подготовке карточек", await missing.Content.ReadAsStringAsync());
        }
        finally
        {
            Directory.Delete(cache, true);
        }
    }

    [Theory]
    [InlineData(true, new[] { "Сохранить", "Архив" })]
    [InlineData(false, new[] { "Сохранить" })]
    public async Task Form_toolbar_gets_the_commands_of_the_archive_database_when_one_is_connected(bool archiveConnected, string[] buttons)
    {
        await using var db = await TestDatabase.CreateAsync("087_AllabexCore/sql/toolbar.sql");
        await using var archive = await TestDatabase.CreateAsync("087_AllabexCore/sql/toolbar.sql");
        await db.ExecuteAsync("insert into dbo.toolbar_buttons (obj_code, code, name, orders) values ('PAY', 'SAVE', 'Сохранить', 1)");
        await archive.ExecuteAsync("insert into dbo.toolbar_buttons (obj_code, code, parent_code, name) values ('PAY', 'FA', null, 'Архив'), ('PAY', 'FA_CARD', 'FA', 'Карточка')");
        await using var host = await TestHost.StartAsync(db);
        // Only with the archive database connected as an alternative data source are its buttons
        // added.
        if (archiveConnected)
            host.Session.AlternativeDataSources.Add(new Allabex.Core.Data.DataSource(archive.Settings) { ComplexId = 37 });

        var tree = (JArray)JObject.Parse(await host.PostAsync("FileArchiveToolbar/LoadOutcome", """{"identifier":{"objectCode":"PAY"}}"""))["treeOutcome"]!["tree"]!;

        Assert.Equal(buttons, tree.Select(node => (string)node["data"]!["name"]!));
        // When the archive database is connected, the last node is Архив and its first child is
        // Карточка. Otherwise Сохранить is last and has no children, so FirstOrDefault gives null.
        Assert.Equal(archiveConnected ? "Карточка" : null, (string)tree.Last!["children"]!.FirstOrDefault()?["data"]!["name"]);
    }
}
