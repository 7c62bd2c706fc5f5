// Stands in for the renamed DevExpress spreadsheet's sheets (Worksheet, its collection, ranges by address
// and columns): each over a ClosedXML worksheet.
using ClosedXML.Excel;

namespace MKS.Spreadsheet;

public class WorksheetCollection
{
    private readonly Workbook m_workbook;

    internal WorksheetCollection(Workbook workbook) => m_workbook = workbook;

    public int Count => m_workbook.Book.Worksheets.Count;

    public Worksheet this[int index] => new(m_workbook, m_workbook.Book.Worksheet(index + 1));

    public Worksheet this[string name] => new(m_workbook, m_workbook.Book.Worksheet(name));

    /// <summary>
    /// The sheet shown first (a new workbook gets one).
    /// </summary>
    public Worksheet ActiveWorksheet
    {
        get
        {
            m_workbook.EnsureSheet();
            var sheet = m_workbook.Book.Worksheets.FirstOrDefault(s => s.TabActive) ?? m_workbook.Book.Worksheet(1);
            return new Worksheet(m_workbook, sheet);
        }
    }

    public Worksheet Add(string name) => new(m_workbook, m_workbook.Book.AddWorksheet(name));
}

public class Worksheet
{
    internal Worksheet(Workbook workbook, IXLWorksheet sheet)
    {
        Workbook = workbook;
        Sheet = sheet;
    }

    internal IXLWorksheet Sheet { get; }

    public Workbook Workbook { get; }

    public string Name => Sheet.Name;

    public int Index => Sheet.Position - 1;

    /// <summary>
    /// Ranges by A1 address ("A1", "B2:C4", "1:1").
    /// </summary>
    public RangeIndexer Range => new(this);

    public CellRange this[int rowIndex, int columnIndex] => new(this, Sheet.Cell(rowIndex + 1, columnIndex + 1).AsRange());

    /// <summary>
    /// The used area; A1 on an empty sheet.
    /// </summary>
    public CellRange GetUsedRange() => new(this, Sheet.RangeUsed() ?? Sheet.Range("A1"));

    /// <summary>
    /// Makes this sheet a copy of the other (of any workbook), keeping its name and place.
    /// </summary>
    public void CopyFrom(Worksheet source)
    {
        var name = Sheet.Name;
        var position = Sheet.Position;
        Sheet.Delete();
        source.Sheet.CopyTo(Workbook.Book, name, position);
        Workbook.Modified = true;
    }
}

public class RangeIndexer
{
    private readonly Worksheet m_sheet;

    internal RangeIndexer(Worksheet sheet) => m_sheet = sheet;

    public CellRange this[string address] => new(m_sheet, m_sheet.Sheet.Range(address));
}
