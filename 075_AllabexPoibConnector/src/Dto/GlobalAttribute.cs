namespace Allabex.Poib.Connector.Dto;

/// <summary>
/// Global credential (attribute) of a profile.
/// </summary>
public class GlobalAttribute
{
    public string Id { get; set; }

    public string Label { get; set; }

    public string TechName { get; set; }

    public string Value { get; set; }
}
