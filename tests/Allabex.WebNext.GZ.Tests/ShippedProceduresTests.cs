/*
 * Starts the host with rows for the procedures gz.sql ships, then calls the endpoints that read
 * them. These cover Word print forms made from a saved template and a record's field data, help
 * topics, reject reasons, the tasks widget's filter counts, and the core users list read through
 * its list cache.
 */
using Newtonsoft.Json.Linq;
using StorageServiceStub;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Jobs of the program's host on the procedures gz.sql ships for them: print forms attached to their records,
/// help topics, reject reasons and the tasks widget's filters.
/// </summary>
public class ShippedProceduresTests
{
    [Fact]
    public async Task GenerateDocumentationToWord_MakesTheFormOfTheRecord_AndAttachesItWhenTheKindIsAttachable()
    {
        // One temporary folder holds both the storage server's files and the image cache, and the
        // finally block deletes it with everything in it.
        var folder = Directory.CreateTempSubdirectory("gz-print").FullName;
        try
        {
            // The storage server requires the Bearer schema and token that the host also receives
            // through ImagesSettings.
            var (storage, address) = await StorageServer.StartAsync(Path.Combine(folder, "server"), "Bearer t");
            await using var _ = storage;
            await using var host = await TorgiHost.StartAsync("""
                insert into dbo.gz_print_forms values ('CONTRACT', 'GZ_CONTRACT', 'contract-template', 'Договор');
                insert into dbo.gz_doc_fields_data values ('GZ_CONTRACT', 7, '{"num": "A-7"}');
                """,
                "--ImagesSettings:StorageAddress", address, "--ImagesSettings:Schema", "Bearer", "--ImagesSettings:AccessToken", "t",
                "--ImagesSettings:PrimaryImagesDirectoryPath", Path.Combine(folder, "cache"));
            // The template's «num» field is filled from the record's field data, where record 7
            // holds "num": "A-7".
            await GzJobsTests.SaveTemplateAsync(host, "contract-template.dotx", "Договор № «num»");

            var (status, text) = await host.PostAsync("/GzDocument/GenerateDocumentationToWord",
                new { identifier = new { linkList = new[] { 7 }, codeFile = "CONTRACT", documentCode = "GZ_CONTRACT", extension = ".docx" } });
            var (_, useTemplate) = await host.PostAsync("/GzDocument/CheckUseTemplateList", new { link = 7, documCode = "GZ_CONTRACT" });

            Assert.True(status == 200, text);
            // CheckUseTemplateList answers with a JSON string, so the expected text keeps its
            // quotes.
            Assert.Equal("\"1\"", useTemplate);
            var path = await host.Database.ScalarAsync("select file_path from dbo.images_list where doc_link = 7 and file_code = 'CONTRACT' and file_name = 'Договор.docx'");
            // The attached file is looked up in dbo.images_list by record, file code and a name
            // made of the form name plus the extension. The storage server keeps it at its
            // file_path with ".data" appended.
            Assert.True(File.Exists(Path.Combine(folder, "server", path + ".data")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public async Task GenerateDocumentationToWord_InControlMode_MakesTheFormsOfAllTheRecords_AndReportsThem()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.gz_print_forms values ('CONTRACT', 'GZ_CONTRACT', 'contract-template', 'Договор', false)");
        await GzJobsTests.SaveTemplateAsync(host, "contract-template.dotx", "Договор");

        var (status, text) = await host.PostAsync("/GzDocument/GenerateDocumentationToWord", new
        {
            identifier = new { linkList = new[] { 7, 8 }, codeFile = "CONTRACT", documentCode = "GZ_CONTRACT", extension = ".docx", generateMode = "CONTROL" }
        });

        Assert.True(status == 200, text);
        var files = (JObject)JObject.Parse(text).GetValue("files", StringComparison.OrdinalIgnoreCase)!;
        // In control mode each record's form is named after the print form with a counter, so the
        // two records give names ending in (1) and (2), in that order.
        Assert.Equal(["Договор(1).docx", "Договор(2).docx"], files.Properties().Select(file => file.Name));
        // The report is an HTML table, and the row for record 8, holding its link and status text,
        // is checked.
        Assert.Contains("<td>8</td><td>Печатная форма сформирована</td>", text);
    }

    [Fact]
    public async Task HelpTopicContent_IsTheObjectsTopic_Decoded()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.wt_help_topics values ('GZ_CONTRACT', '&lt;h1&gt;Договор&lt;/h1&gt;')");

        // The topic is stored HTML-escaped and comes back with its entities decoded.
        Assert.Equal("<h1>Договор</h1>", await host.Client.GetStringAsync("/Gz/GetHelpTopicContent?objCode=GZ_CONTRACT"));
    }

    [Fact]
    public async Task RejectReasonList_GivesTheReasons()
    {
        await using var host = await TorgiHost.StartAsync("insert into dbo.gz_reject_reasons (name) values ('Неполный комплект'), ('Ошибка в сумме')");

        // The response object holds one property whose value is the reasons array, read without
        // relying on the property's name.
        var reasons = JObject.Parse(await host.Client.GetStringAsync("/Gz/GetRejectReasonList")).Properties().Single().Value;

        Assert.Equal(["Неполный комплект", "Ошибка в сумме"], reasons.Select(reason => (string)reason["name"]));
    }

    [Fact]
    public async Task TasksWidget_CountsTheRecordsOfEachFilter_AndRemovesAFilter()
    {
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.gz_doc_fields_data values ('GZ_CONTRACT', 1, '{"state": "new"}'), ('GZ_CONTRACT', 2, '{"state": "new"}'), ('GZ_CONTRACT', 3, '{"state": "done"}');
            insert into dbo.gz_widget_task_filters (widget_link, name, obj_code, condition) values (4, 'Новые', 'GZ_CONTRACT', '{"state": "new"}'),
                (4, 'Исполненные', 'GZ_CONTRACT', '{"state": "done"}');
            """);

        var (_, counts) = await host.PostAsync("/GzWidget/LoadOutcomeWorks", new { widgetSquery = new { Link = "4" } });
        // The test expects filterLink 1 to be the first filter inserted, so after the removal only
        // the second filter remains.
        var (status, _) = await host.PostAsync("/GzWidget/RemoveFilterFromTasksWidget?filterLink=1&widgetLink=4", new { });
        var (_, left) = await host.PostAsync("/GzWidget/LoadOutcomeWorks", new { widgetSquery = new { Link = "4" } });

        // Records 1 and 2 have state "new" and record 3 has "done", so the two filters count 2 and
        // 1 in insert order.
        Assert.Equal([2L, 1L], JObject.Parse(counts).Properties().Single().Value.Select(filter => (long)filter["count"]));
        Assert.Equal(200, status);
        Assert.Equal("Исполненные", (string)JObject.Parse(left).Properties().Single().Value.Single()["name"]);
    }

    /// <summary>
    /// The lists of the modules' core (045's list controllers, their list engine and its SQLite list cache) open on this host.
    /// </summary>
    [Fact]
    public async Task CoreUsersList_OpensIntoTheListCache_AndGivesItsPages()
    {
        var cacheFolder = Path.Combine(AppContext.BaseDirectory, "temp", "db");
        // Files already in the cache folder are listed first, so the finally block deletes only
        // the files this test made.
        var before = Directory.Exists(cacheFolder) ? Directory.GetFiles(cacheFolder) : [];
        try
        {
            await using var host = await TorgiHost.StartAsync(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../045_AllabexWebNextCore/sql/users_list.sql"))
                + "; insert into dbo.users values (1, null, 'Закупки', true, false), (2, 1, 'Иванов', false, false), (3, 1, 'Петров', false, false)");

            var (_, opened) = await host.PostAsync("/Init", new { identifier = new { Mode = "Full" } });
            // The idCache returned by Init names the cache that Load pages through. Start 1 and
            // limit 2 give exactly the two users inserted under the group, without the group row.
            var (status, page) = await host.PostAsync("/UsersList/Load", new { cache = (string)JObject.Parse(opened)["idCache"], start = 1, limit = 2 });

            Assert.True(status == 200, page);
            Assert.Equal(["Иванов", "Петров"], JObject.Parse(page)["rows"]!.Select(row => (string)row["name"]));
        }
        finally
        {
            foreach (var file in Directory.Exists(cacheFolder) ? Directory.GetFiles(cacheFolder).Except(before) : [])
                File.Delete(file);
        }
    }
}
