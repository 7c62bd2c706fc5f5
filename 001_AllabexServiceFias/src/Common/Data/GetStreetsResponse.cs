namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetStreets: a page of objects and the totals.
/// </summary>
public class GetStreetsResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<AddressObjectType> Streets { get; set; }

    public string Version { get; set; }
}
