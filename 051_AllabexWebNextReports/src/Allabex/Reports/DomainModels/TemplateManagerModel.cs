using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Reports.DomainModels.QueryEdit.Helper;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportGenerator;
using Allabex.SKCellConvert.Helpers;
using MKS.Spreadsheet;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// The print template manager: the template files of the database (listed, opened, uploaded, deleted,
    /// exported to a file or as an SQL script) and the layout of a spreadsheet template on its active sheet:
    /// row 1 its settings (B1 the number of groups, C1 the further fields, E1 the further conditions, F1
    /// the server's sort, L1 the print settings as &lt;Tag&gt;value&lt;/Tag&gt; lines, N1 whether duplicates
    /// are deleted), then in column A the marks "^ Шапка группы №n:" (the group's field in B and its
    /// settings in C:G), "^ Данные" and "^ Концовка группы №n:"; the row above the first group holds the
    /// columns' header.
    /// </summary>
    public class TemplateManagerModel : BaseModel
    {
        /// <summary>What the manager does with the chosen templates.</summary>
        public enum OperationType
        {
            Create,
            Copy,
            Import,
            FileExport,
            ScriptExport
        }

        private const string GroupHeaderMark = "^ Шапка группы №", DataMark = "^ Данные", GroupEndMark = "^ Концовка группы №";

        private readonly IProxy<PrintAdapter> m_printProxy;
        private string m_printSettings;

        public TemplateManagerModel(BaseModelDeps baseModelDeps, IProxy<PrintAdapter> printProxy) : base(baseModelDeps)
        {
            m_printProxy = printProxy;
        }

        /// <summary>The template files of the database, as last loaded.</summary>
        public new TemplateManagerOutcome Outcome { get; set; }

        /// <summary>What the last upload or deletion did, a line a template.</summary>
        public string LogMessage { get; set; }

        /// <summary>Why the template asked for could not be opened.</summary>
        public string Error { get; set; }

        /// <summary>The errors the check of a template found (null: none).</summary>
        public string ErrorsList { get; set; }

        /// <summary>The name the template is uploaded under.</summary>
        public string TemplateName { get; set; }

        /// <summary>Whether the database is of the new version (as the client tells).</summary>
        public bool NewVersionDb { get; set; }

        /// <summary>Whether the upload writes the template opened (<see cref="TemplateBook"/> or <see cref="TemplateText"/>) rather than the chosen files.</summary>
        public bool UploadOpenedTemplate { get; set; }

        /// <summary>Whether the script export is written for PostgreSQL (else for SQL Server).</summary>
        public bool ExportToPostgreSQL { get; set; }

        /// <summary>The spreadsheet template opened.</summary>
        public Workbook TemplateBook { get; set; }

        /// <summary>The text (RTF or plain) template opened.</summary>
        public string TemplateText { get; set; }

        /// <summary>The template to open: its name and code.</summary>
        public Tuple<string, string> SelectedTemplateName { get; set; }

        /// <summary>The templates to delete (name, code), or the files to upload (their path twice).</summary>
        public List<Tuple<string, string>> SelectedTemplateNames { get; set; }

        /// <summary>The templates to export: name, whether it is a system one, code.</summary>
        public List<Tuple<string, bool, string>> SelectedTemplates { get; set; }

        /// <summary>The names of the files the templates are exported to.</summary>
        public List<string> SelectedFiles { get; set; }

        /// <summary>The template being exported: name and whether it is a system one.</summary>
        public Tuple<string, bool> ExportedTemplate { get; set; }

        public string ExportedTemplateFileName { get; set; }

        /// <summary>The script of the exported template: a line a row (column TEXT).</summary>
        public DataTable ScriptTable { get; set; }

        public CellRange TemplateDataRange { get; set; }

        public CellRange TemplateDopFieldsRange { get; set; }

        public CellRange TemplateDopConditionRange { get; set; }

        public CellRange TemplateSortListRange { get; set; }

        /// <summary>The marks of the groups' headers, group by group.</summary>
        public List<CellRange> TemplateGroupElementRange { get; set; }

        /// <summary>The marks of the groups' ends, group by group.</summary>
        public List<CellRange> TemplateGroupEndRanges { get; set; }

        /// <summary>The cells of the columns' header.</summary>
        public List<CellRange> TemplateHeaderRange { get; set; }

        public int TemplateGroupCount { get; set; }

        public ReportFormatViewer ReportFormatViewer { get; set; }

        public List<object> TemplateSortListElements { get; set; }

        public List<object> TemplateGroupCodes { get; set; }

        public List<object> TemplateGroupElements { get; set; }

        public List<object> TemplateHeaderElements { get; set; }

        public async Task GetTemplatesAsync(CancellationToken cancellationToken = default)
        {
            var templates = await m_printProxy.ExecuteAsync(a => a.GetTemplateFilesAsync(cancellationToken), cancellationToken).ConfigureAwait(false);
            Outcome = new TemplateManagerOutcome { Templates = templates };
        }

        /// <summary>
        /// Deletes the chosen templates' files; the log tells each one's fate, the outcome lists those left.
        /// </summary>
        public async Task DeleteTemplateAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken = default)
        {
            var log = new StringBuilder();
            foreach (var (name, _) in SelectedTemplateNames ?? [])
            {
                progress?.Report(new ProgressInfo(name));
                var deleted = await m_printProxy.ExecuteAsync(a => a.DeleteTemplateFileAsync(name, cancellationToken), cancellationToken).ConfigureAwait(false);
                log.AppendLine(deleted > 0 ? $"Шаблон '{name}' удален" : $"Шаблон '{name}' не найден");
            }
            LogMessage = log.ToString();
            await GetTemplatesAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the chosen template from the database.
        /// </summary>
        public void DownloadTemplate() => LoadTemplateAsync(SelectedTemplateName?.Item1).GetAwaiter().GetResult();

        /// <summary>
        /// Writes the template opened (under <see cref="TemplateName"/>) or the chosen files (under that name
        /// when it is one file, else their own names) to the database; the log tells what was written.
        /// </summary>
        public async Task UploadTemplateAsync()
        {
            var uploads = new List<(string Name, byte[] Data)>();
            if (UploadOpenedTemplate)
                uploads.Add((TemplateName, TemplateBook != null ? TemplateBook.SaveDocument(DocumentFormat.Xlsx) : Encoding.UTF8.GetBytes(TemplateText ?? string.Empty)));
            else
            {
                var files = SelectedTemplateNames ?? [];
                foreach (var (path, _) in files)
                    uploads.Add((files.Count == 1 && !string.IsNullOrEmpty(TemplateName) ? TemplateName : Path.GetFileName(path), await File.ReadAllBytesAsync(path).ConfigureAwait(false)));
            }

            var log = new StringBuilder();
            foreach (var (name, data) in uploads)
            {
                await m_printProxy.ExecuteAsync(a => a.SaveTemplateFileAsync(name, data, default)).ConfigureAwait(false);
                log.AppendLine($"Шаблон '{name}' загружен");
            }
            LogMessage = log.ToString();
            await GetTemplatesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Forgets the template opened and its layout.
        /// </summary>
        public void TemplateClear()
        {
            TemplateBook = null;
            TemplateText = null;
            Error = null;
            ErrorsList = null;
            TemplateDataRange = TemplateDopFieldsRange = TemplateDopConditionRange = TemplateSortListRange = null;
            TemplateGroupElementRange = [];
            TemplateGroupEndRanges = [];
            TemplateHeaderRange = [];
            TemplateGroupCount = 0;
            m_printSettings = null;
        }

        /// <summary>
        /// Opens the exported template from the database.
        /// </summary>
        public Task ExportTemplateFromServerToFileAsync(CancellationToken cancellationToken = default) =>
            LoadTemplateAsync(ExportedTemplate?.Item1, cancellationToken);

        /// <summary>
        /// The script that writes the exported template's file into a database (PostgreSQL or SQL Server);
        /// none when the database has no such template.
        /// </summary>
        public async Task ExportTemplateFromServerToScriptAsync(CancellationToken cancellationToken = default)
        {
            var name = ExportedTemplate?.Item1;
            var data = await m_printProxy.ExecuteAsync(a => a.GetTemplateFileAsync(name, cancellationToken), cancellationToken).ConfigureAwait(false);
            if (data == null)
            {
                ScriptTable = null;
                return;
            }

            var literal = "'" + name.Replace("'", "''") + "'";
            var hex = Convert.ToHexString(data);
            ScriptTable = new DataTable("script");
            ScriptTable.Columns.Add("TEXT", typeof(string));
            ScriptTable.Rows.Add($"-- {name}");
            if (ExportToPostgreSQL)
                ScriptTable.Rows.Add($"insert into print_template_files (shablon, data) values ({literal}, decode('{hex}', 'hex')) on conflict (shablon) do update set data = excluded.data;");
            else
            {
                ScriptTable.Rows.Add($"delete from print_template_files where shablon = {literal};");
                ScriptTable.Rows.Add($"insert into print_template_files (shablon, data) values ({literal}, 0x{hex});");
            }
        }

        /// <summary>
        /// Checks the layout of the template's active sheet; the errors go to <see cref="ErrorsList"/>.
        /// </summary>
        public void TemplateCheck(IWorkbook book) => ErrorsList = ParseSheet(book, true);

        /// <summary>
        /// Reads the layout of the book's active sheet into the model: the marks of the groups and data (with
        /// readGroups) and the cells of row 1 (with readSettings); with checkOnly the model keeps nothing and the
        /// layout's faults are told too (a mark missing, the number of groups in B1 not the groups'). The
        /// errors found come back (null: none): a mark twice or a group's number unreadable always.
        /// </summary>
        public string ParseSheet(IWorkbook book, bool checkOnly, bool readGroups = true, bool readSettings = true)
        {
            var sheet = book.Worksheets.ActiveWorksheet;
            var used = sheet.GetUsedRange();
            var errors = new List<string>();
            var headers = new SortedDictionary<int, CellRange>();
            var ends = new SortedDictionary<int, CellRange>();
            CellRange data = null;
            for (var row = 1; row <= used.BottomRowIndex; row++)
            {
                var cell = sheet[row, 0];
                var text = (cell.Value as string)?.Trim();
                if (text == null || !text.StartsWith('^'))
                    continue;
                if (text == DataMark)
                {
                    if (data != null)
                        errors.Add($"Поле '{DataMark}' задано дважды");
                    data = cell;
                    continue;
                }

                var marks = text.StartsWith(GroupHeaderMark, StringComparison.Ordinal) ? headers : text.StartsWith(GroupEndMark, StringComparison.Ordinal) ? ends : null;
                if (marks == null)
                    continue;
                var number = text.Substring(text.IndexOf('№') + 1).TrimEnd(':').Trim();
                if (!int.TryParse(number, out var n) || n < 1)
                    errors.Add($"Не прочитан номер группы в поле '{text}'");
                else if (!marks.TryAdd(n, cell))
                    errors.Add($"Поле '{text}' задано дважды");
            }

            if (checkOnly)
            {
                if (data == null)
                    errors.Add($"Не найдено поле '{DataMark}'");
                for (var n = 1; n <= Math.Max(1, headers.Count); n++)
                {
                    if (!headers.ContainsKey(n))
                        errors.Add($"Не найдено поле '{GroupHeaderMark}{n}:'");
                    if (!ends.ContainsKey(n))
                        errors.Add($"Не найдено поле '{GroupEndMark}{n}:'");
                }
                var declared = sheet.Range["B1"].Value;
                if (declared is double count && (int)count != headers.Count)
                    errors.Add($"Число групп в B1 ({count}) не совпадает с числом шапок групп ({headers.Count})");
                return errors.Count == 0 ? null : string.Join("<br>", errors);
            }

            if (readGroups)
            {
                TemplateDataRange = data;
                TemplateGroupElementRange = headers.Values.ToList();
                TemplateGroupEndRanges = ends.Values.ToList();
                TemplateGroupCount = headers.Count;
                TemplateHeaderRange = [];
                var headerRow = headers.Count > 0 ? headers.Values.Min(h => h.TopRowIndex) - 1 : -1;
                if (headerRow >= 1)
                {
                    var last = Enumerable.Range(0, used.RightColumnIndex + 1).LastOrDefault(c => sheet[headerRow, c].Value != null, -1);
                    TemplateHeaderRange = Enumerable.Range(0, last + 1).Select(c => sheet[headerRow, c]).ToList();
                }
            }
            if (readSettings)
            {
                TemplateDopFieldsRange = sheet.Range["C1"];
                TemplateDopConditionRange = sheet.Range["E1"];
                TemplateSortListRange = sheet.Range["F1"];
                m_printSettings = sheet.Range["L1"].Value as string;
            }
            return errors.Count == 0 ? null : string.Join("<br>", errors);
        }

        /// <summary>
        /// What the client shows of the layout read: the print settings, the server's sort fields, the groups'
        /// fields and settings, the columns' header.
        /// </summary>
        public void FillData()
        {
            string Tag(string name)
            {
                var match = Regex.Match(m_printSettings ?? string.Empty, $"<{name}>(.*?)</{name}>", RegexOptions.Singleline);
                return match.Success ? match.Groups[1].Value : null;
            }
            int Number(string name) => int.TryParse(Tag(name), out var value) ? value : 0;

            ReportFormatViewer = new ReportFormatViewer
            {
                Format = Number("Format"),
                Viewer = Number("Viewer"),
                Caption = Tag("Caption"),
                FileName = Tag("FileName"),
                ReportForPrim = Number("ReportForPrim") == 1,
                PortraitLimit = Number("PortraitLimit"),
                A3Limit = Number("A3Limit")
            };
            TemplateSortListElements = ((TemplateSortListRange?.Value as string) ?? string.Empty)
                .Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Cast<object>().ToList();

            var groups = (TemplateGroupElementRange ?? []).Select(mark =>
            {
                var sheet = mark.Worksheet;
                var row = mark.TopRowIndex;
                return new GroupSettings
                {
                    FieldCode = Convert.ToString(sheet[row, 1].Value),
                    BeginOnNewSheet = IsSet(sheet[row, 2].Value),
                    BeginOnNewPage = IsSet(sheet[row, 3].Value),
                    GroupSymbol = Convert.ToString(sheet[row, 4].Value),
                    ThroughLine = IsSet(sheet[row, 5].Value),
                    FixingRegion = IsSet(sheet[row, 6].Value)
                };
            }).ToList();
            TemplateGroupCodes = groups.Select(g => (object)g.FieldCode).ToList();
            TemplateGroupElements = groups.Cast<object>().ToList();
            TemplateHeaderElements = (TemplateHeaderRange ?? []).Select(cell => (object)cell.DisplayText).ToList();
        }

        private static bool IsSet(object value) => value switch
        {
            bool b => b,
            double d => d != 0,
            string s => s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("истина", StringComparison.OrdinalIgnoreCase),
            _ => false
        };

        /// <summary>
        /// Opens the template file of the name: a spreadsheet book (an XLSX content) into <see cref="TemplateBook"/>,
        /// else its text into <see cref="TemplateText"/>; <see cref="Error"/> tells when there is no such file.
        /// </summary>
        private async Task LoadTemplateAsync(string name, CancellationToken cancellationToken = default)
        {
            TemplateBook = null;
            TemplateText = null;
            Error = null;
            var data = string.IsNullOrEmpty(name) ? null : await m_printProxy.ExecuteAsync(a => a.GetTemplateFileAsync(name, cancellationToken), cancellationToken).ConfigureAwait(false);
            if (data == null)
            {
                Error = $"Шаблон '{name}' не найден";
                return;
            }

            // an XLSX file is a zip archive
            if (data.Length > 4 && data[0] == 'P' && data[1] == 'K')
            {
                var book = Helper.CreateWorkbook();
                Helper.SetSystemStyle(book);
                book.LoadDocument(new MemoryStream(data));
                TemplateBook = book;
            }
            else
                TemplateText = Encoding.UTF8.GetString(data);
        }
    }
}
