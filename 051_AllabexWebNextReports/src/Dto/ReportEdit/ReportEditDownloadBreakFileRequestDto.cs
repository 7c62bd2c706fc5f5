/*
 * Request body carrying only the name of a file to download.
 */
namespace Allabex.WebNext.Reports.Dto.ReportEdit
{
    public class ReportEditDownloadBreakFileRequestDto
    {
        public string fileName { get; set; }
    }
}
