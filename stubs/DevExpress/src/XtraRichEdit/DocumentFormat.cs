// Stands in for MKS.XtraRichEdit.DocumentFormat (the renamed DevExpress rich-text file formats): the formats
// 051 picks from a file's extension or saves a rich-text document in.
namespace MKS.XtraRichEdit;

public enum DocumentFormat
{
    PlainText,
    Rtf,
    OpenXml,
    Html,
    OpenDocument
}
