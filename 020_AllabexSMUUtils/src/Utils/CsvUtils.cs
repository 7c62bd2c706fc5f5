/*
 * Turns a DataTable into semicolon-separated text: a header line of column names, then one line
 * per row, with every field quoted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Утилиты для работы с данными в формате CSV.
    /// </summary>
    public static class CsvUtils
    {
        public static string ToCsvString(this DataTable table)
        {
            var builder = new StringBuilder();

            var columnNames = table.Columns.Cast<DataColumn>().Select(column => QuoteValue(column.ColumnName));
            builder.AppendLine(String.Join(";", columnNames));

            foreach (var row in table.Rows.Cast<DataRow>())
            {
                // Null and DBNull both become an empty quoted field. Other values use their
                // ToString result.
                IEnumerable<String> fields = row.ItemArray.Select(field => field == null || field == DBNull.Value ? string.Empty : field.ToString()).Select<string, string>(QuoteValue);
                builder.AppendLine(String.Join(";", fields));
            }
            return builder.ToString();
        }

        static string QuoteValue(string value)
        {
            // Embedded quotes are doubled, so a"b becomes "a""b". Semicolons and line breaks stay
            // inside one field.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
