namespace Allabex.BugzillaService.Common.Dtos;

/// <summary>
/// Components, versions and milestones of a product.
/// </summary>
public class ProductCvmDto
{
    public List<ComponentDto> Components { get; set; } = new();

    public List<string> Versions { get; set; } = new();

    public List<string> Milestones { get; set; } = new();
}
