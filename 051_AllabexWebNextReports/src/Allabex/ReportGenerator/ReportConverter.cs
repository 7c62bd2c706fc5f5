using MKS.XtraPrinting;
using MKS.XtraRichEdit;

namespace Allabex.ReportGenerator
{
    /// <summary>
    /// Converts a printed document file (RTF or text) to PDF through the rich-text document server.
    /// </summary>
    public class ReportConverter
    {
        public async Task ConvertToPdfAsync(string sourceFileName, string pdfFileName, CancellationToken cancellationToken = default)
        {
            using var server = new RichEditDocumentServer();
            server.LoadDocument(sourceFileName);
            await using var pdf = File.Create(pdfFileName);
            await server.ExportToPdfAsync(pdf, new PdfExportOptions { ConvertImagesToJpeg = false }).ConfigureAwait(false);
        }
    }
}
