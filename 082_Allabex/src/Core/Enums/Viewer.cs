namespace Allabex.Reports.Core.Enums
{
    /// <summary>
    /// Where a built report is shown; FromXml keeps the viewer its template names.
    /// </summary>
    public enum Viewer
    {
        FromXml = 0,
        CustomViewerReport,
        PDFJS,
        Filters,
        Native,
        FineReader
    }
}
