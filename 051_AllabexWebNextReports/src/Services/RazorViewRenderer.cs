using System.Net;
using Allabex.Core.WebNext.Models.Core;
using Allabex.SKCellConvert.Helpers;
using Allabex.WebNext.Reports.Extensions;
using MKS.Spreadsheet;
using MKS.Web.Office;
using MKS.XtraRichEdit;
using MKS.XtraSpreadsheet.Export;

namespace Allabex.WebNext.Reports.Services
{
    /// <summary>
    /// The editor pages of documents. The part ships no Razor views, so a page is the document itself: a
    /// book is opened in an editor session (its work session id, "dxwsid", on the page, which the editor's
    /// requests send back) and shown as an HTML table of its active sheet; a rich text as its paragraphs.
    /// </summary>
    public class RazorViewRenderer : IRazorViewRenderer
    {
        public Task<string> Render(string viewName, RazorViewRendererParams parameters)
        {
            if (parameters.WorkBook != null)
                return RenderWorkbook(parameters);
            return !string.IsNullOrEmpty(parameters.Path) ? RenderDocument(parameters.Path, parameters) : RenderText(parameters);
        }

        /// <summary>
        /// A book (.xls, .xlsx, .xlt, .xltx) in the spreadsheet editor, any other file as rich text.
        /// </summary>
        public async Task<string> RenderDocument(string fileName, RazorViewRendererParams renderParams)
        {
            if (Path.GetExtension(fileName).StartsWith(".xl", StringComparison.OrdinalIgnoreCase))
            {
                var workbook = Helper.CreateWorkbook();
                await workbook.LoadDocumentAsync(fileName).ConfigureAwait(false);
                workbook.DocumentProperties.Title ??= Path.GetFileName(fileName);
                renderParams.WorkBook = workbook;
                return await RenderWorkbook(renderParams).ConfigureAwait(false);
            }
            using var server = new RichEditDocumentServer();
            server.LoadDocument(fileName);
            renderParams.Text = server.Text;
            return await RenderText(renderParams).ConfigureAwait(false);
        }

        public Task<string> RenderWorkbook(RazorViewRendererParams renderParams)
        {
            var workbook = renderParams.WorkBook;
            workbook.SaveRendererParams(renderParams);
            var spreadsheet = DocumentManager.OpenDocument(workbook, renderParams.DocumentId ?? Guid.NewGuid().ToString());
            using var stream = new MemoryStream();
            workbook.ExportToHtml(stream, new HtmlDocumentExporterOptions { SheetIndex = workbook.Worksheets.ActiveWorksheet.Index });
            var table = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            return Task.FromResult($"<div class=\"spreadsheet\" data-dxwsid=\"{spreadsheet.WorkSessionId}\" data-document-id=\"{WebUtility.HtmlEncode(spreadsheet.DocumentId)}\">{table}</div>");
        }

        public Task<string> RenderNewWorkbook(UserSession user) => RenderWorkbook(new RazorViewRendererParams(user) { WorkBook = Helper.CreateWorkbook(), New = true });

        public Task<string> RenderText(RazorViewRendererParams renderParams)
        {
            var paragraphs = (renderParams.Text ?? "").Split('\n').Select(line => "<p>" + WebUtility.HtmlEncode(line.TrimEnd('\r')) + "</p>");
            return Task.FromResult($"<div class=\"richedit\" data-document-id=\"{WebUtility.HtmlEncode(renderParams.DocumentId)}\">{string.Concat(paragraphs)}</div>");
        }
    }
}
