/*
 * Pairs a TisReportType from the aliased TasksModuleAdapter with a list of string links, empty by
 * default.
 */
using DomainObjectTasksModuleAdapter = Allabex.SMU.DomainObjects.Adapters.TasksModuleAdapter;

namespace Allabex.WebNext.SMU.Dto.Tis;

public class RepGenDataDto
{
    public DomainObjectTasksModuleAdapter.TisReportType reportType { get; set; }
    public List<string> links { get; set; } = [];
}
