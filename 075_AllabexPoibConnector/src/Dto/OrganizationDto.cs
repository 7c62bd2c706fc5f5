namespace Allabex.Poib.Connector.Dto;

/// <summary>
/// Organization a profile belongs to.
/// </summary>
public class OrganizationDto
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Inn { get; set; }
}
