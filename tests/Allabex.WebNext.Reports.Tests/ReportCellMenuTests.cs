/*
 * Tests report helpers over the spreadsheet model types. GetClientMenu maps cells carrying a
 * system field id to detail menus, keyed by page, row and column. GetSystemFieldElements reads
 * detail XML into menu items. Two extension methods pick the spreadsheet and rich-edit formats
 * from a file name.
 */
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments.ExecSqueryParams;
using Allabex.SKCellConvert.Types;
using Allabex.WebNext.Reports.Utils;

namespace Allabex.WebNext.Reports.Tests;

public class ReportCellMenuTests
{
    /// <summary>
    /// Two details: a named SQUERY one with code Q1, two add_nastr values read as "a,b" and one
    /// add_values code k; and an unnamed PRINT_DOC one expanded into five items, six items in all.
    /// </summary>
    private const string Detail =
        "<details><detail name='Строки'><method value='SQUERY'/><squery_code value='Q1'/><add_nastr value='a'/><add_nastr value='b'/>" +
        "<add_values code='k' value='•1x•2'/></detail><detail><method value='PRINT_DOC'/></detail></details>";

    /// <summary>
    /// A cell with a null id carries no menu item.
    /// </summary>
    private static SimpleCell Cell(int? id) => new() { SystemFieldId = id };

    [Fact]
    public void ClientMenuMapsCellsOfEachPageToTheirDetailItems()
    {
        // Only SUM (id 7) has details, not NAME (id 8). Page 0 row 2 holds a SUM cell, an id-less
        // cell and a NAME cell; page 1 holds only an id-less cell; page 2 holds one SUM cell.
        var book = new SimpleBook
        {
            SystemFields = new() { ["SUM"] = 7, ["NAME"] = 8 },
            DetalizationDict = new() { ["SUM"] = Detail },
            Pages =
            {
                [0] = new SimplePage { Rows = { [2] = new SimpleRow { Cells = { [1] = Cell(7), [3] = Cell(null), [4] = Cell(8) } } } },
                [1] = new SimplePage { Rows = { [0] = new SimpleRow { Cells = { [0] = Cell(null) } } } },
                [2] = new SimplePage { Rows = { [5] = new SimpleRow { Cells = { [0] = Cell(7) } } } }
            }
        };

        var menu = book.GetClientMenu();

        // A page without menu cells is left out; a field without details gives no entry.
        Assert.Equal(new[] { 0, 2 }, menu.Keys.OrderBy(k => k));
        Assert.Equal(new[] { 1 }, menu[0].MenuDictionary[2].Keys);
        // The SUM cell at column 1 gets all six items read from Detail.
        Assert.Equal(6, menu[0].MenuDictionary[2][1].Count);
        // The counter runs on across pages.
        Assert.Equal(6, menu[2].ValuesDictionary["Строки"]);
        // A cell naming an id that is not among the system fields drops the whole menu.
        book.Pages[1].Rows[0].Cells[0] = Cell(99);
        Assert.Null(book.GetClientMenu());
    }

    [Fact]
    public void DetailXmlGivesItemsAndFiveMenuEntriesForPrintDoc()
    {
        var items = ReportXHelper.GetSystemFieldElements(Detail);

        Assert.Equal(6, items.Count);
        Assert.Equal(("Q1", "a,b", "{x}"), (items[0].SqueryCode, items[0].AddNastr, items[0].AddValueDict["k"]));
        Assert.Equal(new[] { "Печать документа", "Открыть в общем просмотре", "Связи документов", "Выгрузка структуры документа", "Открыть документ" },
            items.Skip(1).Select(i => i.Name));
        // The PRINT_DOC items follow the values of PrintDocMenuEnum in their declared order.
        Assert.Equal(Enum.GetValues<PrintDocMenuEnum>(), items.Skip(1).Select(i => i.PrintDocMenuItem));
        // A repeated add_values code keeps its last value, and the details after it are read too.
        var repeated = ReportXHelper.GetSystemFieldElements(Detail.Replace("</detail><detail>", "<add_values code='k' value='y'/></detail><detail name='n'>").Replace("<details>", "<details><detail name='first'/>"));
        // Seven items: one for the empty "first" detail, one for the SQUERY detail now at index 1,
        // and five for PRINT_DOC.
        Assert.Equal((7, "y"), (repeated.Count, repeated[1].AddValueDict["k"]));
    }

    [Theory]
    [InlineData("a.XLS", MKS.Spreadsheet.DocumentFormat.Xls, MKS.XtraRichEdit.DocumentFormat.PlainText)]
    [InlineData("t.xltx", MKS.Spreadsheet.DocumentFormat.Xltx, MKS.XtraRichEdit.DocumentFormat.PlainText)]
    [InlineData("d.Rtf", MKS.Spreadsheet.DocumentFormat.Xlsx, MKS.XtraRichEdit.DocumentFormat.Rtf)]
    public void FileNamePicksTheDocumentFormat(string name, MKS.Spreadsheet.DocumentFormat sheet, MKS.XtraRichEdit.DocumentFormat text)
    {
        // The extension is matched regardless of case. An RTF name falls back to Xlsx for
        // spreadsheets, and xls or xltx fall back to PlainText for rich edit.
        Assert.Equal(sheet, name.GetSpreadsheetDocumentFormat());
        Assert.Equal(text, name.GetRichEditDocumentFormat());
    }
}
