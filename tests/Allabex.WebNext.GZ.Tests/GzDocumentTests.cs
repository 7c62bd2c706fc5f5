/*
 * Covers two GzDocument print actions. GenerateDocumentation merges a record's stored JSON into a
 * template saved with GzJobsTests.SaveTemplateAsync and writes a Word file into the user's common
 * folder. BindDssvXls reads an uploaded xlsx into a temporary table that a database function then
 * reads, and it refuses a request without a document code.
 */
using Allabex.Core.WebNext.Models;
using Allabex.WebNext.GZ.Models.Utils;
using DocumentFormat.OpenXml.Packaging;
using Newtonsoft.Json.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The print endpoints of GzDocumentController: documentation (print forms) and binding an XLS file's data.
/// </summary>
public class GzDocumentTests
{
    [Fact]
    public async Task GenerateDocumentation_MergesTheRecordsDataXmlIntoItsTemplate()
    {
        // The print form ties the code CONTRACT and the object GZ_CONTRACT to the template
        // contract-template and a title; the data row holds JSON for link 7 with a single doc
        // record.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.gz_print_forms values ('CONTRACT', 'GZ_CONTRACT', 'contract-template', 'Договор 7');
            insert into dbo.gz_doc_fields_data values ('GZ_CONTRACT', 7, '{"doc": [{"num": "A-7"}]}');
            """);
        // The template is stored under a .dotx name, while the print form refers to it without any
        // extension.
        await GzJobsTests.SaveTemplateAsync(host, "contract-template.dotx", "Договор «TableStart:doc»№ «num»«TableEnd:doc»");

        var (status, text) = await host.PostAsync("/GzDocument/GenerateDocumentation",
            new { identifier = new { linkList = new[] { 7 }, codeFile = "CONTRACT", documentCode = "GZ_CONTRACT", extension = ".docx" } });

        Assert.True(status == 200, text);
        var fileName = (string)JObject.Parse(text)["fileName"];
        // The file name is the form's title with (1) and the requested extension appended.
        Assert.Equal("Договор 7(1).docx", fileName);
        using var document = WordprocessingDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), fileName), false);
        // The single doc record expands its region once, and the merge-field markers are removed,
        // leaving only the text and the number.
        Assert.Equal("Договор № A-7", document.MainDocumentPart!.Document.Body!.Elements<W.Paragraph>().First().InnerText);
    }

    /// <summary>
    /// An empty document code is refused with 400 and a message, before the workbook is read.
    /// </summary>
    [Theory]
    [InlineData("GZ_CONTRACT", 200, "Бумага:5;Ручки:10")]
    [InlineData("", 400, "не определен код документа")]
    public async Task BindDssvXls_PassesTheWorkbookToTheAction_AsATemporaryTable(string docCode, int expectedStatus, string expected)
    {
        // bind_ds aggregates tmp_xlsdata ordered by name, so the sheet's row order does not
        // matter: Ручки then Бумага in the file become Бумага:5;Ручки:10.
        await using var host = await TorgiHost.StartAsync("""
            create function dbo.bind_ds(v__cDocCode text, v__cMode text, v__cLinks text default null, v__cValues text default null,
                v__cVariantXml text default null, v__cTableAliases text default null) returns table (doc text, items text)
                language plpgsql as $$ begin
                return query select v__cDocCode, string_agg(x.name || ':' || x.qty, ';' order by x.name) from tmp_xlsdata x; end $$;
            """);
        var uid = Guid.NewGuid().ToString();
        // The file goes under the uploads folder in a subfolder named by uid, and the same uid and
        // filename are sent so the action can find it.
        var folder = Directory.CreateDirectory(Path.Combine(PathProvider.GetCommonPhysicalToUploads(), uid)).FullName;
        await using (var file = File.Create(Path.Combine(folder, "data.xlsx")))
            new Models.GridImport.XlsxTableGenerator().WriteTable(
                new Models.GridImport.ExportTable { Name = "data", Columns = [new() { Name = "name" }, new() { Name = "qty" }] },
                new Models.GridImport.ListDictionaryWrapper([new() { ["name"] = "Ручки", ["qty"] = "10" }, new() { ["name"] = "Бумага", ["qty"] = "5" }]), file);

        var (status, text) = await host.PostAsync("/GzDocument/BindDssvXls",
            new { identifier = new { FilterData = new { DocCode = docCode }, Mode = "XLS" }, filename = "data.xlsx", uid });

        // The folder is deleted before the asserts, so a failing assert leaves nothing behind.
        Directory.Delete(folder, true);
        Assert.True(status == expectedStatus, text);
        Assert.Contains(expected, text);
    }
}
