/*
 * Exports grid data to a spreadsheet file, and imports uploaded spreadsheets or delimited text
 * back into row dictionaries, both driven by per-grid XML settings. Each direction first builds a
 * GridImportContext, then hands its ExportTable to a format service chosen by extension: xlsx for
 * export, and xlsx, csv or txt for import. Export rewrites dictionary-backed columns of the
 * outcome so the file shows dictionary values rather than stored keys. Import parses the file into
 * raw rows, deletes it, and maps each row through the field settings, turning dictionary values
 * back into document fields. Errors and warnings come back as text next to the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.WebNext.GZ.Models.Utils;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Models.GridImport
{
    
    public class GridImportManager
    {
        /// <summary>
        /// Keyed by extension without the dot. The default dictionary comparer is case-sensitive,
        /// so "XLSX" does not match "xlsx".
        /// </summary>
        readonly Dictionary<string, ITableImportService> m_importServices;
        readonly Dictionary<string, ITableExportService> m_exportServices;

        /// <summary>
        /// These classify each DictFieldsList entry during import. A literal null gives DBNull, an
        /// unsigned number like "12.5" gives a double, and a single-quoted text like "'A'" gives A.
        /// Anything else, for example "-1", is read as a dictionary column name.
        /// </summary>
        readonly Regex _nullRegex = new Regex(@"^null$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        readonly Regex _numericRegex = new Regex(@"^\d+(\.\d+)?$", RegexOptions.Compiled);
        readonly Regex _stringRegex = new Regex(@"^'.*'$", RegexOptions.Compiled);

        public GridImportManager()
        {
            m_exportServices = new Dictionary<string, ITableExportService>()
            {
                {"xlsx", new XlsxTableGenerator()}
            };
            m_importServices = new Dictionary<string, ITableImportService>()
            {
                {"xlsx", new XlsxTableGenerator()}, {"csv", new CsvTableImportService()}, {"txt", new CsvTableImportService()}
            };
        }


        /// <summary>
        /// Returns an anonymous object holding only the generated file name. The file itself is
        /// written to the user's common folder.
        /// </summary>
        public async Task<object> GridExportAsync(UserSession user,
            GridPrintIdentifier identifier,
            DictionaryAdapter dictionaryAdapter,
            SettingsAdapter settingsAdapter,
            CancellationToken cancellationToken, string extension = "xlsx")
        {
            if (!m_exportServices.ContainsKey(extension))
                throw new Exception("Неподдерживаемый тип экспорта");

            var context = new GridImportContext();
            await context.InitGridImportContext(user, dictionaryAdapter, settingsAdapter, identifier, cancellationToken);

            // Values are rewritten only when there are outcome rows. Otherwise the table is
            // written with empty or null data.
            if (identifier.outcome != null && identifier.outcome.Rows.Count > 0)
            {
                foreach (ExportColumn column in context.Table.Columns)
                {
                    var field = context.GridImportSettings.Fields.First(f => f.Name.Equals(column.Name, StringComparison.OrdinalIgnoreCase));
                    foreach (DataRow row in identifier.outcome.Rows)
                    {
                        // Every string cell of the column passes through ReplaceAsciiSymbols
                        // before any dictionary mapping, whether or not the field has a
                        // dictionary.
                        if (row[field.Name] is string)
                        {
                            row[field.Name] = AsciiManipulation.ReplaceAsciiSymbols((string)row[field.Name]);
                        }
                    }

                    if (field.Dictionary == null)
                        continue;

                    // DocFieldsList and DictFieldsList are parallel lists: the i-th document field
                    // is filled from the i-th dictionary field. This finds which dictionary column
                    // the field's own stored value comes from.
                    int index = field.Dictionary.DocFieldsList.FindIndex(0, s => s.Equals(field.Name, StringComparison.OrdinalIgnoreCase));
                    var dictColumnName = index > -1 ? field.Dictionary.DictFieldsList[index].ToLower() : string.Empty;

                    // If that source column is also the display column, the stored value already
                    // is what should be shown, so there is nothing to translate.
                    if (field.Dictionary.ColumnName.Equals(dictColumnName, StringComparison.OrdinalIgnoreCase))
                        continue;

                    DataTable dict = context.Dictionaries[field.Name];
                    string columnName = field.Name;

                    // On a type mismatch, the original column is renamed to name plus a GUID so it
                    // keeps the raw keys. A new column under the field's name, with the
                    // dictionary's type, receives the display values. For example, int ids with a
                    // string display column get a new string column.
                    if (identifier.outcome.Columns[field.Name].DataType != dict.Columns[field.Dictionary.ColumnName].DataType)
                    {
                        columnName = identifier.outcome.Columns[field.Name].ColumnName + Guid.NewGuid();

                        if (identifier.outcome != null)
                        {
                            identifier.outcome.Columns[field.Name].ColumnName = columnName;
                            identifier.outcome.Columns.Add(field.Name, dict.Columns[field.Dictionary.ColumnName].DataType);
                        }
                    }

                    // This checks whether the display column itself is mapped to some document
                    // field, in which case the outcome may already hold the display value.
                    int docIndex = field.Dictionary.DictFieldsList.FindIndex(0, s => s.Equals(field.Dictionary.ColumnName, StringComparison.OrdinalIgnoreCase));

                    if (docIndex > -1)
                    {
                        var docColumnName = field.Dictionary.DocFieldsList[docIndex].ToLower();

                        // If that document column is absent from the outcome, any rename done
                        // above is undone and the values stay as they are.
                        if (!identifier.outcome.Columns.Contains(docColumnName))
                        {
                            if (columnName != field.Name)
                            {
                                identifier.outcome.Columns.Remove(field.Name);
                                identifier.outcome.Columns[columnName].ColumnName = field.Name;
                            }
                            continue;
                        }

                        foreach (DataRow row in identifier.outcome.Rows)
                        {
                            row[field.Name] = row[docColumnName];
                        }
                    }
                    else
                    {
                        foreach (DataRow row in identifier.outcome.Rows)
                        {
                            // Linear scan per row, so cost grows as rows times list size. The values
                            // are compared as text: a link read from the request's JSON is a long,
                            // the list's an int.
                            DataRow dictRow = dict.AsEnumerable().FirstOrDefault(r => Convert.ToString(r[dictColumnName]) == Convert.ToString(row[columnName]));
                            // Rows with no match keep their current value: the raw key, or DBNull
                            // in a newly added typed column.
                            if (dictRow != null)
                            {
                                row[field.Name] = dictRow[field.Dictionary.ColumnName];
                            }
                        }
                    }
                }
            }

            var userFolder = GzPathProvider.UserCommon(user);
            // A random name, made unique within the user's common folder. FileMode.Create replaces
            // any existing file at that path.
            var fileName = FileUtils.GetUniqueFileName(Path.GetRandomFileName(), userFolder);
            var path = Path.Combine(userFolder, fileName);

            await using var stream = File.Open(path, FileMode.Create);
            
            // The layout comes from the context table, and the rows from the possibly rewritten
            // outcome.
            m_exportServices[extension].WriteTable(context.Table, identifier.outcome == null ? null : new DataTableWrapper(identifier.outcome), stream);

            return (new { filename = fileName });
        }
        /// <summary>
        /// Writes a caller-supplied layout and rows without reading any settings. The file goes to
        /// the user's physical uploads folder under a GUID-based name.
        /// </summary>
        public async Task<object> GridSimpleExportAsync(UserSession user, ILogger logger, ExportTable table, List<Dictionary<string, object>> data, CancellationToken cancellationToken)
        {
            var fileName = "grid-" + Guid.NewGuid() + ".xlsx";
            fileName = fileName.ReplaceInvalidCharacters();
            var path = Path.Combine(Allabex.Core.WebNext.Models.PathProvider.GetUserPhysicalUploads(user), fileName);

            await using var s = new FileStream(path, FileMode.OpenOrCreate);
            m_exportServices["xlsx"].WriteTable(table, data == null ? null : new ListDictionaryWrapper(data), s);
            return (new { filename = fileName });
        }

        public async Task<object> GridImportAsync(UserSession user,
            GridPrintIdentifier identifier,
            string fileName,
            string uid,
            DictionaryAdapter dictionaryAdapter,
            SettingsAdapter settingsAdapter,
            CancellationToken cancellationToken)
        {
            // Only uid is sanitized. Both path levels are then checked, so a fileName or uid that
            // resolves outside the uploads root is rejected the same way as a missing file.
            uid = uid.ReplaceInvalidCharacters();
            var uploadsRoot = Allabex.Core.WebNext.Models.PathProvider.GetCommonPhysicalToUploads();
            var uploadFolder = Path.Combine(uploadsRoot, uid);
            var path = Path.Combine(uploadFolder, fileName);
            if (!IsInsideFolder(uploadFolder, uploadsRoot) || !IsInsideFolder(path, uploadFolder) || !File.Exists(path))
                throw new Exception("Не удалось обнаружить загруженный файл!");
            
            // The extension is the text after the last dot; a name without a dot yields the whole
            // name. The lookup is case-sensitive, so "data.CSV" yields "CSV", which is rejected.
            var extension = fileName.Substring(fileName.LastIndexOf('.') + 1);
            var data = new List<Dictionary<string, object>>();

            var errors = new StringBuilder();
            var warnings = new StringBuilder();

            // An unsupported type returns an error result instead of throwing, before the file is
            // opened.
            if (!m_importServices.ContainsKey(extension))
            {
                return new {errors = "Неверный файл. Разрешенные типы файлов: " + string.Join(", ", m_importServices.Keys.ToArray()), warnings = warnings.ToString(), data = data};
            }

            var context = new GridImportContext();
            await context.InitGridImportContext(user, dictionaryAdapter, settingsAdapter, identifier, cancellationToken);
            var innerData = new List<Dictionary<string, object>>();
            
            // The finally block deletes the uploaded file whether parsing succeeds, reports errors
            // or throws, so a retry needs a new upload.
            try
            {
                await using (var file = new FileStream(path, FileMode.Open))
                {
                    // The mapping below looks raw rows up by table column name. Parse problems are
                    // appended to errors rather than thrown.
                    m_importServices[extension].FillTable(context.Table, new ListDictionaryWrapper(innerData), file, identifier.skipFirstRow, errors);
                }

                // Any parse error stops the import and returns the error text with an empty data
                // list.
                if (errors.Length > 0)
                    return new { errors = errors.ToString(), warnings = warnings.ToString(), data = data};
            }
            finally
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            // The counter is 1-based and is used only in error and warning messages.
            var rowIndex = 0;

            foreach (Dictionary<string, object> row in innerData)
            {
                rowIndex++;
                var dataRow = new Dictionary<string, object>();

                // Fields are processed by Order, and keys are lowercased. When two fields write
                // the same key, as dictionary mappings can, the later field's value wins.
                foreach (var field in context.GridImportSettings.Fields.OrderBy(c => c.Order))
                {
                    ExportColumn tableColumn = context.Table.Columns.FirstOrDefault(c => string.Equals(c.Name, field.Name, StringComparison.OrdinalIgnoreCase));
                    // A field is skipped when it has no table column, is read-only, or its cell is
                    // absent from the parsed row.
                    if (tableColumn == null || field.Readonly || field.Calculate == null && !row.ContainsKey(tableColumn.Name))
                        continue;

                    // A failure is recorded against the row number and column name. The remaining
                    // fields of the row still run, and the row is still added.
                    try
                    {
                        if (field.Calculate != null)
                        {
                            dataRow[field.Name.ToLower()] = field.Calculate.Execute(row);
                        }
                        else if (field.Dictionary != null && context.Dictionaries[field.Name] != null)
                        {
                            DataTable dict = context.Dictionaries[field.Name];
                            // A dictionary row matches when its display column equals the cell,
                            // both trimmed, with case sensitivity set by IgnoreCase. If a parent
                            // is configured, the dictionary's parent column must also equal the
                            // raw row's parent value, case-insensitively.
                            DataRow dictRow = dict.AsEnumerable().FirstOrDefault(r => r[field.Dictionary.ColumnName].ToString().Trim().Equals(row[tableColumn.Name].ToString().Trim(), field.Dictionary.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) &&
                                (field.Dictionary.Parent == null || r[field.Dictionary.Parent.ColumnName].ToString().Trim().Equals(row[field.Dictionary.Parent.Name].ToString().Trim(), StringComparison.OrdinalIgnoreCase)));

                            // если не найдена запись в словале, то:
                            if (dictRow == null)
                            {
                                // Without a match, the field writes nothing, a warning names the
                                // row and the column title (or the name if the title is empty),
                                // and the row is kept.
                                warnings.AppendLine($"Строка {rowIndex} Столбец {(string.IsNullOrEmpty(tableColumn.Title) ? tableColumn.Name : tableColumn.Title)} - Значение отсутствует в справочнике;\r\n");
                                continue;
                            }

                            // Из загруженной строки делаем строку для сохранения
                            for (int i = 0; i < field.Dictionary.DictFieldsList.Count; i++)
                            {
                                // Each entry is either a literal or a dictionary column name,
                                // written to the parallel document field. For example, dictionary
                                // fields ["id", "'X'", "null"] against document fields ["ref",
                                // "kind", "note"] set ref to dictRow["id"], kind to X, and note to
                                // DBNull.
                                string value = field.Dictionary.DictFieldsList[i];

                                if (_nullRegex.IsMatch(value))
                                    dataRow[field.Dictionary.DocFieldsList[i].ToLower()] = DBNull.Value;
                                else if (_numericRegex.IsMatch(value))
                                    dataRow[field.Dictionary.DocFieldsList[i].ToLower()] = double.Parse(value, CultureInfo.InvariantCulture);
                                else if (_stringRegex.IsMatch(value))
                                    dataRow[field.Dictionary.DocFieldsList[i].ToLower()] = value.Trim('\'');
                                else
                                    dataRow[field.Dictionary.DocFieldsList[i].ToLower()] = dictRow[value];
                            }
                        }
                        else
                        {
                            // A plain field copies the raw cell under its lowercased name, with no
                            // type conversion.
                            dataRow[field.Name.ToLower()] = row[tableColumn.Name];
                        }
                    }
                    catch (Exception ex)
                    {
                        errors.AppendLine($"Строка {rowIndex} Столбец {tableColumn.Name} Ошибка: {ex.Message};\r\n");
                    }
                }

                // Rows are added even when some of their fields produced errors or warnings, so
                // the result can hold data and errors together.
                data.Add(dataRow);
            }

            return new { errors = errors.ToString(), warnings = warnings.ToString(), data = data};
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath, and a trailing separator is added to the
        /// root so that "uploads2" is not treated as inside "uploads". The comparison is ordinal
        /// and case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            var root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// Maps each lowercased field name to the ParamValues written in the stored settings, for
        /// dictionary fields that have them. No grid override applies, because the context is not
        /// initialized. A later field with the same lowercased name overwrites an earlier one.
        /// </summary>
        public static async Task<Dictionary<string, string>> DictionaryValuesAsync(UserSession user, string objectCode, string alias, SettingsAdapter settingsAdapter, CancellationToken cancellationToken)
        {
            GridImportSettings gridImportSettings = await new GridImportContext().GetGridImportSettingsAsync(objectCode, alias, settingsAdapter, cancellationToken);

            IEnumerable<GridImportField> importFields = gridImportSettings.Fields.Where(f => f.Dictionary != null && !string.IsNullOrEmpty(f.Dictionary.ParamValues));
            var list = new Dictionary<string, string>();

            foreach (GridImportField f in importFields)
            {
                list[f.Name.ToLower()] = f.Dictionary.ParamValues;
            }

            return list;
        }
    }
}
