/*
 * Node request that adds a ReportTreeModel mode operation value.
 */
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Reports.Models;

namespace Allabex.WebNext.Reports.Dto.ReportTree.Request;

public class ReportTreeNodeMovableRequestDto : ReportTreeNodeRequestDto
{
    public ReportTreeModel.ModeOperations mode { get; set; }
}
