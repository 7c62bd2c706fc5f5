/*
 * Tree request that extends ReportTreeRequestDto with a single WebAccessNode and a name string.
 */
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Models;

namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

public class ReportTreeNodeRequestDto : ReportTreeRequestDto
{
    public TreeNavigationItem.WebAccessNode node { get; set; }
    public string name { get; set; }
}
