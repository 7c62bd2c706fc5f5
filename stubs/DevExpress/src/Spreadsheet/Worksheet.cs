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

    /// <summary>
    /// A new sheet under the next free name ("Sheet2", ...).
    /// </summary>
    public Worksheet Add() => new(m_workbook, m_workbook.Book.AddWorksheet());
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

    /// <summary>
    /// Cells by A1 address (the same as <see cref="Range"/>).
    /// </summary>
    public RangeIndexer Cells => new(this);

    public ColumnCollection Columns => new(this);

    public CellRange this[int rowIndex, int columnIndex] => new(this, Sheet.Cell(rowIndex + 1, columnIndex + 1).AsRange());

    /// <summary>
    /// The used area; A1 on an empty sheet.
    /// </summary>
    public CellRange GetUsedRange() => new(this, Sheet.RangeUsed() ?? Sheet.Range("A1"));

    /// <summary>
    /// Deletes the cells of the range, moving the cells below up (or those right of it left), or the
    /// whole rows or columns it spans.
    /// </summary>
    public void DeleteCells(CellRange range, DeleteMode mode = DeleteMode.ShiftCellsUp)
    {
        switch (mode)
        {
            case DeleteMode.EntireRow:
                Sheet.Rows(range.TopRowIndex + 1, range.BottomRowIndex + 1).Delete();
                break;
            case DeleteMode.EntireColumn:
                Sheet.Columns(range.LeftColumnIndex + 1, range.RightColumnIndex + 1).Delete();
                break;
            case DeleteMode.ShiftCellsLeft:
                range.Range.Delete(XLShiftDeletedCells.ShiftCellsLeft);
                break;
            default:
                range.Range.Delete(XLShiftDeletedCells.ShiftCellsUp);
                break;
        }
        Workbook.Modified = true;
    }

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

public class ColumnCollection
{
    private readonly Worksheet m_sheet;

    internal ColumnCollection(Worksheet sheet) => m_sheet = sheet;

    public Column this[int index] => new(m_sheet, index);
}

public class Column
{
    private readonly Worksheet m_sheet;
    private readonly int m_index;

    internal Column(Worksheet sheet, int index) => (m_sheet, m_index) = (sheet, index);

    /// <summary>
    /// Makes the column as wide as its widest shown value.
    /// </summary>
    public void AutoFit() => m_sheet.Sheet.Column(m_index + 1).AdjustToContents();
}
