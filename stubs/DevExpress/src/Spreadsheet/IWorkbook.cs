// Stands in for MKS.Spreadsheet.IWorkbook (the renamed DevExpress spreadsheet document's interface): the
// members of Workbook 051 calls through it.
using MKS.Office;
using MKS.XtraPrinting;
using MKS.XtraSpreadsheet.Export;

namespace MKS.Spreadsheet;

public interface IWorkbook : IDisposable
{
    WorksheetCollection Worksheets { get; }
    DocumentProperties DocumentProperties { get; }
    DocumentUnit Unit { get; set; }
    bool Modified { get; }
    bool LoadDocument(string fileName);
    Task<bool> LoadDocumentAsync(string fileName, CancellationToken cancellationToken = default);
    void SaveDocument(string fileName);
    byte[] SaveDocument(DocumentFormat format);
    void ExportToPdf(Stream stream, PdfExportOptions options = null);
    void ExportToHtml(Stream stream, HtmlDocumentExporterOptions options);
}
