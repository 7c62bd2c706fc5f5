namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// Kind of database server of a connection sent to the bug tracker service (the values of the
/// application's data source types).
/// </summary>
public enum DataSourceTypesDto
{
    None = 0,
    SqlServer = 1,
    Oracle = 2,
    Postgre = 3,
    SQLite = 4,
    IDM = 5
}
