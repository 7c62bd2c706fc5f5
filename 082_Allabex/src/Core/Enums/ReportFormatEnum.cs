namespace Allabex.Reports.Core.Enums
{
    /// <summary>
    /// Format a report is built in; Shablon keeps the format of its template.
    /// </summary>
    public enum ReportFormatEnum
    {
        None = -1,
        Shablon = 0,
        Excel = 1,
        Html = 2,
        Htm = 3,
        Pdf = 4,
        Rtf = 5,
        HTML = 6,
        PDF = 7,
        pdf = 8,
        RichEdit = 9,
        Odt = 10
    }
}
