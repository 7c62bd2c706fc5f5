// Stands in for MKS.Spreadsheet.CellRange (the renamed DevExpress spreadsheet range): a rectangle of cells
// of a ClosedXML sheet by its address (zero-based indexes as the callers count; the address stays when rows
// are inserted or deleted, as the callers expect), with its values, formatting, copying, merging and
// insertion of cells.
using ClosedXML.Excel;

namespace MKS.Spreadsheet;

public class CellRange
{
    // one-based, as ClosedXML counts
    private readonly int m_top, m_left, m_bottom, m_right;

    internal CellRange(Worksheet worksheet, IXLRange range)
        : this(worksheet, range.RangeAddress.FirstAddress.RowNumber, range.RangeAddress.FirstAddress.ColumnNumber,
            range.RangeAddress.LastAddress.RowNumber, range.RangeAddress.LastAddress.ColumnNumber)
    {
    }

    internal CellRange(Worksheet worksheet, int top, int left, int bottom, int right)
    {
        Worksheet = worksheet;
        (m_top, m_left, m_bottom, m_right) = (top, left, bottom, right);
    }

    internal IXLRange Range => Worksheet.Sheet.Range(m_top, m_left, m_bottom, m_right);

    /// <summary>
    /// The formatting of the cells: of the rows themselves when the range is whole rows.
    /// </summary>
    internal IXLStyle XLStyle => m_left == 1 && m_right == XLHelper.MaxColumnNumber ? Worksheet.Sheet.Rows(m_top, m_bottom).Style : Range.Style;

    public Worksheet Worksheet { get; }

    public int TopRowIndex => m_top - 1;

    public int BottomRowIndex => m_bottom - 1;

    public int LeftColumnIndex => m_left - 1;

    public int RightColumnIndex => m_right - 1;

    public int RowCount => m_bottom - m_top + 1;

    public int ColumnCount => m_right - m_left + 1;

    /// <summary>
    /// The first cell's value; setting writes every cell.
    /// </summary>
    public object Value
    {
        get
        {
            var value = Range.FirstCell().Value;
            return value.IsBlank ? null : value.IsNumber ? value.GetNumber() : value.IsBoolean ? value.GetBoolean() : value.IsDateTime ? value.GetDateTime() : value.ToString();
        }
        set
        {
            Worksheet.Workbook.Modified = true;
            Range.Value = value switch
            {
                null => Blank.Value,
                string s => s,
                bool b => b,
                DateTime d => d,
                IConvertible c when value is not char => c.ToDouble(System.Globalization.CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
        }
    }

    public string DisplayText => Range.FirstCell().GetFormattedString();

    /// <summary>
    /// The cell of the range at the index, counted row by row.
    /// </summary>
    public CellRange this[int index] => new(Worksheet, m_top + index / ColumnCount, m_left + index % ColumnCount, m_top + index / ColumnCount, m_left + index % ColumnCount);

    /// <summary>
    /// The range of the same size moved by the rows and columns.
    /// </summary>
    public CellRange Offset(int rowOffset, int columnOffset) =>
        new(Worksheet, m_top + rowOffset, m_left + columnOffset, m_bottom + rowOffset, m_right + columnOffset);

    /// <summary>
    /// The smallest range holding this range and the other (of the same sheet).
    /// </summary>
    public CellRange Union(CellRange other) =>
        new(Worksheet, Math.Min(m_top, other.m_top), Math.Min(m_left, other.m_left), Math.Max(m_bottom, other.m_bottom), Math.Max(m_right, other.m_right));

    /// <summary>
    /// Inserts blank cells where the range is, moving what was there down or right.
    /// </summary>
    public void Insert(InsertCellsMode mode)
    {
        switch (mode)
        {
            case InsertCellsMode.EntireRow:
                Worksheet.Sheet.Row(m_top).InsertRowsAbove(RowCount);
                break;
            case InsertCellsMode.EntireColumn:
                Worksheet.Sheet.Column(m_left).InsertColumnsBefore(ColumnCount);
                break;
            case InsertCellsMode.ShiftCellsRight:
                Range.InsertColumnsBefore(ColumnCount);
                break;
            default:
                Range.InsertRowsAbove(RowCount);
                break;
        }
        Worksheet.Workbook.Modified = true;
    }

    public void Merge()
    {
        Range.Merge();
        Worksheet.Workbook.Modified = true;
    }

    /// <summary>
    /// Copies the values and formatting of the other range (of any workbook) here, from the first cell.
    /// </summary>
    public void CopyFrom(CellRange source)
    {
        source.Range.CopyTo(Range.FirstCell());
        Worksheet.Workbook.Modified = true;
    }

    /// <summary>
    /// The formatting of the cells; setting a workbook's named style gives the cells its formatting.
    /// </summary>
    public Style Style
    {
        get => new(null, this);
        set => value?.ApplyTo(this);
    }

    public Fill Fill => new(this);

    public Borders Borders => new(this);

    public Alignment Alignment => new(this);
}

public enum InsertCellsMode
{
    ShiftCellsDown,
    ShiftCellsRight,
    EntireRow,
    EntireColumn
}

public enum DeleteMode
{
    ShiftCellsUp,
    ShiftCellsLeft,
    EntireRow,
    EntireColumn
}
