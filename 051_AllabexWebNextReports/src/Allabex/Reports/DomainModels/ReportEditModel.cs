using System.Data;
using System.Net;
using System.Text;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Multithreading;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.SKCellConvert.Helpers;
using Allabex.SKCellConvert.Parsers;
using MKS.Spreadsheet;
using Newtonsoft.Json;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// Editing of report books: the filled feedback reports of a document saved to its database (each
    /// book's cells, sheet by sheet), read back by link, the check of the database a report was made on,
    /// and the split of a book into its correspondents' files.
    /// </summary>
    public class ReportEditModel : BaseModel
    {
        private readonly IProxy<ReportEditAdapter> m_reportEditProxy;

        public ReportEditModel(BaseModelDeps baseModelDeps, IProxy<ReportEditAdapter> reportEditProxy) : base(baseModelDeps)
        {
            m_reportEditProxy = reportEditProxy;
        }

        /// <summary>The report files to save.</summary>
        public List<string> ReportNames { get; set; } = new();

        /// <summary>The document the reports are saved for.</summary>
        public string DocumentCode { get; set; }

        public ReportEditMode Mode { get; set; }

        /// <summary>
        /// Saves each report file that is a feedback report; the protocol tells, file by file, the link it
        /// was saved under or why it was not.
        /// </summary>
        public async Task<HtmlResult> SaveDataToServerProcAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken = default)
        {
            var protocol = new StringBuilder("<table class='protocol-grid-table'>");
            var index = 0;
            foreach (var fileName in ReportNames)
            {
                progress?.Report(new ProgressInfo(Path.GetFileName(fileName)) { Percent = 100 * index++ / ReportNames.Count });
                string result;
                using (var book = Helper.CreateWorkbook())
                {
                    if (!await book.LoadDocumentAsync(fileName, cancellationToken).ConfigureAwait(false))
                        result = "ошибка открытия файла";
                    else if (!SqlParser.IsFeedBackReport(book))
                        result = "не соответствует формату приема";
                    else
                    {
                        var data = JsonConvert.SerializeObject(ReadCells(book));
                        var link = await m_reportEditProxy.ExecuteAsync(a => a.SaveReportAsync(DocumentCode, Path.GetFileName(fileName), data, cancellationToken), cancellationToken).ConfigureAwait(false);
                        result = "сохранен, ссылка " + link;
                    }
                }
                protocol.Append("<tr><td>").Append(WebUtility.HtmlEncode(Path.GetFileName(fileName))).Append("</td><td>").Append(result).Append("</td></tr>");
            }
            return new HtmlResult(protocol.Append("</table>").ToString());
        }

        /// <summary>
        /// Whether the feedback report was made on another server or database than the model's.
        /// </summary>
        public Task<bool> CompareConnectionAsync(IWorkbook book, CancellationToken cancellationToken = default)
        {
            var (server, dataBase) = SqlParser.GetConnection(book);
            var settings = DataSource?.ConnectionSettings;
            return Task.FromResult(!string.Equals(server, settings?.Server, StringComparison.OrdinalIgnoreCase)
                                   || !string.Equals(dataBase, settings?.DataBase, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The saved report of the link: its document, name and cells; none for an unknown link.
        /// </summary>
        public async Task<List<Dictionary<string, object>>> GetReportByLinkAsync(string link, CancellationToken cancellationToken = default)
        {
            if (!int.TryParse(link, out var value))
                return new List<Dictionary<string, object>>();
            var table = await m_reportEditProxy.ExecuteAsync(a => a.GetReportByLinkAsync(value, cancellationToken), cancellationToken).ConfigureAwait(false);
            return table.Rows.Cast<DataRow>().Select(row => new Dictionary<string, object>
            {
                ["documentCode"] = row["document_code"],
                ["reportName"] = row["report_name"],
                ["data"] = JsonConvert.DeserializeObject(Convert.ToString(row["data"]))
            }).ToList();
        }

        /// <summary>
        /// The base parameters a report book was made with; null when it has none.
        /// </summary>
        public ReportBaseParams GetReportBaseParams(string reportBaseParams) =>
            string.IsNullOrEmpty(reportBaseParams) ? null : JsonConvert.DeserializeObject<ReportBaseParams>(reportBaseParams);

        /// <summary>
        /// The files of a book to save with its document: one a correspondent's sheet (with the
        /// correspondent's fields), else the whole book in one file, all in the folder.
        /// </summary>
        public Task<List<ResultFileForSave>> SplitCbcrBookAsync(IWorkbook workbook, Dictionary<string, Dictionary<string, object>> cbcrDict, string note, string directory)
        {
            var files = new List<ResultFileForSave>();
            if (cbcrDict.Count == 0)
            {
                var name = workbook.DocumentProperties.Custom[Helper.ReportEditReportNameParName]?.TextValue ?? Guid.NewGuid().ToString();
                var path = Path.Combine(directory, Path.ChangeExtension(Path.GetFileName(name), ".xlsx"));
                workbook.SaveDocument(path);
                files.Add(new ResultFileForSave { FileName = path, Note = note });
                return Task.FromResult(files);
            }
            foreach (var (sheet, fields) in cbcrDict)
            {
                foreach (var path in Helper.SaveBreak(null, workbook, directory, new Dictionary<string, List<string>> { [sheet] = [sheet] }))
                {
                    files.Add(new ResultFileForSave
                    {
                        FileName = path,
                        Note = note,
                        CorrBcorrFields = fields?.ToDictionary(f => f.Key, f => new List<object> { f.Value })
                    });
                }
            }
            return Task.FromResult(files);
        }

        private static Dictionary<string, List<List<string>>> ReadCells(IWorkbook book)
        {
            var sheets = new Dictionary<string, List<List<string>>>();
            for (var i = 0; i < book.Worksheets.Count; i++)
            {
                var sheet = book.Worksheets[i];
                var used = sheet.GetUsedRange();
                sheets[sheet.Name] = Enumerable.Range(used.TopRowIndex, used.RowCount)
                    .Select(r => Enumerable.Range(used.LeftColumnIndex, used.ColumnCount).Select(c => sheet[r, c].DisplayText).ToList())
                    .ToList();
            }
            return sheets;
        }
    }
}
