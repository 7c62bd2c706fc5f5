using System.Data;
using System.Text;
using ExcelDataReader;

namespace Allabex.SMEV.DomainModels.Tools;

/// <summary>
/// Reads the cells of an Excel workbook (xls or xlsx) into a table.
/// </summary>
public class ExcelAdapter : IDisposable
{
    private FileStream? m_stream;
    private IExcelDataReader? m_reader;

    static ExcelAdapter()
    {
        // The old xls format keeps its texts in Windows code pages.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public void Open(string fileName)
    {
        m_stream = File.Open(fileName, FileMode.Open, FileAccess.Read);
        m_reader = ExcelReaderFactory.CreateReader(m_stream);
    }

    /// <summary>
    /// The cells of the sheet (from 0) in the columns firstColumn..lastColumn (from 0) of at most
    /// rowCount rows from firstRow (from 0); the columns are named Column0, Column1, ..., an empty
    /// cell is DBNull.
    /// </summary>
    public DataTable GetData(int sheet, int firstRow, int rowCount, int firstColumn, int lastColumn)
    {
        var reader = m_reader ?? throw new InvalidOperationException("Книга Excel не открыта.");
        reader.Reset();
        for (var i = 0; i < sheet; i++)
        {
            if (!reader.NextResult())
                throw new ArgumentOutOfRangeException(nameof(sheet), sheet, "В книге Excel нет такого листа.");
        }

        var table = new DataTable(reader.Name);
        for (var column = firstColumn; column <= lastColumn; column++)
        {
            table.Columns.Add("Column" + (column - firstColumn), typeof(object));
        }

        var row = 0;
        while (table.Rows.Count < rowCount && reader.Read())
        {
            if (row++ < firstRow) continue;

            var values = new object[table.Columns.Count];
            for (var column = firstColumn; column <= lastColumn; column++)
            {
                values[column - firstColumn] = column < reader.FieldCount ? reader.GetValue(column) ?? DBNull.Value : DBNull.Value;
            }

            table.Rows.Add(values);
        }

        return table;
    }

    public void Dispose()
    {
        m_reader?.Dispose();
        m_stream?.Dispose();
    }
}
