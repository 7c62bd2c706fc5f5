using System.Data;
using System.Globalization;

namespace Allabex.Core.WebNext.Models.Utils;

/// <summary>
/// Records the web client sends as column-value dictionaries.
/// </summary>
public static class DictionaryExtensions
{
    /// <summary>
    /// A new row of the table (not added to it) with the record's values in the columns of the same
    /// names, converted to the columns' types; null becomes DBNull, and names the table lacks are
    /// skipped.
    /// </summary>
    public static DataRow CloneToRow(this Dictionary<string, object> record, DataTable table)
    {
        var row = table.NewRow();
        foreach (var pair in record)
        {
            if (!table.Columns.Contains(pair.Key))
                continue;
            var column = table.Columns[pair.Key];
            row[column] = pair.Value == null ? DBNull.Value : Convert.ChangeType(pair.Value, column.DataType, CultureInfo.InvariantCulture);
        }
        return row;
    }
}
