// Stands in for MKS.Spreadsheet.Workbook (the renamed DevExpress spreadsheet document): a workbook kept in
// memory on ClosedXML, loaded from and saved to real XLSX files, exported to HTML and PDF.
using ClosedXML.Excel;
using MKS.Office;
using MKS.XtraPrinting;
using MKS.XtraSpreadsheet.Export;

namespace MKS.Spreadsheet;

public class Workbook : IWorkbook
{
    private XLWorkbook m_book = new();

    public Workbook()
    {
        Worksheets = new WorksheetCollection(this);
        DocumentProperties = new DocumentProperties(this);
    }

    internal XLWorkbook Book => m_book;

    public WorksheetCollection Worksheets { get; }

    public DocumentProperties DocumentProperties { get; }

    public DocumentUnit Unit { get; set; } = DocumentUnit.Document;

    /// <summary>
    /// The named styles of the workbook (kept while it is open).
    /// </summary>
    public StyleCollection Styles { get; } = new();

    /// <summary>
    /// Whether the workbook changed since it was loaded or saved (a value was written through the
    /// stand-in's ranges).
    /// </summary>
    public bool Modified { get; internal set; }

    /// <summary>
    /// Reads the workbook from an XLSX file, replacing what the workbook held.
    /// </summary>
    public bool LoadDocument(string fileName)
    {
        m_book.Dispose();
        m_book = new XLWorkbook(fileName);
        DocumentProperties.Custom[CustomDocumentProperties.OriginalFileName] = fileName;
        Modified = false;
        return true;
    }

    public Task<bool> LoadDocumentAsync(string fileName, CancellationToken cancellationToken = default) => Task.FromResult(LoadDocument(fileName));

    /// <summary>
    /// Writes the workbook to an XLSX file.
    /// </summary>
    public void SaveDocument(string fileName)
    {
        EnsureSheet();
        m_book.SaveAs(fileName);
        Modified = false;
    }

    public void SaveDocument(Stream stream, DocumentFormat format)
    {
        EnsureSheet();
        m_book.SaveAs(stream);
    }

    /// <summary>
    /// The workbook's file (XLSX, whatever the format asked).
    /// </summary>
    public byte[] SaveDocument(DocumentFormat format)
    {
        using var stream = new MemoryStream();
        SaveDocument(stream, format);
        return stream.ToArray();
    }

    public async Task SaveDocumentAsync(string fileName, DocumentFormat format, CancellationToken cancellationToken = default)
    {
        await File.WriteAllBytesAsync(fileName, SaveDocument(format), cancellationToken).ConfigureAwait(false);
        Modified = false;
    }

    /// <summary>
    /// Reads the workbook from a file of the format (an XLSX file, whatever its name).
    /// </summary>
    public Task<bool> LoadDocumentAsync(string fileName, DocumentFormat format, CancellationToken cancellationToken = default)
    {
        using (var stream = File.OpenRead(fileName))
            LoadDocument(stream);
        DocumentProperties.Custom[CustomDocumentProperties.OriginalFileName] = fileName;
        return Task.FromResult(true);
    }

    /// <summary>
    /// Reads the workbook from an XLSX file's content, replacing what the workbook held.
    /// </summary>
    public void LoadDocument(Stream stream)
    {
        m_book.Dispose();
        // ClosedXML reads its source again when it saves: the workbook keeps a copy of the content.
        var content = new MemoryStream();
        stream.CopyTo(content);
        content.Position = 0;
        m_book = new XLWorkbook(content);
        Modified = false;
    }

    /// <summary>
    /// The used cells of every sheet as text lines, a page of lines a sheet.
    /// </summary>
    public void ExportToPdf(Stream stream, PdfExportOptions options = null)
    {
        var pages = m_book.Worksheets.Select(sheet => sheet.RowsUsed()
            .Select(row => string.Join("    ", row.Cells(1, Math.Max(1, row.LastCellUsed()?.Address.ColumnNumber ?? 1)).Select(c => c.GetFormattedString())))
            .ToList());
        TextPdf.Write(pages, stream);
    }

    /// <summary>
    /// One sheet (SheetIndex) as an HTML table, the cells' shown text HTML-encoded.
    /// </summary>
    public void ExportToHtml(Stream stream, HtmlDocumentExporterOptions options)
    {
        EnsureSheet();
        var sheet = m_book.Worksheet(Math.Clamp(options?.SheetIndex ?? 0, 0, m_book.Worksheets.Count - 1) + 1);
        var encoding = options?.Encoding ?? System.Text.Encoding.UTF8;
        var html = new System.Text.StringBuilder($"<html><head><meta charset=\"{encoding.WebName}\"></head><body><table>");
        foreach (var row in sheet.RowsUsed())
        {
            html.Append("<tr>");
            foreach (var cell in row.Cells(1, row.LastCellUsed().Address.ColumnNumber))
                html.Append("<td>").Append(System.Net.WebUtility.HtmlEncode(cell.GetFormattedString())).Append("</td>");
            html.Append("</tr>");
        }
        html.Append("</table></body></html>");
        var bytes = encoding.GetBytes(html.ToString());
        stream.Write(bytes, 0, bytes.Length);
    }

    internal void EnsureSheet()
    {
        if (m_book.Worksheets.Count == 0)
            m_book.AddWorksheet("Sheet1");
    }

    public void Dispose() => m_book.Dispose();
}
