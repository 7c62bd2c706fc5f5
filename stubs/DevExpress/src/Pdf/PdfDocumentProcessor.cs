// Stands in for MKS.Pdf.PdfDocumentProcessor (the renamed DevExpress PDF processor): loads a PDF file and
// saves it anew, on PDFsharp.
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace MKS.Pdf;

public class PdfDocumentProcessor : IDisposable
{
    private PdfDocument m_document;

    public void LoadDocument(string fileName)
    {
        m_document?.Dispose();
        m_document = PdfReader.Open(fileName, PdfDocumentOpenMode.Modify);
    }

    public void SaveDocument(string fileName)
    {
        m_document.Save(fileName);
    }

    public void Dispose() => m_document?.Dispose();
}
