namespace Allabex.ServiceFias.Common.Data;

/// <summary>
/// Answer of GetCitys: a page of objects and the totals.
/// </summary>
public class GetCitysResponse
{
    public int TotalRecords { get; set; }

    public int TotalPages { get; set; }

    public List<AddressObjectType> Citys { get; set; }

    public string Version { get; set; }
}
