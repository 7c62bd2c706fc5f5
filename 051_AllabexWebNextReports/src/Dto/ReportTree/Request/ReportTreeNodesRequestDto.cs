/*
 * Node request that adds a list of Node items and a copy flag.
 */
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Models;

namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

public class ReportTreeNodesRequestDto : ReportTreeNodeRequestDto
{
    public List<Node> nodes { get; set; }
    public bool copy { get; set; }
}
