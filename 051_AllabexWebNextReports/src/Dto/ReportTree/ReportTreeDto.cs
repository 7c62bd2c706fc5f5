/*
 * Pairs the tree data with the tree's own WebAccessNode list.
 */
using Allabex.Core.WebNext.Models.Trees;

namespace Allabex.WebNext.Reports.Dto.ReportTree;

public class ReportTreeDto
{
    public ReportTreeDataDto data;

    public List<TreeNavigationItem.WebAccessNode> tree;
}
