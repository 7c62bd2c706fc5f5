using System.Data;
using System.Data.Common;

namespace Allabex.SMEV.Utils.Extensions.Data;

/// <summary>
/// Helpers for data values, data sets and readers.
/// </summary>
public static class DataExtension
{
    /// <summary>
    /// The bytes as text (see <see cref="ByteArrayExtension.GetString"/>).
    /// </summary>
    public static string GetString(byte[] data)
    {
        return data.GetString();
    }

    /// <summary>
    /// Compares two strings with the ordinal rules, ignoring case; two nulls are equal.
    /// </summary>
    public static bool EqualsOIC(this string value, string other)
    {
        return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether the value is null, DBNull or empty text.
    /// </summary>
    public static bool IsNullOrDBNullOrEmpty(this object value)
    {
        return value == null || value is DBNull || (value is string text && text.Length == 0);
    }

    /// <summary>
    /// The value of the cell, or null when the data set has no such table, row or column.
    /// </summary>
    public static object GetCellValue(this DataSet dataSet, int table, int row, string column)
    {
        if (dataSet == null || table >= dataSet.Tables.Count) return null;
        return dataSet.Tables[table].GetCellValue(row, column);
    }

    /// <summary>
    /// The value of the cell, or null when the table has no such row or column.
    /// </summary>
    public static object GetCellValue(this DataTable dataTable, int row, string column)
    {
        if (dataTable == null || row >= dataTable.Rows.Count) return null;
        return dataTable.Rows[row].GetCellValue(column);
    }

    /// <summary>
    /// The value of the column, or null when the row has no such column.
    /// </summary>
    public static object GetCellValue(this DataRow row, string column)
    {
        if (row == null || !row.Table.Columns.Contains(column)) return null;
        return row[column];
    }

    /// <summary>
    /// Copies a binary column of the current row to the stream in chunks, so large values are not
    /// held in memory (the reader may be opened with SequentialAccess).
    /// </summary>
    public static async Task CopyBytesToStreamAsync(this DbDataReader reader, int ordinal, Stream stream)
    {
        if (await reader.IsDBNullAsync(ordinal).ConfigureAwait(false)) return;
        await using var data = reader.GetStream(ordinal);
        await data.CopyToAsync(stream).ConfigureAwait(false);
    }
}
