using System.Data;

namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// A report of the bug tracker service: its tables.
/// </summary>
public class RelationalOutcomeDto
{
    public DataSet Data { get; set; }
}
