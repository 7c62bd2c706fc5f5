/*
 * Exercises GzDocument/GenerateDocumentationToWord on hosts seeded with print forms and document
 * field data. Templates are saved through GzJobsTests.SaveTemplateAsync. One test lets the
 * declared mode pick every form of the document code. The other asks for one form over two
 * records, then opens the produced files from the user's common folder and reads their paragraphs.
 * The files are named by form title with a running number in parentheses.
 */
using Newtonsoft.Json.Linq;
using Allabex.WebNext.GZ.Models.Utils;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// The program's host: print forms declared by the document's procedure.
/// </summary>
public class DocumentationToWordTests
{
    /// <summary>
    /// In the mode MULTI_DOC_GEN_DECLARED_IN_SCRIPT the procedure declares the documents to make (each form of the document), and each is made.
    /// </summary>
    [Fact]
    public async Task GenerateDocumentationToWord_InDeclaredMode_MakesEachDeclaredForm()
    {
        // Both forms belong to GZ_CONTRACT. In the declared mode each form is made for record 7
        // even though no codeFile is named.
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.gz_print_forms values ('CONTRACT', 'GZ_CONTRACT', 'contract-template', 'Договор', false), ('ACT', 'GZ_CONTRACT', 'act-template', 'Акт', false);
            insert into dbo.gz_doc_fields_data values ('GZ_CONTRACT', 7, '{"num": "A-7"}');
            """);
        await GzJobsTests.SaveTemplateAsync(host, "contract-template.dotx", "Договор № «num»");
        await GzJobsTests.SaveTemplateAsync(host, "act-template.dotx", "Акт к договору № «num»");

        var (status, text) = await host.PostAsync("/GzDocument/GenerateDocumentationToWord",
            new { identifier = new { linkList = new[] { 7 }, documentCode = "GZ_CONTRACT", extension = ".docx", generateMode = "MULTI_DOC_GEN_DECLARED_IN_SCRIPT" } });

        Assert.True(status == 200, text);
        // The files key is looked up case-insensitively. The assertion below also depends on the
        // order of that object's properties.
        var files = (JObject)JObject.Parse(text).GetValue("files", StringComparison.OrdinalIgnoreCase)!;
        Assert.Equal(["Акт(1).docx", "Договор(1).docx"], files.Properties().Select(file => file.Name));
    }

    /// <summary>
    /// The print forms of two records in one request each hold their own record's data.
    /// </summary>
    [Fact]
    public async Task GenerateDocumentationToWord_OfTwoRecords_MakesEachFileOfItsRecord()
    {
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.gz_print_forms values ('CONTRACT', 'GZ_CONTRACT', 'contract-template', 'Договор', false);
            insert into dbo.gz_doc_fields_data values ('GZ_CONTRACT', 7, '{"num": "A-7"}'), ('GZ_CONTRACT', 8, '{"num": "A-8"}');
            """);
        // The TableStart/TableEnd region named root wraps the merge field, so each record's num
        // fills its own file.
        await GzJobsTests.SaveTemplateAsync(host, "contract-template.dotx", "«TableStart:root»Договор № «num»«TableEnd:root»");

        var (status, text) = await host.PostAsync("/GzDocument/GenerateDocumentationToWord",
            new { identifier = new { linkList = new[] { 7, 8 }, codeFile = "CONTRACT", documentCode = "GZ_CONTRACT", extension = ".docx" } });

        Assert.True(status == 200, text);
        // Each file is opened read-only, and its non-empty paragraph texts are joined with |.
        // Договор(1) must hold record 7's number and Договор(2) record 8's, following the order of
        // linkList.
        var texts = new[] { "Договор(1).docx", "Договор(2).docx" }.Select(file =>
        {
            using var document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), file), false);
            return string.Join("|", document.MainDocumentPart!.Document.Body!.Elements<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText).Where(t => t.Length > 0));
        });
        Assert.Equal(["Договор № A-7", "Договор № A-8"], texts);
    }
}
