namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetPlaces: a page of objects and the totals.
/// </summary>
public class GetPlacesResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<AddressObjectType> Places { get; set; }

    public string Version { get; set; }
}
