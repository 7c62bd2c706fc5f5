/*
 * Tree request that extends ReportTreeRequestDto with two string lists, one for checked nodes and
 * one for unchecked nodes.
 */
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Models;

namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

public class ReportTreeMarkNodesRequestDto : ReportTreeRequestDto
{
    public List<string> checkedNodes;
    public List<string> uncheckedNodes;
}
