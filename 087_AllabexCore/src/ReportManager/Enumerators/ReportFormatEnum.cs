namespace Allabex.Core.ReportManager.Enumerators
{
    /// <summary>
    /// Format the report manager builds a report in. NotSet leaves the format to the report itself;
    /// xls and xlsx are the names the report-export task's settings give Excel and ExcelX.
    /// HTML is the name the consolidation's print path gives Html.
    /// </summary>
    public enum ReportFormatEnum
    {
        NotSet = 0,
        Undefined = 1,
        Excel = 2,
        ExcelX = 3,
        OpenOffice = 4,
        Html = 5,
        xls = Excel,
        xlsx = ExcelX,
        HTML = Html
    }
}
