// Stands in for MKS.Spreadsheet.CellRange (the renamed DevExpress spreadsheet range): a rectangle of cells
// of a ClosedXML sheet, zero-based indexes as the callers count.
using ClosedXML.Excel;

namespace MKS.Spreadsheet;

public class CellRange
{
    internal CellRange(Worksheet worksheet, IXLRange range)
    {
        Worksheet = worksheet;
        Range = range;
    }

    internal IXLRange Range { get; }

    public Worksheet Worksheet { get; }

    public int TopRowIndex => Range.RangeAddress.FirstAddress.RowNumber - 1;

    public int BottomRowIndex => Range.RangeAddress.LastAddress.RowNumber - 1;

    public int LeftColumnIndex => Range.RangeAddress.FirstAddress.ColumnNumber - 1;

    public int RowCount => Range.RowCount();

    public int ColumnCount => Range.ColumnCount();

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
}
