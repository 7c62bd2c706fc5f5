using System.Data;

namespace Allabex.Core.WebNext.Models.Utils;

/// <summary>
/// Row lookups on data tables.
/// </summary>
public static class DataTableExtensions
{
    /// <summary>
    /// Rows whose column holds the value, compared as text; a null value finds the rows where the
    /// column is empty.
    /// </summary>
    public static DataRow[] Select(this DataTable table, string columnName, object value)
    {
        var text = value?.ToString();
        return table.Rows.Cast<DataRow>()
            .Where(row => row[columnName] == DBNull.Value ? text == null : row[columnName].ToString() == text)
            .ToArray();
    }

    /// <summary>
    /// Names of the table's columns of the type, in column order.
    /// </summary>
    public static List<string> GetColumnsListForType(this DataTable table, Type type)
    {
        return table.Columns.Cast<DataColumn>().Where(column => column.DataType == type).Select(column => column.ColumnName).ToList();
    }
}
