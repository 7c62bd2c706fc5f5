using Allabex.Core.WebNext.Models.Trees;

namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

/// <summary>
/// A request on a report's tree the client edits: the tree as the client holds it.
/// </summary>
public class ReportTreeRequestDto
{
    public List<TreeNavigationItem.WebAccessNode> tree { get; set; }
}
