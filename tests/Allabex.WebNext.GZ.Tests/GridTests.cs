/*
 * Covers GridController's XLSX export, XLSX and CSV import, simple export and dictionary values.
 * The hosts are seeded with NASTR_GRID_IMPORT settings for the items alias of GZ_CONTRACT.
 * Identifier builds the request that export and import share: a row-number column, a text column
 * and a number column. Exported files are read from the user's common folder with the OpenXML SDK.
 * Files to import are placed in an upload folder named by a fresh uid, which the request passes
 * along.
 */
using Allabex.Core.WebNext.Models;
using Allabex.WebNext.GZ.Models.Utils;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.GZ.Tests;

/// <summary>
/// Grid export to XLSX and import from XLSX/CSV (GridController) by the grid's NASTR_GRID_IMPORT settings.
/// </summary>
public class GridTests
{
    /// <summary>
    /// The name field has a settings title, while qty has type N and no title. The export header is
    /// expected to take Наименование from the settings and Кол-во from the request's column.
    /// </summary>
    private const string Settings = """
        insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('GZ_CONTRACT', 'NASTR_GRID_IMPORT',
            '<Settings><S Alias="items"><Title>Позиции</Title><Fields>
               <Field><Name>name</Name><Title>Наименование</Title><Order>1</Order></Field>
               <Field><Name>qty</Name><Type>N</Type><Order>2</Order></Field></Fields></S></Settings>');
        """;

    /// <summary>
    /// outcome stays null for imports, which take their rows from the file. skipFirstRow makes the
    /// import drop the header row.
    /// </summary>
    private static object Identifier(object outcome = null) => new
    {
        objectCode = "GZ_CONTRACT", alias = "items", skipFirstRow = true, outcome,
        columns = new object[] { new { xtype = "rownumberer" }, new { fieldData = "name", text = "Товар" }, new { fieldData = "qty", text = "Кол-во", xtype = "numbercolumn", format = "0" } },
    };

    [Fact]
    public async Task Export_WritesTheGridRowsToAWorkbook_UnderTheSettingsTitles()
    {
        await using var host = await TorgiHost.StartAsync(Settings);
        var (status, text) = await host.PostAsync("/Grid/GridExport", new { identifier = Identifier(new[] { new { name = "Бумага", qty = 5 }, new { name = "Ручки", qty = 10 } }) });
        Assert.Equal(200, status);

        // The rownumberer column is expected to be absent, leaving two columns. The sheet is named
        // after the settings Title.
        using var document = SpreadsheetDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(text)["filename"]), false);
        var sheet = document.WorkbookPart!.WorksheetParts.First().Worksheet;
        Assert.Equal("Позиции", document.WorkbookPart.Workbook.Sheets!.Elements<Sheet>().First().Name!.Value);
        Assert.Equal([["Наименование", "Кол-во"], ["Бумага", "5"], ["Ручки", "10"]],
            sheet.Descendants<Row>().Select(r => r.Elements<Cell>().Select(c => c.InnerText).ToArray()).ToArray());
    }

    [Fact]
    public async Task Export_DropsTheListedSymbols_FromTextCells()
    {
        await using var host = await TorgiHost.StartAsync(Settings);
        // The name carries © and ★ after the word. The export is expected to drop both, leaving
        // only the word.
        var (status, text) = await host.PostAsync("/Grid/GridExport", new { identifier = Identifier(new[] { new { name = "Бумага\u00a9★", qty = 5 } }) });
        Assert.True(status == 200, text);

        using var document = SpreadsheetDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(text)["filename"]), false);
        Assert.Equal("Бумага", document.WorkbookPart!.WorksheetParts.First().Worksheet.Descendants<Row>().ElementAt(1).Elements<Cell>().First().InnerText);
    }

    [Fact]
    public async Task Export_OfADictionaryColumnWhoseNamesColumnIsNotInTheGrid_KeepsItsValues()
    {
        // DictFields map link and name to okei_link and okei_name, but the grid shows only
        // okei_link. The raw link 796 is therefore expected instead of the dictionary name.
        await using var host = await TorgiHost.StartAsync("""
            create function dbo.okei_list() returns table (link integer, name text) language sql as $$ select 796, 'шт' $$;
            insert into dbo.sys_objects (obj_code, title, close_code, list_proc) values ('OKEI', 'ОКЕИ', 'link', 'dbo.okei_list');
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('GZ_CONTRACT', 'NASTR_GRID_IMPORT',
                '<Settings><S Alias="items"><Fields><Field><Name>okei_link</Name><Title>Ед.</Title><Dictionary><ObjectCode>OKEI</ObjectCode>
                   <ColumnName>name</ColumnName><DictFields>link,name</DictFields><DocFields>okei_link,okei_name</DocFields></Dictionary></Field></Fields></S></Settings>');
            """);

        var (status, text) = await host.PostAsync("/Grid/GridExport", new
        {
            identifier = new { objectCode = "GZ_CONTRACT", alias = "items", outcome = new[] { new { okei_link = 796 } }, columns = new[] { new { fieldData = "okei_link", text = "Ед." } } }
        });

        Assert.True(status == 200, text);
        using var document = SpreadsheetDocument.Open(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(text)["filename"]), false);
        Assert.Equal([["Ед."], ["796"]], document.WorkbookPart!.WorksheetParts.First().Worksheet.Descendants<Row>().Select(r => r.Elements<Cell>().Select(c => c.InnerText).ToArray()).ToArray());
    }

    [Theory]
    [InlineData("items.xlsx")]
    [InlineData("items.csv")]
    public async Task Import_ReadsTheUploadedFile_IntoRowsOfTheGridFields(string fileName)
    {
        await using var host = await TorgiHost.StartAsync(Settings);
        var uid = Guid.NewGuid().ToString();
        // Uploads are looked up under the common uploads folder, in a subfolder named by the uid.
        var folder = Directory.CreateDirectory(Path.Combine(PathProvider.GetCommonPhysicalToUploads(), uid)).FullName;
        if (fileName.EndsWith(".csv"))
            await File.WriteAllTextAsync(Path.Combine(folder, fileName), "Наименование;Кол-во\nБумага;5\n");
        else
        {
            // The xlsx case imports the export's own output, so the round trip also checks the
            // exported format.
            var (_, exported) = await host.PostAsync("/Grid/GridExport", new { identifier = Identifier(new[] { new { name = "Бумага", qty = 5 } }) });
            File.Move(Path.Combine(GzPathProvider.UserCommon(host.Session), (string)JObject.Parse(exported)["filename"]), Path.Combine(folder, fileName));
        }

        var (status, text) = await host.PostAsync("/Grid/GridImport", new { identifier = Identifier(), filename = fileName, uid });

        // The folder is deleted before the assertions, so a failing assertion does not leave it
        // behind.
        Directory.Delete(folder, true);
        Assert.Equal(200, status);
        var answer = JObject.Parse(text);
        Assert.Equal("", (string)answer["errors"]);
        // qty comes back as 5.0 from both file kinds, since the qty field is read as a number.
        Assert.Equal("""[{"name":"Бумага","qty":5.0}]""", answer["data"]!.ToString(Newtonsoft.Json.Formatting.None));
    }

    [Fact]
    public async Task Import_OfAFileOfAnotherKind_AnswersWithTheAllowedKinds()
    {
        await using var host = await TorgiHost.StartAsync(Settings);
        var uid = Guid.NewGuid().ToString();
        var folder = Directory.CreateDirectory(Path.Combine(PathProvider.GetCommonPhysicalToUploads(), uid)).FullName;
        await File.WriteAllTextAsync(Path.Combine(folder, "items.doc"), "Бумага");

        var (_, text) = await host.PostAsync("/Grid/GridImport", new { identifier = Identifier(), filename = "items.doc", uid });

        Directory.Delete(folder, true);
        // A .doc upload is answered in the errors field with the list of allowed kinds. The status
        // code is not checked.
        Assert.Equal("Неверный файл. Разрешенные типы файлов: xlsx, csv, txt", (string)JObject.Parse(text)["errors"]);
    }

    [Fact]
    public async Task SimpleExport_WritesTheRowsSent_AndDictionaryValuesAreTheFieldsFilters()
    {
        await using var host = await TorgiHost.StartAsync("""
            insert into dbo.sys_obj_settings (obj_code, prop_code, value) values ('GZ_CONTRACT', 'NASTR_GRID_IMPORT',
                '<Settings><S Alias="items"><Fields><Field><Name>OKEI</Name><Dictionary><ObjectCode>OKEI</ObjectCode><ParamValues>796</ParamValues></Dictionary></Field>
                   <Field><Name>qty</Name></Field></Fields></S></Settings>');
            """);

        // The simple export takes its table description and rows directly. It writes into the
        // user's uploads folder rather than the common one, and the file is deleted after it is
        // read.
        var (status, text) = await host.PostAsync("/Grid/GridSimpleExport", new
        {
            table = new { name = "items", title = "Позиции", columns = new[] { new { name = "name", title = "Наименование" } } },
            data = new[] { new { name = "Бумага" } },
        });
        Assert.Equal(200, status);
        var file = Path.Combine(PathProvider.GetUserPhysicalUploads(host.Session), (string)JObject.Parse(text)["filename"]);
        using (var document = SpreadsheetDocument.Open(file, false))
            Assert.Equal([["Наименование"], ["Бумага"]], document.WorkbookPart!.WorksheetParts.First().Worksheet.Descendants<Row>().Select(r => r.Elements<Cell>().Select(c => c.InnerText).ToArray()).ToArray());
        File.Delete(file);

        (status, text) = await host.PostAsync("/Grid/DictionaryValues", new { objectCode = "GZ_CONTRACT", alias = "items" });
        // DictionaryValues reads the same settings and answers each dictionary field with its
        // ParamValues, keyed by the lower-cased field name. OKEI with 796 gives okei 796, while
        // qty, which has no dictionary, is left out.
        Assert.Equal((200, """{"okei":"796"}"""), (status, text));
    }
}
