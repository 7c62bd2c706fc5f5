namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetAreas: a page of objects and the totals.
/// </summary>
public class GetAreasResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<AddressObjectType> Areas { get; set; }

    public string Version { get; set; }
}
