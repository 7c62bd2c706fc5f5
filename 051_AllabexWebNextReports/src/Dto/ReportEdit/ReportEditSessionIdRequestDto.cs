/*
 * Base request holding the spreadsheet work session id that the break and save requests inherit.
 */
namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditSessionIdRequestDto
    {
        public string spreadsheetWorkSessionId { get; set; }
    }
}
