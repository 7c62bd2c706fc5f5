using System.Text;
using Allabex.Core.ReportGenerator.Base;
using Allabex.DbClient;
using Allabex.SKCellConvert.Helpers;
using MKS.Spreadsheet;

namespace Allabex.SKCellConvert
{
    /// <summary>
    /// Converts a print template (its text: rows of tab-separated cells, pages parted by form feeds, see
    /// <see cref="TemplateClass"/>) into a spreadsheet book: a sheet a page, a row a line, the marks kept as
    /// the cells' text; made for the server and database of the connection.
    /// </summary>
    public class SKCellConvert
    {
        public SKCellConvert(ConnectionSettings connectionSettings)
        {
            ServerName = connectionSettings?.Server;
            DataBaseName = connectionSettings?.DataBase;
        }

        public string ServerName { get; set; }

        public string DataBaseName { get; set; }

        public Task<Workbook> ConvertToWorkbookAsync(byte[] templateData, CancellationToken cancellationToken = default)
        {
            var book = Helper.CreateWorkbook();
            var pages = Encoding.UTF8.GetString(templateData ?? []).Replace("\r\n", "\n").Split('\f');
            for (var p = 0; p < pages.Length; p++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var sheet = p == 0 ? book.Worksheets.ActiveWorksheet : book.Worksheets.Add();
                var lines = pages[p].TrimEnd('\n').Split('\n');
                for (var r = 0; r < lines.Length; r++)
                {
                    var cells = lines[r].Split('\t');
                    for (var c = 0; c < cells.Length; c++)
                        if (cells[c].Length > 0)
                            sheet[r, c].Value = cells[c];
                }
            }
            return Task.FromResult(book);
        }
    }
}
