namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// Text document formats (by file extension) a report converter takes; NOT_SUPPORTED for any other.
    /// </summary>
    public enum WordDocumentFormat
    {
        NOT_SUPPORTED,
        DOC,
        DOCX,
        RTF,
        TXT,
        ODT
    }
}
