using System.Data;

namespace Allabex.Core.WebNext.Models.Utils;

/// <summary>
/// Copies of data rows.
/// </summary>
public static class DataRowExtensions
{
    /// <summary>
    /// A new row of the table (not added to it) with the row's values in the columns the table also
    /// has (by name); the table's other columns keep their defaults.
    /// </summary>
    public static DataRow CloneRow(this DataRow row, DataTable table)
    {
        var result = table.NewRow();
        foreach (DataColumn column in row.Table.Columns)
        {
            if (table.Columns.Contains(column.ColumnName))
                result[column.ColumnName] = row[column];
        }
        return result;
    }
}
