namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// Which employee report the bug tracker service builds: the date, the employee's login, the report
/// document and the connection string of the test reports.
/// </summary>
public class EmployeeReportsIdentifierDto
{
    public DateTime Date { get; set; }

    public string Link { get; set; }

    public string UserId { get; set; }

    public string TestsReportConnectionString { get; set; }
}
