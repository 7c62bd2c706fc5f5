/*
 * Tree data payload holding a mode operation, a list of Node objects and a list of new indices.
 * Both lists start empty.
 */
using Allabex.WebNext.Reports.Models;

namespace Allabex.WebNext.Reports.Dto.ReportTree;

public class ReportTreeDataDto
{
    public ReportTreeModel.ModeOperations mode { get; set; }
    public List<GetNodeDto.Node> nodes { get; set; } = new ();
    public List<int> newIndex { get; set; } = new ();
}
