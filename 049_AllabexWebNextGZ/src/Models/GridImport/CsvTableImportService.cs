/*
 * Reads semicolon-separated lines from a stream and adds each one as a row to the import data.
 * Each cell is converted according to the type of the table column at the same position. A line
 * whose cells are all empty produces no row. Writing a table is not supported and always throws.
 */
using System;
using System.IO;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    public class CsvTableImportService : ITableImportService, ITableExportService
    {
        public void FillTable(ExportTable table, IImportData data, Stream stream, bool skipFirstRow, System.Text.StringBuilder errors)
        {
            // The text is decoded with Encoding.Default. The reader is never disposed, so this
            // method leaves the caller's stream open.
            StreamReader reader = new StreamReader(stream, System.Text.Encoding.Default);

            int rowIndex = 0;
            while (!reader.EndOfStream)
            {
                var str = reader.ReadLine();
                // Empty lines short-circuit before the counter is incremented. So, with
                // skipFirstRow set, the first non-empty line is the one skipped, even when blank
                // lines come before it.
                if (string.IsNullOrEmpty(str) || (++rowIndex == 1 && skipFirstRow))
                    continue;

                // Quoting is not handled, so a semicolon inside a value splits it. For example,
                // "a;b" becomes two cells.
                string[] values = str.Split(';');
                object row = data.CreateNewRow();

                bool hasValue = false;
                for (int cellIndex = 0; cellIndex < table.Columns.Count; cellIndex++)
                {
                    // Cells beyond the column count are ignored, and a short line leaves its
                    // trailing columns unset.
                    if (cellIndex >= values.Length)
                        break;
                    // An empty cell leaves that column unset in the row and does not count towards
                    // hasValue.
                    if (string.IsNullOrEmpty(values[cellIndex]))
                        continue;
                    var column = table.Columns[cellIndex];

                    switch (column.ColumnType)
                    {
                        case ExportColumnType.Number:
                            // The Parse calls use the current culture. A cell that fails to parse
                            // throws out of FillTable, and nothing is written to the errors
                            // builder.
                            data.SetValueInRow(row, column.Name, double.Parse(values[cellIndex]));
                            break;
                        case ExportColumnType.Date:
                            data.SetValueInRow(row, column.Name, DateTime.Parse(values[cellIndex]));
                            break;
                        case ExportColumnType.Boolean:
                            data.SetValueInRow(row, column.Name, bool.Parse(values[cellIndex]));
                            break;
                        default:
                            data.SetValueInRow(row, column.Name, values[cellIndex]);
                            break;
                    }

                    hasValue = true;
                }
                if (hasValue)
                    data.AddRow(row);
            }
        }

        public void WriteTable(ExportTable table, IExportData data, Stream stream)
        {
            throw new NotSupportedException();
        }
    }
}
