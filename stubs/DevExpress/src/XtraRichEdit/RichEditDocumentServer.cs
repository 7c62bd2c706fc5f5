// Stands in for MKS.XtraRichEdit.RichEditDocumentServer (the renamed DevExpress rich-text document server):
// holds a document as RTF and its plain text (read from the RTF), and writes it as RTF, text, HTML, a
// plain Open XML or OpenDocument text, or PDF (PDFsharp). Only the text is carried into the other
// formats: fonts, tables and pictures are not.
using MKS.XtraPrinting;
using MKS.XtraRichEdit.API.Native;

namespace MKS.XtraRichEdit;

public class RichEditDocumentServer : IDisposable
{
    public Document Document { get; } = new();

    public RichEditOptions Options { get; } = new();

    public string Text => Document.Text;

    public string RtfText => Document.RtfText;

    public void LoadDocument(byte[] content) => Document.Load(content);

    public void LoadDocument(Stream stream)
    {
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        Document.Load(copy.ToArray());
    }

    public void LoadDocument(string fileName) => Document.Load(File.ReadAllBytes(fileName));

    /// <summary>
    /// Reads the document from a file (RTF, else its text, whatever the format named).
    /// </summary>
    public async Task LoadDocumentAsync(string fileName, DocumentFormat format, CancellationToken cancellationToken = default) =>
        Document.Load(await File.ReadAllBytesAsync(fileName, cancellationToken).ConfigureAwait(false));

    public void SaveDocument(string fileName, DocumentFormat format)
    {
        using var stream = File.Create(fileName);
        Document.SaveDocument(stream, format);
    }

    public Task<byte[]> SaveDocumentAsync(DocumentFormat format)
    {
        using var stream = new MemoryStream();
        Document.SaveDocument(stream, format);
        return Task.FromResult(stream.ToArray());
    }

    public Task ExportToPdfAsync(Stream stream, PdfExportOptions options = null)
    {
        TextPdf.Write([Document.Text.Split('\n').Select(line => line.TrimEnd('\r')).ToList()], stream);
        return Task.CompletedTask;
    }

    public void Dispose()
    {
    }
}

public class RichEditOptions
{
    public ExportOptions Export { get; } = new();
}

public class ExportOptions
{
    public HtmlExportOptions Html { get; } = new();
}

public class HtmlExportOptions
{
    public bool EmbedImages { get; set; }
}
