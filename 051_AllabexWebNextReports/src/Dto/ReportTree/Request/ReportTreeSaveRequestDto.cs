/*
 * Tree save request with three nullable links: the report, the tree variant and the save target.
 */
namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

public class ReportTreeSaveRequestDto : ReportTreeRequestDto
{
    public int? linkReport { get; set; }
    public int? linkTreeVariant { get; set; }
    public int? linkForSave { get; set; }
}
