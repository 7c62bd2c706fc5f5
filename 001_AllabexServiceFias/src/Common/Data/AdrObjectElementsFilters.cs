namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Search terms of GetAdrObjectElement; null means not given.
/// </summary>
public class AdrObjectElementsFilters
{
    public string Okato { get; set; }

    public string Kladr { get; set; }

    public string Name { get; set; }

    public string AddName { get; set; }

    public string Type { get; set; }

    public string Level { get; set; }

    public Guid? ParentGuid { get; set; }
}
