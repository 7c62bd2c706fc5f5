namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// A component of a product with the user its bugs go to by default.
/// </summary>
public class ComponentDto
{
    public int Id { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Id of the default assignee.
    /// </summary>
    public int InitialOwner { get; set; }
}
