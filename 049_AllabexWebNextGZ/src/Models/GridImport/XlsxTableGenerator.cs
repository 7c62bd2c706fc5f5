/*
 * Writes a table into an xlsx workbook and reads rows back from the first sheet of one. WriteTable
 * builds a stylesheet, a data sheet with a header row and the data rows, and one hidden sheet per
 * dictionary column, which backs a drop-down list validation on that column. FillTable and ToTable
 * both read through ReadRows, which keys each row's cells by zero-based column index, and through
 * CellText, which resolves inline and shared strings. CellReference and ColumnIndex convert
 * between zero-based column indexes and column letters in opposite directions. The style constants
 * must match the order of the cell formats in CreateStylesheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    /// <summary>
    /// Writes a table to an xlsx workbook (a header row of the column titles, then the rows; a
    /// column with a dictionary gets a drop-down list of its values) and reads a table back from
    /// the first sheet of a workbook.
    /// </summary>
    public class XlsxTableGenerator : ITableImportService, ITableExportService
    {
        /// <summary>
        /// Style indexes of the cell formats of the workbook's stylesheet.
        /// </summary>
        private const uint HeaderStyle = 1;
        /// <summary>
        /// Index 2 is the third CellFormat in CreateStylesheet, the one with built-in number format
        /// 14. Index 1 is the bold-font format. Reordering those formats changes what these
        /// constants select.
        /// </summary>
        private const uint DateStyle = 2;

        public void WriteTable(ExportTable table, IExportData data, Stream stream)
        {
            using var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();
            workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = CreateStylesheet();
            var sheets = workbookPart.Workbook.AppendChild(new Sheets());

            var sheetData = new SheetData();
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            var worksheet = new Worksheet();
            // Only columns with a width get a Column element, and the index is kept so Min and Max
            // name the 1-based sheet column: the third column (i = 2) gets Min = Max = 3.
            var widths = table.Columns.Select((c, i) => (c, i)).Where(x => x.c.Width.HasValue).ToList();
            if (widths.Count > 0)
                worksheet.Append(new Columns(widths.Select(x => new Column
                {
                    Min = (uint)x.i + 1, Max = (uint)x.i + 1, Width = x.c.Width.Value / 7.0, CustomWidth = true
                })));
            // The optional cols element is appended before sheetData, the order the worksheet
            // schema expects.
            worksheet.Append(sheetData);
            worksheetPart.Worksheet = worksheet;
            sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = SheetName(table.Title) });

            var header = new Row { RowIndex = 1 };
            for (var i = 0; i < table.Columns.Count; i++)
                header.Append(TextCell(CellReference(i, 1), string.IsNullOrEmpty(table.Columns[i].Title) ? table.Columns[i].Name : table.Columns[i].Title, HeaderStyle));
            sheetData.Append(header);

            // Row 1 is the header, so the first data row gets RowIndex 2.
            uint rowIndex = 1;
            if (data != null)
            {
                var enumerator = data.Enumerator;
                while (enumerator.MoveNext())
                {
                    rowIndex++;
                    var row = new Row { RowIndex = rowIndex };
                    for (var i = 0; i < table.Columns.Count; i++)
                    {
                        var cell = ValueCell(CellReference(i, rowIndex), table.Columns[i], data.GetValueInRow(enumerator.Current, table.Columns[i].Name));
                        // ValueCell gives null for null or DBNull values, so such cells are left
                        // out and rows can have gaps. ReadRows restores the positions from the
                        // cell references.
                        if (cell != null)
                            row.Append(cell);
                    }
                    sheetData.Append(row);
                }
            }

            // Каждому справочнику - скрытый лист со значениями и список выбора на колонке
            var validations = new DataValidations();
            // The data sheet has SheetId 1, and each dictionary sheet takes the next id, named
            // dict2, dict3 and so on.
            uint sheetId = 1;
            for (var i = 0; i < table.Columns.Count; i++)
            {
                var column = table.Columns[i];
                if (column.Dictionary == null || string.IsNullOrEmpty(column.DictColumnName))
                    continue;

                var values = new List<string>();
                var enumerator = column.Dictionary.Enumerator;
                while (enumerator.MoveNext())
                {
                    var value = column.Dictionary.GetValueInRow(enumerator.Current, column.DictColumnName);
                    if (value != null && value != DBNull.Value)
                        values.Add(Convert.ToString(value, CultureInfo.CurrentCulture));
                }

                sheetId++;
                var dictName = "dict" + sheetId;
                var dictData = new SheetData();
                for (var r = 0; r < values.Count; r++)
                    dictData.Append(new Row(TextCell(CellReference(0, (uint)r + 1), values[r], 0)) { RowIndex = (uint)r + 1 });
                var dictPart = workbookPart.AddNewPart<WorksheetPart>();
                dictPart.Worksheet = new Worksheet(dictData);
                sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(dictPart), SheetId = sheetId, Name = dictName, State = SheetStateValues.Hidden });

                // A dictionary with no values still gets its hidden sheet, but no validation,
                // since there would be no range for the list.
                if (values.Count == 0)
                    continue;
                // The column letters come from the row-1 reference with the trailing 1 trimmed: i
                // = 27 gives "AB1", then "AB".
                var columnLetter = CellReference(i, 1).TrimEnd('1');
                // The list applies from row 2 to the sheet's last row, so the header is excluded,
                // and points at the hidden sheet's values, e.g. dict2!$A$1:$A$5 for five values.
                validations.Append(new DataValidation
                {
                    Type = DataValidationValues.List,
                    AllowBlank = true,
                    ShowErrorMessage = true,
                    SequenceOfReferences = new ListValue<StringValue> { InnerText = $"{columnLetter}2:{columnLetter}1048576" },
                    Formula1 = new Formula1($"{dictName}!$A$1:$A${values.Count}")
                });
            }

            if (validations.HasChildren)
            {
                validations.Count = (uint)validations.ChildElements.Count;
                // Count must equal the number of validations. The block goes directly after
                // sheetData, which keeps the element order of this worksheet.
                worksheet.InsertAfter(validations, sheetData);
            }

            workbookPart.Workbook.Save();
        }

        public void FillTable(ExportTable table, IImportData data, Stream stream, bool skipFirstRow, StringBuilder errors)
        {
            using var document = SpreadsheetDocument.Open(stream, false);
            var workbookPart = document.WorkbookPart;
            var rowIndex = 0;
            foreach (var cells in ReadRows(workbookPart))
            {
                // rowIndex counts row elements as read, starting at 1, so the skipped header is
                // counted and error messages number rows the same way.
                if (++rowIndex == 1 && skipFirstRow)
                    continue;

                object row = data.CreateNewRow();
                bool hasValue = false;
                for (int cellIndex = 0; cellIndex < table.Columns.Count; cellIndex++)
                {
                    // Cells are matched to table columns by position. A missing cell leaves its
                    // value unset, and cells beyond the table's columns are never read.
                    if (!cells.TryGetValue(cellIndex, out var cell))
                        continue;
                    var column = table.Columns[cellIndex];
                    var text = CellText(workbookPart, cell);
                    if (string.IsNullOrEmpty(text))
                        continue;

                    try
                    {
                        switch (column.ColumnType)
                        {
                            case ExportColumnType.Number:
                                // Numeric cell text uses a dot decimal separator, hence the
                                // invariant culture.
                                data.SetValueInRow(row, column.Name, double.Parse(text, CultureInfo.InvariantCulture));
                                break;
                            case ExportColumnType.Date:
                                // Numeric text is taken as an OLE Automation serial, the form
                                // ValueCell writes dates in. Other text is parsed with the current
                                // culture.
                                data.SetValueInRow(row, column.Name, double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var oaDate)
                                    ? DateTime.FromOADate(oaDate)
                                    : DateTime.Parse(text));
                                break;
                            case ExportColumnType.Boolean:
                                // "1" is true and "0" is false. Any other text goes to bool.Parse,
                                // which throws FormatException for text it does not accept.
                                data.SetValueInRow(row, column.Name, text == "1" || (text != "0" && bool.Parse(text)));
                                break;
                            default:
                                data.SetValueInRow(row, column.Name, text);
                                break;
                        }
                        hasValue = true;
                    }
                    catch (FormatException ex)
                    {
                        // A failed cell is reported by row count and column title (or name), and
                        // the rest of the row is still read.
                        errors.AppendLine($"Строка {rowIndex} Столбец {(string.IsNullOrEmpty(column.Title) ? column.Name : column.Title)} Ошибка: {ex.Message};");
                    }
                }
                // Rows with no successfully set cell, blank or all failing, are not added.
                if (hasValue)
                    data.AddRow(row);
            }
        }

        /// <summary>
        /// The first sheet of the workbook as a table of text columns named by its first row.
        /// </summary>
        public static DataTable ToTable(Stream stream)
        {
            using var document = SpreadsheetDocument.Open(stream, false);
            var workbookPart = document.WorkbookPart;
            var table = new DataTable("XlsData");
            var first = true;
            foreach (var cells in ReadRows(workbookPart))
            {
                if (first)
                {
                    first = false;
                    // The column count is the highest header index plus one. For header cells in A
                    // and C, the keys are 0 and 2, giving three columns.
                    var count = cells.Count == 0 ? 0 : cells.Keys.Max() + 1;
                    for (var i = 0; i < count; i++)
                    {
                        var name = cells.TryGetValue(i, out var headerCell) ? CellText(workbookPart, headerCell) : null;
                        // Missing, empty or repeated names become "Column" plus the 1-based
                        // position, e.g. an empty B header becomes "Column2".
                        table.Columns.Add(string.IsNullOrEmpty(name) || table.Columns.Contains(name) ? "Column" + (i + 1) : name, typeof(string));
                    }
                    continue;
                }

                var row = table.NewRow();
                // Cells to the right of the header's last column are dropped.
                foreach (var pair in cells.Where(p => p.Key < table.Columns.Count))
                    row[pair.Key] = CellText(workbookPart, pair.Value);
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The rows of the first sheet, each as its cells by zero-based column index.
        /// </summary>
        private static IEnumerable<Dictionary<int, Cell>> ReadRows(WorkbookPart workbookPart)
        {
            // First() throws InvalidOperationException when the workbook has no sheet.
            var sheet = workbookPart.Workbook.Sheets.Elements<Sheet>().First();
            var worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
            foreach (var row in worksheetPart.Worksheet.Descendants<Row>())
            {
                var cells = new Dictionary<int, Cell>();
                var index = 0;
                foreach (var cell in row.Elements<Cell>())
                {
                    if (cell.CellReference?.Value != null)
                        index = ColumnIndex(cell.CellReference.Value);
                    // A cell without a reference takes the position after the previous cell:
                    // references A1, none, D1 give indexes 0, 1 and 3.
                    cells[index++] = cell;
                }
                yield return cells;
            }
        }

        private static string CellText(WorkbookPart workbookPart, Cell cell)
        {
            if (cell.DataType?.Value == CellValues.InlineString)
                return cell.InlineString?.InnerText;
            var text = cell.CellValue?.InnerText;
            if (text != null && cell.DataType?.Value == CellValues.SharedString)
                return workbookPart.SharedStringTablePart.SharedStringTable.Elements<SharedStringItem>().ElementAt(int.Parse(text)).InnerText;
            // Numbers, booleans and date serials come back as their raw stored text.
            return text;
        }

        private static Cell ValueCell(string reference, ExportColumn column, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            switch (column.ColumnType)
            {
                // A Number value that is not IConvertible, or a Date or Boolean of another type,
                // falls through to a text cell.
                case ExportColumnType.Number when value is IConvertible:
                    return new Cell { CellReference = reference, DataType = CellValues.Number, CellValue = new CellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture)) };
                case ExportColumnType.Date when value is DateTime date:
                    return new Cell { CellReference = reference, StyleIndex = DateStyle, CellValue = new CellValue(date.ToOADate()) };
                case ExportColumnType.Boolean when value is bool flag:
                    return new Cell { CellReference = reference, DataType = CellValues.Boolean, CellValue = new CellValue(flag) };
                default:
                    return TextCell(reference, Convert.ToString(value, CultureInfo.CurrentCulture), 0);
            }
        }

        private static Cell TextCell(string reference, string text, uint style)
        {
            return new Cell
            {
                CellReference = reference,
                DataType = CellValues.InlineString,
                InlineString = new InlineString(new Text(text ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve }),
                StyleIndex = style
            };
        }

        private static Stylesheet CreateStylesheet()
        {
            // Positions are indexes that cells refer to. Font 1 is bold for the header, and the
            // first two fills are the none and gray125 pair spreadsheets reserve.
            return new Stylesheet(
                new Fonts(new Font(), new Font(new Bold())) { Count = 2 },
                new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2 },
                new Borders(new Border()) { Count = 1 },
                new CellFormats(
                    new CellFormat(),
                    new CellFormat { FontId = 1, ApplyFont = true },
                    new CellFormat { NumberFormatId = 14, ApplyNumberFormat = true }) { Count = 3 });
        }

        /// <summary>
        /// A sheet name: at most 31 characters, none of []:*?/\.
        /// </summary>
        private static string SheetName(string title)
        {
            // Each of []:*?/\ becomes a space, so "Q1/Q2" turns into "Q1 Q2". A null title falls
            // back to a default name.
            var name = new string((title ?? "Лист 1").Select(c => "[]:*?/\\".IndexOf(c) >= 0 ? ' ' : c).ToArray());
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }

        private static string CellReference(int columnIndex, uint rowIndex)
        {
            var letters = string.Empty;
            // Bijective base 26 with no zero digit: index 0 gives A, 25 gives Z, and 26 gives AA
            // (n = 27 yields A, then n = 1 yields A).
            for (var n = columnIndex + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;
            return letters + rowIndex;
        }

        private static int ColumnIndex(string reference)
        {
            var index = 0;
            // Only the leading letters count: "AB12" gives 1, then 1 × 26 + 2 = 28, and 27 after
            // the final minus one.
            foreach (var c in reference.TakeWhile(char.IsLetter))
                index = index * 26 + (char.ToUpperInvariant(c) - 'A' + 1);
            return index - 1;
        }
    }
}
