namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// Spreadsheet formats (by file extension) a report converter takes.
    /// </summary>
    public enum ExcelDocumentFormat
    {
        XLS,
        XLSX,
        XLSM,
        ODS
    }
}
