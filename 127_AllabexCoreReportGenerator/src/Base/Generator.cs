using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Calculator.Functions;
using Allabex.DbClient;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Core.ReportGenerator.Base
{
    /// <summary>
    /// Builds a document of a print: reads the template of the print's data sets
    /// (<see cref="TemplateClass"/>), fills its marks with the values of the data, the settings
    /// (Nastr) and the functions, prints the data band once for every row of the first data table,
    /// and writes the document into the output folder of the task.
    /// </summary>
    public class Generator
    {
        private static readonly Regex MarkRegex = new Regex(@"\{(?<name>[\p{L}_][\w.]*)(\((?<args>[^{}()]*)\))?\}", RegexOptions.Compiled);

        private readonly DataSet m_nastr;
        private readonly List<IFunctionBase> m_functions;

        public Generator(DataSet nastr, List<IFunctionBase> functions)
        {
            m_nastr = nastr;
            m_functions = functions ?? new List<IFunctionBase>();
        }

        /// <summary>
        /// Name of the document written, without extension; the template's name when not set.
        /// </summary>
        public string DefaultFileName { get; set; }

        /// <summary>
        /// Protocol of the build: marks that found no value, missing templates and modules.
        /// </summary>
        public Protocol Protocol { get; set; } = new Protocol();

        public CoreSettings CoreSettings { get; } = new CoreSettings();

        /// <summary>
        /// Whether the stamp of a document shows the date of the print; kept for templates with a
        /// stamp.
        /// </summary>
        public bool ShowDateInStamp { get; set; }

        /// <summary>
        /// Coats of arms the stamp of a document may show; kept for templates with a stamp.
        /// </summary>
        public Dictionary<string, byte[]> Gerbs { get; set; }

        public event ReportGeneratePing ProgressPing;

        /// <summary>
        /// Builds the document of the arguments into the output folder of the task. Returns the
        /// status, the paths of the files written, and their paths under the virtual folder (the
        /// files to save or hand to the user). With overwrite set a file of the same name is replaced;
        /// otherwise a free name "name (n)" is taken. The connection is the one the data was read
        /// from; text templates read nothing more from it.
        /// </summary>
        public async Task<(GenerateStatusEnum status, List<string> files, List<string> filesForSave)> GenerateAsync(PrintTaskArguments arguments, ReportTask task,
            string virtualPath, bool overwrite, ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            Protocol ??= new Protocol();
            var printData = arguments.ReportData.PrintDataSets;
            if (printData?.Template?.TemplateData == null)
            {
                Protocol.Add("Не задан шаблон печати");
                return (GenerateStatusEnum.Error, new List<string>(), new List<string>());
            }

            ProgressPing?.Invoke(0, printData.Template.Name);
            var template = TemplateClass.Parse(Encoding.UTF8.GetString(printData.Template.TemplateData));
            var data = printData.Data?.Tables.Count > 0 ? printData.Data.Tables[0] : null;
            var text = Fill(template, data);

            var name = (string.IsNullOrEmpty(DefaultFileName) ? Path.GetFileNameWithoutExtension(printData.Template.Name) : DefaultFileName) + GetExtension(printData.Template.Name, arguments.ReportBaseParameters.ReportFormat);
            var folder = task.ReportBaseParameters.OutputDir;
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            for (var i = 1; !overwrite && File.Exists(path); i++)
                path = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(name)} ({i}){Path.GetExtension(name)}");

            await File.WriteAllTextAsync(path, text, new UTF8Encoding(false), cancellationToken);
            ProgressPing?.Invoke(100, Path.GetFileName(path));
            return (GenerateStatusEnum.Ok, new List<string> { path }, new List<string> { virtualPath + "/" + Path.GetFileName(path) });
        }

        private string Fill(TemplateClass template, DataTable data)
        {
            var first = data?.Rows.Count > 0 ? data.Rows[0] : null;
            var pages = new List<string>();
            foreach (var page in template.Pages)
            {
                var lines = new List<string>();
                foreach (var group in page.Groups)
                {
                    if (!group.IsDataBand)
                    {
                        lines.AddRange(FillRows(group.HeaderRows, first, data));
                        continue;
                    }
                    if (data == null)
                        continue;
                    foreach (DataRow row in data.Rows)
                        lines.AddRange(FillRows(group.HeaderRows, row, data));
                }
                pages.Add(string.Join("\n", lines));
            }
            return string.Join("\f", pages);
        }

        private IEnumerable<string> FillRows(IEnumerable<TemplateRow> rows, DataRow row, DataTable data)
        {
            foreach (var templateRow in rows)
            {
                var text = string.Join("\t", templateRow.Cells.Values.Select(cell => cell.Text));
                var trimmed = text.Trim();
                if (trimmed.StartsWith("[module ", StringComparison.Ordinal) && trimmed.EndsWith("]", StringComparison.Ordinal))
                {
                    var file = Path.Combine(CoreSettings.PathToModules ?? string.Empty, trimmed.Substring(8, trimmed.Length - 9).Trim());
                    if (!File.Exists(file))
                    {
                        Protocol.Add("Не найден модуль " + file);
                        continue;
                    }
                    foreach (var line in FillRows(File.ReadAllText(file).Replace("\r\n", "\n").TrimEnd('\n').Split('\n').Select(TemplateRow.Parse), row, data))
                        yield return line;
                    continue;
                }
                yield return MarkRegex.Replace(text, match => Evaluate(match, row, data));
            }
        }

        private string Evaluate(Match match, DataRow row, DataTable data)
        {
            var name = match.Groups["name"].Value;
            if (!match.Groups["args"].Success)
                return Format(GetValue(name, row));

            var args = match.Groups["args"].Value.Split(',').Select(arg => arg.Trim()).Where(arg => arg.Length > 0).ToList();
            var function = m_functions.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (function != null)
                return Format(function.Calculate(args.Select(arg => GetValue(arg, row)).ToArray()));

            // SUM of a column over all the rows of the data, when no function of that name is given.
            if (string.Equals(name, "SUM", StringComparison.OrdinalIgnoreCase) && args.Count == 1 && data != null && data.Columns.Contains(args[0]))
                return Format(data.Rows.Cast<DataRow>().Where(r => r[args[0]] != DBNull.Value).Sum(r => Convert.ToDecimal(r[args[0]], CultureInfo.InvariantCulture)));

            Protocol.Add("Не найдена функция " + name);
            return string.Empty;
        }

        /// <summary>
        /// Value of a mark: the column of the data row, else of the first row of a settings table.
        /// </summary>
        private object GetValue(string name, DataRow row)
        {
            if (row != null && row.Table.Columns.Contains(name))
                return row[name];
            if (m_nastr != null)
            {
                foreach (DataTable table in m_nastr.Tables)
                {
                    if (table.Rows.Count > 0 && table.Columns.Contains(name))
                        return table.Rows[0][name];
                }
            }

            if (!Protocol.Contains("Не найдено поле " + name))
                Protocol.Add("Не найдено поле " + name);
            return null;
        }

        private static string Format(object value)
        {
            return value switch
            {
                null => string.Empty,
                DBNull => string.Empty,
                DateTime date => date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                _ => Convert.ToString(value, CultureInfo.InvariantCulture)
            };
        }

        private static string GetExtension(string templateName, ReportFormatEnum format)
        {
            var extension = Path.GetExtension(templateName);
            if (!string.IsNullOrEmpty(extension))
                return extension;
            return format switch
            {
                ReportFormatEnum.Html or ReportFormatEnum.Htm or ReportFormatEnum.HTML => ".html",
                ReportFormatEnum.Rtf => ".rtf",
                _ => ".txt"
            };
        }
    }
}
