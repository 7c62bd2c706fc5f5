using Allabex.DbClient;

namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// Request of an employee report: the user's database connection and the report's identifier.
/// </summary>
public class EmployeAdapterDto
{
    public ConnectionSettings Connection { get; set; }

    public EmployeeReportsIdentifierDto Identifier { get; set; }
}
