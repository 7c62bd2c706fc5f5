namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Search terms of a house by its number; null means not given.
/// </summary>
public class HouseElementsFilters
{
    public string HouseNum { get; set; }

    public string BuildNum { get; set; }

    public string StrucNum { get; set; }

    public Guid? ParentGuid { get; set; }
}
